/*
 * Handles the main menu start option. A click moves the camera to a reading spot and hides the
 * menu text. After 1.5 seconds a Space prompt appears, and Space returns the camera and starts
 * gameplay 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DG.Tweening;

public class StartElement : MainMenuElement
{
    [SerializeField] Transform camTransform;
    [SerializeField] Transform readTransformPoint;
    [SerializeField] Transform defaultTransformPoint;
    [SerializeField] float speed = 0.5f;
    [SerializeField] float fadeSpeed = 0.5f;
    public bool hasStarted;
    private bool canSkipToGameplay;
    [SerializeField] TextMeshProUGUI spaceText;
    [SerializeField] private List<TextMeshProUGUI> menuText;

    public override void OnClick()
    {
        base.OnClick();
        // Clicks are ignored while the settings panel is open, though the base click handling has
        // already run.
        if (FindAnyObjectByType<SettingsElement>().isOpened) return;

        camTransform.DOMove(readTransformPoint.position, speed).SetEase(Ease.InOutSine);
        camTransform.DORotate(readTransformPoint.eulerAngles, speed).SetEase(Ease.InOutSine);
        hasStarted = true;

        foreach(TextMeshProUGUI text in menuText)
        {
            text.gameObject.SetActive(false);
        }
        StartCoroutine(CanToGameplay());
    }

    private void Update()
    {
        if (hasStarted)
        {
            // Space is accepted only once CanToGameplay has finished its delay.
            if (Input.GetKeyDown(KeyCode.Space) && canSkipToGameplay)
            {
                spaceText.gameObject.SetActive(false);
                StartCoroutine(GamePlay());
            }
        }
    }

    IEnumerator GamePlay()
    {
        camTransform.DOMove(defaultTransformPoint.position, speed).SetEase(Ease.InOutSine);
        camTransform.DORotate(defaultTransformPoint.eulerAngles, speed).SetEase(Ease.InOutSine);

        spaceText.gameObject.SetActive(false);
        // The 1.5 second wait lets the camera tween, 0.5 seconds by default, finish before
        // gameplay starts.
        yield return new WaitForSeconds(1.5f);
        GameStateHandler.Instance.Play();
    }

    IEnumerator CanToGameplay()
    {
        yield return new WaitForSeconds(1.5f);
        spaceText.gameObject.SetActive(true);
        canSkipToGameplay = true;
    }
}
