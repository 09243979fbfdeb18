/*
 * The No button returns to the inherited backMenu, and the Yes button quits the application.
 */
using UnityEngine;

public class ExitMenuControls : BaseMenu
{
    public void ExitNoBtnClicked()
    {
        MenuControls.instance.SetMenuActivity(backMenu, true, MenuControls.Menus.None);
    }

    public void ExitYesBtnClicked()
    {
        QuitGame();
    }

    void QuitGame()
    {
        Application.Quit();
    }
}
