/*
 * Runs the options menu: sound and music toggles, input style choice, links to the keyboard and
 * gyroscope editors, and a Facebook logout button. Awake decides once, per platform, which input
 * buttons and separator texts exist and where the input row sits. SetSelectedInputGui then colours
 * only the buttons that are active, so it relies on that setup. Each toggle writes GameUserModel
 * and saves it at once through DatabaseManager. Background music switches to the options track on
 * entry, and back to the main menu track on exit, only when the related menu is backMenu.
 */
using UnityEngine;

public class OptionsMenuControls : BaseMenu
{
    public Transform soundNoBtnGlow;
    public Transform soundYesBtnGlow;
    public Transform musicNoBtnGlow;
    public Transform musicYesBtnGlow;

    public Transform mouseBtn;
    public Transform joystickBtn;
    public Transform gyroscopeBtn;
    public Transform inputOptions;

    public Transform editKeyboardBtn;
    public Transform editGyroscopeBtn;
    public FormComponentAnimationMove facebookLogoutBtnAnim;

    public delegate void OnKeyboardSupportGet();
    public static OnKeyboardSupportGet onkeyboardSupportGet;

    void Awake()
    {
        // Either sensor counts as support for showing the gyroscope option.
        bool isGyroscopeSupported = SystemInfo.supportsGyroscope || SystemInfo.supportsAccelerometer;
        switch (Application.platform)
        {
            // The three Metro player platforms show mouse and joystick according to detected
            // support; the first separator appears only when both are available.
            case RuntimePlatform.MetroPlayerX86:
            case RuntimePlatform.MetroPlayerX64:
            case RuntimePlatform.MetroPlayerARM:

                SetInputBtnActivity(GameControlModel.isKeyboardAndMouseSupport,
                    GameControlModel.isTouchSupport, isGyroscopeSupported,
                (GameControlModel.isKeyboardAndMouseSupport && GameControlModel.isTouchSupport), isGyroscopeSupported,
                Vector3.zero);
                break;
            case RuntimePlatform.WindowsEditor:
                // In the editor, mouse and joystick are shown, gyroscope is hidden, and the row
                // moves to (3, 0.3, 0).
                SetInputBtnActivity(true, true, false, true, false, new Vector3(3, 0.3f, 0 ));
                break;
            default:
                // Every other platform hides mouse and shows joystick, and shows gyroscope and its
                // separator only when a sensor exists.
                SetInputBtnActivity(false, true, isGyroscopeSupported, false, isGyroscopeSupported, new Vector3(-7, -0.3f, 0));
                break;

        }
    }

    public void OnEnable()
    {
        // The logout button animates in only when a Facebook model is present.
        facebookLogoutBtnAnim.playAutomatically = GameUserModel.facebookModel != null;

        // The options track starts only when the previous menu is this menu's backMenu.
        if(backMenu == MenuControls.instance.previousMenu)
                MenuAudioControl.instance.ChangeMenuBackgroundMusic("OptionsMenu");

        // Only the glow of the unselected side is turned off here; the glow for the current
        // setting is left in whatever state it has.
        if(GameUserModel.IsSoundOn)
            soundNoBtnGlow.gameObject.SetActive(false);
        else
            soundYesBtnGlow.gameObject.SetActive(false);

        if (GameUserModel.IsMusicOn)
            musicNoBtnGlow.gameObject.SetActive(false);
        else
            musicYesBtnGlow.gameObject.SetActive(false);

        SetSelectedInputGui();
    }
    public void OnDisable()
    {
        if (backMenu == MenuControls.instance.nextActiveMenu)
            MenuAudioControl.instance.ChangeMenuBackgroundMusic("MainMenu");
    }

