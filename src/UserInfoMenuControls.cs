/*
 * Draws an immediate-mode form for nickname and e-mail, filters what is typed, and mirrors the
 * focused field in a larger box at the top. On OK it validates, saves and registers the user.
 * OnGUI runs on every GUI event: it first strips disallowed characters if a value changed since
 * the last pass, then draws the fields and slides the focus background in or out. Validation
 * errors are gathered into messageBoxText and shown together. OnEnable and OnDisable toggle the
 * back and skip buttons and notify OnEnableStatusChange listeners.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class UserInfoMenuControls : BaseMenu
{
	public GUIStyle font;
	public string userName;
	public string userEmail;
	
	public float width;
	public float height;
	
	public Transform manager;
	
	string messageBoxText;

    public delegate void TextBoxFocusEvent(bool FocusStatus);
    public static TextBoxFocusEvent OnTextBoxFocusChange;
    public static TextBoxFocusEvent OnEnableStatusChange;

    public string focusedText;
    public GUIStyle focusedTextFont;
    public GameObject backBtn;
    public GameObject skipBtn;
    public FormComponentAnimationMove focusTextBackgroundAnimControl;
    /// <summary>
    /// Last filtered values; comparing against them runs each regex only when the text has changed.
    /// </summary>
    string prevUserNameText = string.Empty;
    string prevUserEmailText = string.Empty;
    public void Awake()
    {
        // Despite the names, height becomes the Rect width and width the Rect height: 0.3125 of
        // screen width by 0.15625 of screen height.
        height = Screen.width * 0.3125f;
        width = Screen.height * 0.15625f;
    }

    public void OnEnable()
    {
        skipBtn.SetActive(true);
        backBtn.SetActive(false);
        if (OnEnableStatusChange != null)
            OnEnableStatusChange(true);
    }  
    public void OnDisable()
    {
        backBtn.SetActive(true);
        if(OnEnableStatusChange != null)
            OnEnableStatusChange(false);
    }

    public void OnGUI()
    {
        if (!string.Equals(prevUserNameText, userName))
        {
            // Keeps letters, digits, spaces and the listed Turkish letters; for example, "Ali_99!"
            // becomes "Ali99".
            string filteredUserName = Regex.Replace(userName, @"[^a-zA-Z0-9 çÇöÖğĞşŞüÜ]+",
                                                 string.Empty);

            userName = filteredUserName;
            prevUserNameText = filteredUserName;
        }
        if (!string.Equals(prevUserEmailText, userEmail))
        {
            string filteredUserEmail = Regex.Replace(userEmail, @"[^a-zA-Z0-9@!#$%&.'*+-/=?^_`{|}~]+",
                                                 string.Empty);
            userEmail = filteredUserEmail;
            prevUserEmailText = filteredUserEmail;
        }

        GUI.SetNextControlName("userName");
        // Naming each field lets GetNameOfFocusedControl identify it; the name is capped at 30
        // characters and the e-mail at 35.
        userName = GUI.TextField(new Rect(Screen.width * 0.42f, Screen.height * 0.29f, height, width), userName, 30, font);
        GUI.SetNextControlName("userEmail");
        userEmail = GUI.TextField(new Rect(Screen.width * 0.42f, Screen.height * 0.45f, height, width), userEmail, 35, font);

        if (!string.IsNullOrEmpty(focusedText))
        {
              // The enlarged copy is drawn only while focusedText holds something.
              focusedText= GUI.TextField(new Rect(Screen.width / 3f, Screen.height / 50, height, width), focusedText,35, focusedTextFont);        
        }

        if (GUI.GetNameOfFocusedControl() == "userName")
        {
            focusedText = userName;
            focusTextBackgroundAnimControl.MoveTargetPos();           
        }
        else if (GUI.GetNameOfFocusedControl() == "userEmail")
        {
            focusedText = userEmail;
            focusTextBackgroundAnimControl.MoveTargetPos();      
        }
        else
        {
            // With no field focused, the copy is cleared so its box disappears on the next pass,
            // and the background slides back.
            if(!string.IsNullOrEmpty( focusedText))
                focusedText = string.Empty;

            focusTextBackgroundAnimControl.MoveStartPos();
        }
    }
	
	void UserInfoOkBtnClicked()
	{
		bool IsEmailCorrect =true;
		
		Regex regex = new Regex (@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        Match match = regex.Match (userEmail);
		// An empty e-mail is allowed; only a non-empty one has to match.
		if (!string.IsNullOrEmpty(userEmail) && !match.Success) {
			IsEmailCorrect = false;
			 PopUpMessageBox ("*E-mail is Incorrect");
        }
		if (string.IsNullOrEmpty (userName)) {
			// The same flag also records a missing nickname, so both errors can be reported
			// together.
			IsEmailCorrect = false;
			PopUpMessageBox ("*Nickname is Incorrect");
		}
		if (!IsEmailCorrect) {
			MenuControls.instance.ShowMessageBox (messageBoxText);
			// Cleared so the next attempt starts with a fresh error list.
			messageBoxText = string.Empty;
			return;
		}
		
		UserInfoModel userinfomodel = new UserInfoModel ();
		userinfomodel.Name = userName;
		
		// An empty e-mail is stored as a fixed default address.
		userinfomodel.Email = string.IsNullOrEmpty (userEmail) ? "default@default.com" : userEmail;
		
		DatabaseManager databasemanager = (DatabaseManager)manager.GetComponent (typeof(DatabaseManager));
		
		databasemanager.SaveUserInfo (userinfomodel);
		
		// The user is saved locally before the menu changes and before InsertNewUser is called.
		SetNextMenu ();
		
		manager.GetComponent<HttpRequestControls> ().InsertNewUser ();

		MenuControls.instance.ShowMessageBox("Your Account has been created !");
	}

    public void SkipBtnClicked()
    {
        SetNextMenu();
    }

    public void SetNextMenu()
    {
        // From the main menu the form leads to the market, otherwise to ship selection; the third
        // argument is MarketMenu for ship selection and GameOverMenu for the market.
        MenuControls.Menus nextMenu = (MenuControls.instance.previousMenu == MenuControls.Menus.MainMenu) ? MenuControls.Menus.MarketMenu : MenuControls.Menus.SpaceShipSelectMenu;

        manager.GetComponent<MenuControls>().SetMenuActivity(nextMenu, true, (nextMenu == MenuControls.Menus.SpaceShipSelectMenu) ? MenuControls.Menus.MarketMenu : MenuControls.Menus.GameOverMenu);
    }
	void PopUpMessageBox(string text)
	{
		// Appends each error on its own line, so several can share one message box.
		messageBoxText += text + "\n"; 
	}
}
