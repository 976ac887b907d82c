using UnityEngine;

/// <summary>
/// Батарейки в шкафу. Взятые батарейки нужны радио для починки.
/// </summary>
public class Battery : MonoBehaviour
{
    [SerializeField]
    private Radio radio;

    public void Take()
    {
        radio.hasBatteries = true;
    }
}
