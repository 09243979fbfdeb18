/*
 * Runs the market menu: it shows the special-point total, highlights the chosen ship, drag-scrolls
 * the bonus list, and routes buttons to purchases, ship selection, other menus and game start. A
 * drag begins only when a press raycasts onto the object named BonusListBackground. While the
 * button is held, Update moves the slider target by the vertical mouse delta, clamped to
 * maxMinYvalueOfSlider. Purchases are forwarded by index into marketControls, and those slots call
 * back SetTotalDarkMatterText.
 */
using UnityEngine;

public class MarketMenuControls : BaseMenu
{
    public Camera viewCamera;
    public SliderMoveControl sliderMoveControl;
    public MaxMinValue maxMinYvalueOfSlider;

    /// <summary>
    /// True only between a press on the list background and the release; it gates drag scrolling.
    /// </summary>
    bool isSlideEnable;

    /// <summary>
    /// Mouse Y from the previous drag frame, used to compute each frame's movement.
    /// </summary>
    float previousYPos;

    public Transform totalDarkMatterText;
    public Transform blueShipBtn;
    public Transform redShipBtn;
    public Shader greyShader;
    public Shader unlityRgb;
    public DatabaseManager databaseManager;
    /// <summary>
    /// Indexed directly by the int that a buy button passes to BuyBonusBtnClicked.
    /// </summary>
    public MarketControls[] marketControls;
    public void OnEnable()
    {
        SetTotalDarkMatterText();
        SetChangeShipGUI();
        MenuAudioControl.instance.PlayOneShootAudio("MarketMenuBackground");
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = viewCamera.ScreenPointToRay(
                Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000))
            {
                if (string.Equals(hit.collider.gameObject.name, "BonusListBackground"))
                {
                    isSlideEnable = true;
                    previousYPos = Input.mousePosition.y;
                }
            }
        }
        else if (isSlideEnable && Input.GetMouseButton(0))
        {
            // Example: a previous Y of 200 and a current Y of 230 add 30 to the target, which is
            // then clamped to Min or Max.
            sliderMoveControl.targetYPos += Input.mousePosition.y - previousYPos;
             if(sliderMoveControl.targetYPos >= maxMinYvalueOfSlider.Max)
             {
                 sliderMoveControl.targetYPos = maxMinYvalueOfSlider.Max;                
             }
             else if (sliderMoveControl.targetYPos <= maxMinYvalueOfSlider.Min)
             {
                 sliderMoveControl.targetYPos = maxMinYvalueOfSlider.Min;
             }
             
            // Updating the stored Y each frame keeps the deltas incremental instead of growing
            // from the first press.
            previousYPos = Input.mousePosition.y;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Releasing the button ends the drag, so later holds outside the list do not scroll
            // it.
            isSlideEnable = false;
        }
    }

    #region MARKET NETOD

    public void BuyBonusBtnClicked(int bonusTypeInt)
    {
        marketControls[bonusTypeInt].BuyBonus();
    }

    public void SetTotalDarkMatterText()
    {
        totalDarkMatterText.GetComponent<GUITextController>().SetText(GameUserModel.specialPoints.ToString());
    }
        public void SetChangeShipGUI()
    {
        // The stored type is an int cast to the enum; the selected ship keeps the unlit shader and
        // the other one turns grey.
        MainPlayerControls.MAINPLAYER_TYPE mainPlayerType = (MainPlayerControls.MAINPLAYER_TYPE)DatabaseManager.GetMainPlayerType();
        redShipBtn.renderer.material.shader = (mainPlayerType == MainPlayerControls.MAINPLAYER_TYPE.Red) ? unlityRgb : greyShader;
        blueShipBtn.renderer.material.shader = (mainPlayerType == MainPlayerControls.MAINPLAYER_TYPE.Blue) ? unlityRgb : greyShader;
    }

    public void SelectPlayerShipBtnClicked(int mainPlayerInt)
    {
        MainPlayerControls.MAINPLAYER_TYPE mainPlayerType = (MainPlayerControls.MAINPLAYER_TYPE)mainPlayerInt;
        
        databaseManager.SetMainPlayerType(mainPlayerType);
        SetChangeShipGUI();
    }

    public void StartGameBtnClicked()
    {
        // Points and bonus counts are saved before StartGame is called.
        DatabaseManager.SaveSpecialPoints();
        DatabaseManager.SaveBonusCounts();
        MenuControls.instance.StartGame(false);
    }

    public void ChangeSpaceShipBtnClicked()
    {
        MenuControls.instance.SetMenuActivity(MenuControls.Menus.SpaceShipSelectMenu, true, MenuControls.Menus.MarketMenu);
    }

    public void OptionsBtnClicked()
    {
        MenuControls.instance.SetMenuActivity(MenuControls.Menus.OptionsMenu, true, MenuControls.Menus.MarketMenu);
    }

    public void ScoreBtnClicked()
    {
        MenuControls.instance.SetMenuActivity(MenuControls.Menus.ScoreMenu, true, MenuControls.Menus.MarketMenu);
    }
    #endregion 
}
