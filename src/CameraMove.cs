/*
 * Runs a short camera sequence. Start fades the screen in, tweens the camera to readTransform,
 * then shows a text line and the Space prompt. The first Space press tweens the camera to
 * holeTransform's position and rotation and, after waitHole, shows a second line. The next press
 * loads build index 0. canGoToHole and canGoToMenu are set only at the end of each coroutine, so
 * Space does nothing while a step is still playing.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraMove : MonoBehaviour
{
    [SerializeField]
    private float readMoveSpeed = 0.5f;
    [SerializeField]
    private float holeMoveSpeed = 0.1f;
    [SerializeField]
    private float rotSpeed = 0.5f;

    [SerializeField]
    private float waitRead = 1;
    [SerializeField]
    private float waitHole = 5;

    [SerializeField]
    private Transform readTransform;
    [SerializeField]
    private Transform holeTransform;

    [SerializeField]
    private Transform cameraTransform;

    private NarrativeText narrativeText;
    [SerializeField]
    private TextMeshProUGUI spaceToNext;

    private bool canGoToHole;
    private bool canGoToMenu;

    private void Awake()
    {
        narrativeText = FindAnyObjectByType<NarrativeText>();
    }

    private void Start()
    {
        FindAnyObjectByType<FadeUI>().FadeIn(0.4f);
        StartCoroutine(ReadRoutine());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && canGoToHole)
        {
            StartCoroutine(HoleRoutine());
            spaceToNext.gameObject.SetActive(false);
            narrativeText.text.text = "";
        }

        // canGoToMenu is still false on the frame HoleRoutine starts, so one press cannot skip the
        // second step.
        if (Input.GetKeyDown(KeyCode.Space) && canGoToMenu)
        {
            SceneManager.LoadScene(0);
        }
    }

    IEnumerator ReadRoutine()
    {
        cameraTransform.DOMove(readTransform.position, readMoveSpeed);

        yield return new WaitForSeconds(waitRead);

        narrativeText.text.text = "Теперь вас спасут.";
        yield return new WaitForSeconds(waitRead);
        spaceToNext.gameObject.SetActive(true);
        canGoToHole = true;
    }

    IEnumerator HoleRoutine()
    {
        // Cleared before any yield, so further Space presses cannot start the routine a second
        // time.
        canGoToHole = false;

        cameraTransform.DOMove(holeTransform.position, readMoveSpeed);
        cameraTransform.DORotate(holeTransform.eulerAngles, rotSpeed);

        yield return new WaitForSeconds(waitHole);

        narrativeText.text.text = "Спасут?";
        yield return new WaitForSeconds(waitRead);
        spaceToNext.gameObject.SetActive(true);
        canGoToMenu = true;
    }
}
