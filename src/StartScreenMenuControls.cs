/*
 * Handles the tap-to-continue button: users with saved info go to the market, others go to the
 * user info form, and a click sound plays.
 */
using UnityEngine;


public class StartScreenMenuControls : BaseMenu
{
    public DatabaseManager databaseManager;
    void TabToContinueBtnClicked()
    {
        bool isUserInfoSaved = databaseManager.IsUserInfoSaved();

        MenuControls.instance.SetMenuActivity(isUserInfoSaved ? MenuControls.Menus.MarketMenu : MenuControls.Menus.UserInfoMenu, true, isUserInfoSaved ? MenuControls.Menus.GameOverMenu : MenuControls.Menus.MainMenu);      
        MenuAudioControl.instance.PlayOneShootAudio("TabToContinueBtnClick"); 
    }
}
