/*
 * Menu button that quits the application on click unless StartElement has already started the
 * game.
 */
using UnityEngine;

public class ExitElement : MainMenuElement
{
    public override void OnClick()
    {
        base.OnClick();
        if (FindAnyObjectByType<StartElement>().hasStarted)
        {
            return;
        }

        print("EXIT");
        Application.Quit();
    }
}
