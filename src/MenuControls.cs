/*
 * Switches between menu screens that are children of the menus Transform, finding each one by the
 * name of its Menus value. SetMenuActivity starts a transition coroutine that plays closing and
 * opening animations and hides and shows the child objects, while isMenuActivityReady blocks
 * overlapping transitions. The static currentMenu and instance let other scripts, such as
 * HttpRequestControls, reach the active menu, the message box and the loading label. Escape moves
 * to the back menu stored on each menu's BaseMenu.
 */
using System.Collections;
using UnityEngine;

public class MenuControls : MonoBehaviour
{
	/// <summary>
	/// Member names must equal the child object names under menus, because lookups use ToString.
	/// </summary>
	public enum Menus
	{
		AboutUsMenu,
		ExitMenu,
		GameDifficultyMenu,
		GyroscopeOptionsMenu,
		HttpLoading,
		KeyboardOptionsMenu,
		LevelMenu,
		LoadingScreen,
		MainMenu,
		MarketMenu,
		OptionsMenu,
		ScoreMenu,
		SpaceShipSelectMenu,
		StartScreen,
		UserInfoMenu,
		VideoPlay,
		GameTheme,
		GameOverMenu,
		None
	}

	public Transform menus;

	private GameObject gameThemes;

	public Transform messageBox;

	public Transform loadingLabel;

	/// <summary>
	/// Static, so the last menu survives a scene reload and Start reopens it.
	/// </summary>
	public static Menus currentMenu = Menus.StartScreen;

	public static MenuControls instance;

	public MenuAudioControl menuAudioControl;

	[System.NonSerialized]
	public Menus previousMenu = Menus.None;

	[System.NonSerialized]
	public bool isMenuActivityReady = true;

	[System.NonSerialized]
	public Menus nextActiveMenu = Menus.None;

	public void Awake()
	{
		instance = this;
	}

