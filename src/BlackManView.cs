using UnityEngine;

/// <summary>
/// Вью чёрного. Включает и выключает коллайдер и сам объект.
/// </summary>
public class BlackManView : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private SkinnedMeshRenderer meshRenderer;
    [SerializeField]
    private BoxCollider boxCollider;

    /// <summary>
    /// The collider goes with visibility, so Flashlight's raycast only finds a shown body. A null
    /// sound plays nothing.
    /// </summary>
    public void SetState(bool state, AudioClip sound)
    {
        meshRenderer.enabled = state;
        boxCollider.enabled = state;
        if (sound)
        {
            audioSource.PlayOneShot(sound);
        }
    }
}
