using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Экран радио: слайдеры частоты и времени, текст частоты. Открывается кликом по радио.
/// </summary>
public class RadioGUI : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup group;
    [SerializeField]
    private float fadeTime = 0.25f;
    [SerializeField]
    private Radio radio;
    [SerializeField]
    private HeadMovement headMovement;
    public bool isOpened;

    private void Update()
    {
        if (isOpened && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    public IEnumerator Open()
    {
        if (!radio.canWork) //Сдохшее радио вместо открытия чинится
        {
            if (!radio.inRepair)
            {
                radio.Repair();
            }
            yield break;
        }

        isOpened = true;
        headMovement.SetInGUI(true); //Голова не поворачивается, пока экран открыт
        group.interactable = true;
        group.blocksRaycasts = true;
        group.DOFade(1, fadeTime);
    }

    public void Close()
    {
        isOpened = false;
        headMovement.SetInGUI(false);
        group.interactable = false;
        group.blocksRaycasts = false;
        group.DOFade(0, fadeTime);
    }
}
