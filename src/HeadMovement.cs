using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Поворачивает голову в сторону мыши.
/// </summary>
public class HeadMovement : MonoBehaviour
{
    [SerializeField]
    private float edgePos; //Значение от 0 до 1 с которого поворачивает голову
    [SerializeField]
    float rotSpeed;
    [SerializeField]
    private List<Vector3> rotPositions; //Позиции направления взгляда
    [SerializeField]
    Vector3 tiltPos; //Наклоны головы
    [SerializeField]
    float tiltSpeed = 0.5f;
    [SerializeField]
    private int startPos;
    public int currentPos;
    [SerializeField]
    float timeToNextRot = 1;

    bool canRotate = true;
    bool inGUI;

    float timer;

    [SerializeField]
    private AudioSource audioSource;

    void Start()
    {
        // startPos must be a valid index into rotPositions.
        currentPos = startPos;
    }

    void Update()
    {
        if (inGUI)
        {
            return;
        }

        CheckForEdge();
    }

    /// <summary>
    /// Проверка края экрана и нахождение в нём курсора мыши.
    /// </summary>
    void CheckForEdge()
    {
        if (!canRotate)
        {
            return;
        }

        // Maps cursor x to -1..1, with the left edge -1 and the right edge 1. With edgePos 0.8 the
        // head turns only in the outer 10% of either side.
        float normalizedMousePosition = (Input.mousePosition.x / Screen.width) * 2f - 1f;

        if (normalizedMousePosition < -edgePos) //Курсор слева
        {
            TurnLeft();
        }
        else if (normalizedMousePosition > edgePos) //Курсор справа
        {
            TurnRight();
        }
    }

    /// <summary>
    /// Поворачивает вид игрока в лево.
    /// </summary>
    void TurnLeft()
    {
        // Positions wrap around, so turning left from 0 goes to the last entry.
        if (currentPos - 1 < 0)
        {
            currentPos = rotPositions.Count - 1;
        }
        else
        {
            currentPos--;
        }

        RotateToPosition(currentPos);
    }

    /// <summary>
    /// Поворачивает вид игрока в право.
    /// </summary>
    void TurnRight()
    {
        if (currentPos + 1 > rotPositions.Count - 1)
        {
            currentPos = 0;
        }
        else
        {
            currentPos++;
        }

        RotateToPosition(currentPos);
    }

    /// <summary>
    /// Поворачивает вид игрока в позицию.
    /// </summary>
    void RotateToPosition(int pos)
    {
        Vector3 rotation = rotPositions[pos];
        transform.DORotate(rotation, rotSpeed);
        // Two Yoyo loops tilt the camera out and back to where it started.
        Camera.main.transform.DOLocalRotate(new Vector3(tiltSpeed, 0, 0), tiltSpeed).SetLoops(2, LoopType.Yoyo);
        audioSource.Play();
        // Turning is blocked for timeToNextRot seconds, so a cursor held at the edge steps one
        // position per interval.
        StartCoroutine(RotateCoolDown());
    }

    IEnumerator RotateCoolDown()
    {
        canRotate = false;
        yield return new WaitForSeconds(timeToNextRot);
        canRotate = true;
    }

    public int GetCurrentPos()
    {
        return currentPos;
    }

    public void SetInGUI(bool state)
    {
        inGUI = state;
        // If a cooldown ends while in the GUI, canRotate becomes true, but inGUI still stops
        // Update.
        canRotate = !state;
    }
}
