/*
 * Opens an email link or a website from two buttons; BaseMenu gives its subclasses a backMenu
 * field.
 */
using UnityEngine;

public class AboutUsMenu : BaseMenu
{
    public void LinkInfoBtnClicked()
    {
        Application.OpenURL("mailto:info@studio.example");
    }
    public void LinkWebsiteBtnClicked()
    {
        Application.OpenURL("http://www.gamesite.example");
    }
}

public class BaseMenu : MonoBehaviour
{
    public MenuControls.Menus backMenu;
}