	public void Start()
	{
		Time.timeScale = 1f;
		SetMenuActivity(currentMenu);
	}

	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			EscapeKeyClicked();
		}
	}

	public void StartGame(bool isForceStartGame = false)
	{
		menus.FindChild("BackBtn").gameObject.SetActive(false);
		if (!GameControlModel.isFirstGame || isForceStartGame)
		{
			// When the current menu is GameTheme it is not hidden, so no child of that name is
			// looked up.
			SetMenuActivity(Menus.LoadingScreen, currentMenu != Menus.GameTheme);
			GameObject.Find("LoadingBar").GetComponent<LoadingBar>().LoadLevelWithProgress();
		}
		else
		{
			// On a first game that isn't forced, the game theme is shown instead.
			ShowGameTheme();
		}
	}

	private void EscapeKeyClicked()
	{
		switch (currentMenu)
		{
		case Menus.ScoreMenu:
			// On the score menu, Escape is ignored while the loading label shows a pending
			// request.
			if (!loadingLabel.gameObject.activeSelf)
			{
				SetMenuActivity(menus.FindChild(currentMenu.ToString()).GetComponent<BaseMenu>().backMenu);
			}
			break;
		default:
			SetMenuActivity(menus.FindChild(currentMenu.ToString()).GetComponent<BaseMenu>().backMenu);
			break;
		// Escape does nothing on these screens.
		case Menus.LoadingScreen:
		case Menus.GameTheme:
			break;
		}
	}

	public void SetMenuBackParams(Menus whichMenu, Menus backBtnOptions)
	{
		menus.FindChild(whichMenu.ToString()).GetComponent<BaseMenu>().backMenu = backBtnOptions;
	}

	public void ShowMessageBox(string messageBoxText)
	{
		// An empty text is ignored while the box is still animating; any non-empty text restarts
		// the animation.
		if (!string.IsNullOrEmpty(messageBoxText) || !messageBox.animation.isPlaying)
		{
			messageBox.animation.Play("animMessageBox");
			messageBox.GetComponent<GUITextController>().SetText(messageBoxText);
		}
	}

	public void SetLoadingLabelStatus(bool labelEnableStatus)
	{
		loadingLabel.gameObject.SetActive(labelEnableStatus);
	}

	public void SetMenuActivity(Menus nextActiveMenu, bool isHideCurrentMenu = true, Menus nextActiveMenuBackParams = Menus.None)
	{
		// Requests made during a running transition are dropped.
		if (isMenuActivityReady)
		{
			StartCoroutine(SetMenuActivityCoroutine(nextActiveMenu, isHideCurrentMenu, nextActiveMenuBackParams));
		}
	}

	private IEnumerator SetMenuActivityCoroutine(Menus nextActiveMenu, bool isHideCurrentMenu = true, Menus nextActiveMenuBackParams = Menus.None)
	{
		this.nextActiveMenu = nextActiveMenu;
		previousMenu = currentMenu;
		isMenuActivityReady = false;
		// The closing animation plays backwards from its end. MainMenu and OptionsMenu skip it
		// when reopening themselves; GameDifficultyMenu always plays it.
		switch (currentMenu)
		{
		case Menus.MainMenu:
		case Menus.OptionsMenu:
			if (currentMenu != nextActiveMenu)
			{
				PlayMenuAnimation(-1);
				yield return new WaitForSeconds(menus.FindChild(currentMenu.ToString()).animation["animMenu"].length);
			}
			break;
		case Menus.GameDifficultyMenu:
			PlayMenuAnimation(-1);
			yield return new WaitForSeconds(menus.FindChild(currentMenu.ToString()).animation["animMenu"].length);
			break;
		}
		if (isHideCurrentMenu)
		{
			menus.FindChild(currentMenu.ToString()).gameObject.SetActive(false);
		}
		// Changed only after closing, because PlayMenuAnimation acts on currentMenu.
		currentMenu = nextActiveMenu;
		if (nextActiveMenuBackParams != Menus.None)
		{
			SetMenuBackParams(nextActiveMenu, nextActiveMenuBackParams);
		}
		switch (nextActiveMenu)
		{
		case Menus.MainMenu:
		case Menus.OptionsMenu:
		case Menus.GameDifficultyMenu:
			menus.FindChild(currentMenu.ToString()).gameObject.SetActive(true);
			PlayMenuAnimation(1);
			yield return new WaitForSeconds(menus.FindChild(currentMenu.ToString()).animation["animMenu"].length);
			break;
		case Menus.ScoreMenu:
		{
			UserInfoModel userInfo = DatabaseManager.GetUserInfo();
			// Without a stored name and email, UserInfoMenu opens instead, with MainMenu as its
			// back target.
			if (string.IsNullOrEmpty(userInfo.Email) || string.IsNullOrEmpty(userInfo.Name))
			{
				currentMenu = Menus.UserInfoMenu;
				SetMenuBackParams(Menus.UserInfoMenu, Menus.MainMenu);
			}
			else if (previousMenu == currentMenu)
			{
				// Reopening the score menu from itself sets its back target to LevelMenu.
				SetMenuBackParams(Menus.ScoreMenu, Menus.LevelMenu);
			}
			menus.FindChild(currentMenu.ToString()).gameObject.SetActive(true);
			break;
		}
		case Menus.ExitMenu:
			// The exit menu's back target is the menu it was opened from.
			menus.FindChild(currentMenu.ToString()).GetComponent<BaseMenu>().backMenu = previousMenu;
			menus.FindChild(currentMenu.ToString()).gameObject.SetActive(true);
			break;
		default:
			menus.FindChild(currentMenu.ToString()).gameObject.SetActive(true);
			break;
		}
		// Reopened only after the opening animation's wait, so transitions requested during the
		// animation are dropped.
		isMenuActivityReady = true;
	}

	private void PlayMenuAnimation(int speed)
	{
		AnimationState animationState = menus.FindChild(currentMenu.ToString()).animation["animMenu"];
		animationState.speed = speed;
		// Speed -1 starts at the clip's end so it plays in reverse; speed 1 starts at 0.
		animationState.time = ((speed == -1) ? animationState.length : 0f);
		menus.FindChild(currentMenu.ToString()).animation.Play("animMenu");
	}

	public void ShowGameTheme()
	{
		// Bypasses SetMenuActivity, so it runs even during a transition and plays no animation.
		menus.FindChild(currentMenu.ToString()).gameObject.SetActive(false);
		currentMenu = Menus.GameTheme;
		// Loads the Prefab/GameTheme asset from Resources and creates an instance of it.
		Object.Instantiate(Resources.Load("Prefab/GameTheme", typeof(GameObject)) as GameObject);
	}
}
