using UnityEngine;

/// <summary>
/// Рэйкаст камеры мыши 
/// </summary>
public class HeadRay : MonoBehaviour
{
    Camera cam;

    MainMenuElement currentMainMenuElement;
    PickUpObject currentPickUpObject;

    void Start()
    {
        cam = Camera.main;
    }

    void Update()
    {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);

        // There is no distance limit here. When the ray hits nothing, hover state is left as it
        // was.
        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            if (Input.GetButtonDown("Fire1")) //ЛКМ
            {
                // Clicks go to a battery first, then the radio, then a menu element. Only the
                // first match acts.
                if(hit.collider.TryGetComponent(out Battery battery)) //если попал в область батарейки, берёт её
                {
                    battery.Take();
                }
                else if (hit.collider.TryGetComponent(out Radio radio)) //если попал в радио, открывает его
                {
                    StartCoroutine(FindAnyObjectByType<RadioGUI>().Open());
                }
                else if (hit.collider.TryGetComponent(out MainMenuElement element)) //если попал в кнопки вступления, выполняет их
                {
                    element.OnClick();
                }
            }

            // This runs every frame while hovered. hasEntered in MainMenuElement keeps the sound
            // from repeating.
            if (hit.collider.TryGetComponent(out MainMenuElement menuElement)) //если попал в одну из кнопок вступления, выполняет на ней OnEnter()
            {
                if (currentMainMenuElement && currentMainMenuElement != menuElement) //перешёл с соседней кнопки сразу на эту
                {
                    currentMainMenuElement.OnExit();
                }
                menuElement.OnEnter();
                currentMainMenuElement = menuElement;
            }
            else if (currentMainMenuElement)
            {
                currentMainMenuElement.OnExit();
                currentMainMenuElement = null;
            }
            else if (hit.collider.TryGetComponent(out PickUpObject pickUpObject)) //если попал на подбираемый объект, поднимает его
            {
                if (currentPickUpObject && currentPickUpObject != pickUpObject) //перешёл с другого объекта сразу на этот, тот опускается
                {
                    currentPickUpObject.PickDown();
                }
                // Called every frame while hovered, so PickUp must tolerate repeats.
                pickUpObject.PickUp();
                currentPickUpObject = pickUpObject;
            }
            else if(currentPickUpObject)
            {
                currentPickUpObject.PickDown();
                currentPickUpObject = null;
            }
        }
    }

    private void OnDisable()//Чисто на всякий убирает активный объект
    {
        currentPickUpObject = null;
    }
}
