/*
 * Menu button that opens a settings panel. Open tweens the radio to openedTransform, disables
 * HeadRay and, after radioTime, shows the CanvasGroup and hides the label. Close, triggered by
 * Escape, reverses these steps. Clicks are ignored once StartElement reports that the game has
 * started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SettingsElement : MainMenuElement
{
    [SerializeField]
    private CanvasGroup group;
    [SerializeField]
    private float fadeTime = 0.5f;
    [SerializeField]
    private Transform radioTransform;
    public bool isOpened;
    [SerializeField]
    private Transform openedTransform;
    [SerializeField]
    private Transform defaultTransform;
    [SerializeField]
    private float radioSpeed;
    [SerializeField]
    private float radioTime;
    [SerializeField]
    private Radio radio;
    private HeadRay headRay;

    private void Update()
    {
        if (isOpened && Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(Close());
        }
    }

    public override void OnClick()
    {
        base.OnClick();

        if (FindAnyObjectByType<StartElement>().hasStarted)
        {
            return;
        }

        StartCoroutine(Open());
    }

    public IEnumerator Close()
    {
        if (!headRay)
        {
            headRay = FindObjectOfType<HeadRay>();
        }
        headRay.enabled = true;

        isOpened = false;
        radio.soundAudioSource.pitch = 0.9f;
        radio.soundAudioSource.Play();
        // The panel stops taking input at once, before its fade finishes.
        group.interactable = false;
        group.blocksRaycasts = false;
        group.DOFade(0, fadeTime);
        // DOKill stops any tween still moving the radio, so closing partway through opening
        // replaces that motion instead of competing with it.
        radioTransform.DOKill();
        radioTransform.DOMove(defaultTransform.position, radioSpeed);
        radioTransform.DORotate(defaultTransform.eulerAngles, radioSpeed);
        yield return new WaitForSeconds(radioTime);
        text.gameObject.SetActive(true);
    }

    public IEnumerator Open()
    {
        // Repeated clicks while the panel is open do nothing.
        if (!isOpened)
        {
            if (!headRay)
            {
                headRay = FindObjectOfType<HeadRay>();
            }
            // HeadRay stays off while the panel is open, so hovers and clicks on the scene stop,
            // and its OnDisable clears the held pick-up object.
            headRay.enabled = false;

            isOpened = true;

            radio.soundAudioSource.pitch = 1.1f;
            radio.soundAudioSource.Play();

            radioTransform.DOKill();
            radioTransform.DOMove(openedTransform.position, radioSpeed);
            radioTransform.DORotate(openedTransform.eulerAngles, radioSpeed);
            yield return new WaitForSeconds(radioTime);
            if (!isOpened) //закрыли по Escape, пока радио ехало
            {
                yield break;
            }
            group.interactable = true;
            group.blocksRaycasts = true;
            group.DOFade(1, fadeTime);
            text.gameObject.SetActive(false);
        }
    }
}
