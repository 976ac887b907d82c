/*
 * Each frame casts a ray from the main camera through the mouse and points the light at what it
 * hits, or at maxDistance along the ray. It also tells BlackManService whether the ray rests on a
 * BlackManView. The right mouse button turns the light on and off with pitched click sounds, and
 * pressing or holding it while over a BlackManView calls Hide on the service.
 */
using UnityEngine;

/// <summary>
/// Винтаж фонарик. Небольшой радиус.
/// </summary>
public class Flashlight : MonoBehaviour
{
    public Light flashlight;
    private Camera cam;
    private BlackManService service;
    private bool watchingBlackMan;
    public float maxDistance = 20;

    [SerializeField]
    AudioClip onClip;
    [SerializeField]
    AudioClip offClip;

    AudioSource audioSource;

    void Start()
    {
        cam = Camera.main;
        service = FindAnyObjectByType<BlackManService>();
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);

        Vector3 targetPoint;

        if (Physics.Raycast(ray, out RaycastHit hit, maxDistance))
        {
            targetPoint = hit.point;

            if (hit.collider.TryGetComponent(out BlackManView view))
            {
                watchingBlackMan = true;
            }
            else
            {
                watchingBlackMan = false;
            }
        }
        else
        {
            // With maxDistance 20 the light aims at the point 20 units along the ray when nothing
            // is hit.
            targetPoint = ray.origin + ray.direction * maxDistance;
            watchingBlackMan = false;
        }
        // Written every frame whether or not the light is on, so the service's watch timer runs
        // whenever the cursor is over a BlackManView collider.
        service.isWatched = watchingBlackMan;

        Vector3 direction = targetPoint - flashlight.transform.position;
        flashlight.transform.rotation = Quaternion.LookRotation(direction);

        if (Input.GetButtonDown("Fire2")) //Нажатие ПКМ включает фонарик и убирает чёрного.
        {
            flashlight.enabled = true;
            if (watchingBlackMan)
            {
                service.Hide();
            }
            audioSource.pitch = 1.15f;
            // Stop cuts off the previous click so the on and off sounds do not overlap.
            audioSource.Stop();
            audioSource.PlayOneShot(onClip);
        }
        else if (Input.GetButtonUp("Fire2")) //Отжатие ПКМ отключает фонарик
        {
            flashlight.enabled = false;
            audioSource.pitch = 0.825f;
            audioSource.Stop();
            audioSource.PlayOneShot(offClip);
        }
        if (Input.GetButton("Fire2") && watchingBlackMan) //Удержанние ПКМ убирает чёрного
        {
            service.Hide();
        }
    }
}
