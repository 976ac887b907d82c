/*
 * Tweens one Image's alpha with DOTween: FadeOut to 1 and FadeIn to 0, over the given number of
 * seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FadeUI : MonoBehaviour
{
    [SerializeField]
    private Image fadeImage;

    public void FadeOut(float fadeTime)
    {
        fadeImage.DOFade(1, fadeTime);
    }

    public void FadeIn(float fadeTime)
    {
        fadeImage.DOFade(0, fadeTime);
    }
}
