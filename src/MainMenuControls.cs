/*
 * Routes main menu button clicks to other menus through MenuControls, and passes the share button
 * to httpRequestControls along with a result name.
 */
using UnityEngine;

public class MainMenuControls : BaseMenu
{
    public HttpRequestControls httpRequestControls;

    void AboutUsBtnClicked()
    {
        MenuControls.instance.SetMenuActivity(MenuControls.Menus.AboutUsMenu, true, MenuControls.Menus.None);
    }

    void FacebookShareBtnClicked()
    {
        httpRequestControls.ShareSpaceCakeOnFacebook(null, "ShareSpaceCakeOnFacebookResult");
    }

    void ScoreBtnClicked()
    {
        // Score and Options pass MainMenu as the third argument; the other menus pass None.
        MenuControls.instance.SetMenuActivity(MenuControls.Menus.ScoreMenu, true, MenuControls.Menus.MainMenu);
    }

    void OptionsBtnClicked()
    {
        MenuControls.instance.SetMenuActivity(MenuControls.Menus.OptionsMenu, true, MenuControls.Menus.MainMenu);
    }

    void NewGameBtnClicked()
    {
        MenuControls.instance.SetMenuActivity(MenuControls.Menus.GameDifficultyMenu, true, MenuControls.Menus.None);
    }
}
