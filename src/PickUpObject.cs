/*
 * Raises an object by a fixed height and lowers it back with DOTween, using rest and raised
 * positions captured once at Start.
 */
using DG.Tweening;
using UnityEngine;

public class PickUpObject : MonoBehaviour
{
    [SerializeField] private float amount = 0.25f;
    [SerializeField] private float duration = 1f;

    private Vector3 _startPosition;
    private Vector3 _endPosition;

    private void Start()
    {
        _startPosition = transform.position;
        _endPosition = transform.position + new Vector3(0, amount, 0);
    }

    public void PickUp()
    {
        // Killing the running tween lets a reversal start smoothly from the current position.
        transform.DOKill();
        transform.DOMove(_endPosition, duration);
    }
    public void PickDown()
    {
        transform.DOKill();
        transform.DOMove(_startPosition, duration);
    }
}
