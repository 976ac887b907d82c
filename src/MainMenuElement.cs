/*
 * Base for 3D menu buttons driven by HeadRay. OnEnter plays enterSound and fades the label to full
 * alpha, OnExit fades it back to 0.25, and OnClick plays the same sound. The AudioSource is
 * fetched on first use.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuElement : MonoBehaviour
{
    [SerializeField]
    protected TextMeshProUGUI text;
    [SerializeField]
    protected AudioClip enterSound;
    AudioSource audioSource;

    SettingsElement settingsElement;

    /// <summary>
    /// HeadRay calls OnEnter every frame the ray stays on the button, so this flag lets only the
    /// first call act.
    /// </summary>
    bool hasEntered;
    public virtual void OnClick()
    {
        if (!audioSource)
        {
            audioSource = GetComponent<AudioSource>();
        }
        
        audioSource.PlayOneShot(enterSound);
    }

    public virtual void OnEnter()
    {
        if (hasEntered)
        {
            return;
        }

        hasEntered = true;

        if (!audioSource)
        {
            audioSource = GetComponent<AudioSource>();
        }
        audioSource.Stop();
        audioSource.pitch = 1f;
        audioSource.PlayOneShot(enterSound);

        text.DOFade(1f, 0.25f);
    }

    public virtual void OnExit()
    {
        if (!hasEntered)
        {
            return;
        }

        hasEntered = false;

        text.DOFade(0.25f, 0.25f);
    }
}
