/*
 * Public hooks that play this object's own AudioSource and fade the scene's FadeUI image to opaque
 * over fadeTime seconds.
 */
using UnityEngine;

/// <summary>
/// Звук, дёргание скримера и псевдоэкрана.
/// </summary>
public class BlackManScreamer : MonoBehaviour
{
    [SerializeField]
    private AudioClip sound;
    [SerializeField]
    private float fadeTime = 0.2f;
    public void PlaySound()
    {
        GetComponent<AudioSource>().Play();
    }
    public void Fade()
    {
        FindAnyObjectByType<FadeUI>().FadeOut(fadeTime);
    }
}
