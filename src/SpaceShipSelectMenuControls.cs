/*
 * Lets the player pick the red or blue ship: the chosen button gets the unlit shader and full
 * scale, while the other turns grey and shrinks to 80%. OnEnable reads the stored type and sets
 * the scales directly, then SelectPlayerShipBtnClicked sets each button's SpaceshipBtnAnimControl
 * target. The choice is written through DatabaseManager only when OK is pressed, which then
 * returns to backMenu.
 */
using UnityEngine;

public class SpaceShipSelectMenuControls : BaseMenu
{
    /// <summary>
    /// Pending choice; it stays here until the OK button saves it.
    /// </summary>
    private MainPlayerControls.MAINPLAYER_TYPE mainplayerType;

    public Transform blueSpaceShipBtn;
    public Transform redSpaceShipBtn;
    public Shader greyShader;
    public Shader unlitColorShader;
    public Vector3 backScale;
    public Vector3 forwardScale;

    public void OnEnable()
    {
        mainplayerType = (MainPlayerControls.MAINPLAYER_TYPE)DatabaseManager.GetMainPlayerType();
        // backScale is always recalculated from forwardScale, which overwrites any value set in
        // the inspector.
        backScale = forwardScale * 0.8f;
        redSpaceShipBtn.localScale = ((MainPlayerControls.MAINPLAYER_TYPE.Red == mainplayerType) ? forwardScale : backScale);
        blueSpaceShipBtn.localScale = ((MainPlayerControls.MAINPLAYER_TYPE.Blue == mainplayerType) ? forwardScale : backScale);
        
        // Reapplies shaders and animation targets; since the scales already match the targets, the
        // animation does not move them.
        SelectPlayerShipBtnClicked((int)mainplayerType);
    }

    /// <summary>
    /// int'lerin enumla karşılığı neyse ona göre hareket edilmeli
    /// 0 : Red 1: Blue
    /// </summary>
    /// <param name="playerType"></param>
    public void SelectPlayerShipBtnClicked(int playerType)
    {
        mainplayerType = (MainPlayerControls.MAINPLAYER_TYPE)playerType;
        redSpaceShipBtn.renderer.material.shader = (MainPlayerControls.MAINPLAYER_TYPE.Red == mainplayerType) ? unlitColorShader : greyShader;
        blueSpaceShipBtn.renderer.material.shader = (MainPlayerControls.MAINPLAYER_TYPE.Blue == mainplayerType) ? unlitColorShader : greyShader;

        redSpaceShipBtn.GetComponent<SpaceshipBtnAnimControl>().SetTargetScale((MainPlayerControls.MAINPLAYER_TYPE.Red == mainplayerType) ? forwardScale : backScale);
        blueSpaceShipBtn.GetComponent<SpaceshipBtnAnimControl>().SetTargetScale((MainPlayerControls.MAINPLAYER_TYPE.Blue == mainplayerType) ? forwardScale : backScale);
    }

    public void SpaceShipSelectOkBtnClicked()
    {
        // Finds the object named Manager by name on each press.
        GameObject manager = GameObject.Find("Manager");
                
        manager.GetComponent<DatabaseManager>().SetMainPlayerType(mainplayerType);

        MenuControls menuControls = manager.GetComponent<MenuControls>();

        menuControls.SetMenuActivity(backMenu,true,MenuControls.Menus.None);

    }

}