    /// <summary>
    /// Turns each input button and both separator texts on or off, then places the whole input row
    /// at the given local position.
    /// </summary>
    void SetInputBtnActivity(bool mouseStatus, bool joystickStatus,bool gryscopeStatus, bool horizontalText0Status, bool  horizontalText1Status, Vector3 inputOptionsLocalPos)
    {
        mouseBtn.gameObject.SetActive(mouseStatus);
        joystickBtn.gameObject.SetActive(joystickStatus);
        gyroscopeBtn.gameObject.SetActive(gryscopeStatus);

        inputOptions.FindChild("HorizontalText0").gameObject.SetActive(horizontalText0Status);
        inputOptions.FindChild("HorizontalText1").gameObject.SetActive(horizontalText1Status);

        inputOptions.localPosition = inputOptionsLocalPos; 
        
    }

    /// <summary>
    ///  0 MEANS NO ,  1 MEANS YES
    /// </summary>
    /// <param name="statusInt"></param>
    public void SoundBtnClicked(int statusInt)
    {
        // Any value other than 1 counts as off.
        bool status = (statusInt == 1);
        soundNoBtnGlow.gameObject.SetActive(!status);
        soundYesBtnGlow.gameObject.SetActive(status);

        GameUserModel.IsSoundOn = status;
        DatabaseManager.SaveSoundStatus();
    }

    /// <summary>
    /// 0 MEANS NO ,  1 MEANS YES
    /// </summary>
    /// <param name="statusInt"></param>
    public void MusicBtnClicked(int statusInt)
    {
        bool status = (statusInt == 1);
        musicNoBtnGlow.gameObject.SetActive(!status);
        musicYesBtnGlow.gameObject.SetActive(status);
        GameUserModel.IsMusicOn = status;
        DatabaseManager.SaveMusicStatus();
        // PlayMusic is called only after the flag has been set and saved.
        MenuAudioControl.instance.PlayMusic(1);
    }

    public void InputStyleBtnClicked(int playerInputTypeInt)
    {
        // The int is cast straight to PlayerControlTypes, so each button's value must equal the
        // enum value it stands for.
        GameUserModel.playerInputType = (InputControl.PlayerControlTypes)playerInputTypeInt;
        DatabaseManager.SaveGameInputStyle();
        SetSelectedInputGui();
    }

    public void EditKeyboardBtnClicked()
    {
        MenuControls.instance.SetMenuActivity(MenuControls.Menus.KeyboardOptionsMenu, true,MenuControls.Menus.None );
    }

    public void EditGryscopeBtnClicked()
    {
        MenuControls.instance.SetMenuActivity(MenuControls.Menus.GyroscopeOptionsMenu, true, MenuControls.Menus.None);
    }

    public void FacebookLogoutBtnClicked()
    {
        // Clearing the model also stops the button from animating in next time, because OnEnable
        // checks it.
        GameUserModel.facebookModel = null;
        DatabaseManager.DeleteFacebookTokens();

        // Sends the logout button back to its start position.
        facebookLogoutBtnAnim.MoveStartPos();
    }

    public void SetSelectedInputGui()
    {
        // Highlight colour for the selected input button; the others are reset to white.
        Color selectedColor = new Color(0.25f,0.82f,0.87f,1);
        // Buttons hidden by Awake are skipped; each edit button shows only beside its own selected
        // input style.
        if (joystickBtn.gameObject.activeInHierarchy)
        {
            joystickBtn.renderer.material.color = (GameUserModel.playerInputType == InputControl.PlayerControlTypes.Joystick) ? selectedColor : Color.white;
        }
        if (mouseBtn.gameObject.activeInHierarchy)
        {
            mouseBtn.renderer.material.color = (GameUserModel.playerInputType == InputControl.PlayerControlTypes.Mouse) ? selectedColor : Color.white;
            editKeyboardBtn.gameObject.SetActive((GameUserModel.playerInputType == InputControl.PlayerControlTypes.Mouse));
        }
        if (gyroscopeBtn.gameObject.activeInHierarchy)
        {
            gyroscopeBtn.renderer.material.color = (GameUserModel.playerInputType == InputControl.PlayerControlTypes.Gyroscope) ? selectedColor : Color.white;
            editGyroscopeBtn.gameObject.SetActive((GameUserModel.playerInputType == InputControl.PlayerControlTypes.Gyroscope));
        }
    }
}
