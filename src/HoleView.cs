using UnityEngine;

/// <summary>
/// Вью дыры. Показывает визуал стадии и играет её звуки.
/// </summary>
public class HoleView : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;
    private GameObject currentVisual;

    public void ChangeVisual(GameObject visual)
    {
        if (currentVisual) //Прячет визуал прошлой стадии
        {
            currentVisual.SetActive(false);
        }

        currentVisual = visual;
        currentVisual.SetActive(true);
    }

    public void PlaySound(AudioClip clip, float volume, float pitch)
    {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(clip, volume);
    }
}
