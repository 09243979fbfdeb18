/*
 * Builds the menu and game scenes from bare GameObjects in code, then drives them with simulated
 * clicks, key presses and touches through EngineHost. Each test checks which menus are active,
 * what EngineHost logged and which clips the AudioSources played. BuildMenu and BuildGame are
 * either called directly or registered as scenes, so that Application.LoadLevel rebuilds them on
 * every load. BuildMenu stores its manager object in a static field that MenuNavigation reads
 * afterwards. Each test builds first, then steps a few frames so the components can start, and
 * only then clicks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Menu navigation, the intro, and pause and layout, clicked through ButtonControls.
/// </summary>
public class UiTests : EngineTest
{
	/// <summary>
	/// The base constructor runs first and resets the engine and the prefs file. These two static
	/// fields sit outside that reset, so each test sets them again and one test's splash or menu
	/// state cannot reach the next.
	/// </summary>
	public UiTests()
	{
		GameControlModel.isSplashVideoShowed = false;
		MenuControls.currentMenu = MenuControls.Menus.StartScreen;
	}

	/// <summary>
	/// The position is set after parenting and is the world position, so x and y are world
	/// coordinates whatever the parent; z is always 0.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// A null target falls back to the button itself, so the message reaches components added to
	/// the button later, such as AboutUsMenu or SlideBtnControls. With the Up phase the message
	/// goes on release, which ButtonAndSoundRules checks.
	/// </summary>
	static GameObject Button(string name, Transform parent, float x, float y, GameObject target, string message)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<BoxCollider>();
		go.AddComponent<MeshRenderer>();
		ButtonControls b = go.AddComponent<ButtonControls>();
		b.target = target ?? go;
		b.message = message;
		b.inputPhase = ButtonControls.INPUT_PHASE.Up;
		return go;
	}

	/// <summary>
	/// The Animation is reused if one is there, so an object can carry several clips, as
	/// SplashImage does with its fade in and fade out.
	/// </summary>
	static void Clip(GameObject go, string name, float length)
	{
		(go.animation ?? go.AddComponent<Animation>()).AddClip(new AnimationClip { length = length }, name);
	}

	/// <summary>
	/// It is registered under the "Audio/" prefix, so code that loads the clip by name finds it.
	/// Names that are never registered, like "Missing", stay unresolved.
	/// </summary>
	static AudioClip Sound(string name)
	{
		var clip = new AudioClip { name = name, length = 1 };
		EngineHost.RegisterResource("Audio/" + name, clip);
		return clip;
	}

	/// <summary>
	/// The MainCamera tag is what lets Camera.main find it, and Click and the drag test need
	/// Camera.main to turn world positions into screen points. At z = -10 the camera sits in front
	/// of every object at z = 0.
	/// </summary>
	static void MakeCamera()
	{
		GameObject cam = Obj("Camera", null, 0, 0);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>().orthographicSize = 320;
	}

	/// <summary>
	/// The tolerance is 0.01 world units; on failure the message shows the actual vector.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString());

	/// <summary>
	/// GameObject.Find returns only active objects, so false means the object is inactive or
	/// absent.
	/// </summary>
	static bool Active(string menu) => GameObject.Find(menu) != null;

	// ---- the menu scene ----
	static GameObject manager;

	/// <summary>
	/// Under a "menus" root there is one inactive child per enum value, named after it. Four menus
	/// get their own controls and the rest get BaseMenu.
	/// </summary>
	static void BuildMenu()
	{
		MakeCamera();
		manager = Obj("Manager", null);
		MenuControls menuControls = manager.AddComponent<MenuControls>();
		DatabaseManager db = manager.AddComponent<DatabaseManager>();
		menuControls.menuAudioControl = manager.AddComponent<MenuAudioControl>();
		Transform menus = Obj("menus", null).transform;
		menuControls.menus = menus;
		foreach (MenuControls.Menus m in Enum.GetValues(typeof(MenuControls.Menus)))
		{
			// None gets no object.
			if (m == MenuControls.Menus.None) continue;
			GameObject menu = Obj(m.ToString(), menus, 0, 0, false);
			Clip(menu, "animMenu", 0.1f);
			switch (m)
			{
			case MenuControls.Menus.StartScreen:
				menu.AddComponent<StartScreenMenuControls>().databaseManager = db;
				Button("TabToContinueBtn", menu.transform, 0, -200, menu, "TabToContinueBtnClicked");
				break;
			case MenuControls.Menus.MainMenu:
				menu.AddComponent<MainMenuControls>().backMenu = MenuControls.Menus.ExitMenu;
				// x = i * 100 - 150 puts the four buttons at -150, -50, 50 and 150, all at y =
				// 100.
				string[] btns = { "AboutUsBtn", "OptionsBtn", "ScoreBtn", "NewGameBtn" };
				for (int i = 0; i < btns.Length; i++)
					Button(btns[i], menu.transform, i * 100 - 150, 100, menu, btns[i] + "Clicked");
				break;
			case MenuControls.Menus.AboutUsMenu:
				menu.AddComponent<AboutUsMenuControls>().backMenu = MenuControls.Menus.MainMenu;
				// A null target sends the message to the button itself, and the AboutUsMenu added
				// here handles it.
				Button("LinkWebsiteBtn", menu.transform, 0, 50, null, "LinkWebsiteBtnClicked").AddComponent<AboutUsMenu>();
				break;
			case MenuControls.Menus.ExitMenu:
				menu.AddComponent<ExitMenuControls>();
				// No is placed at x = 100 and Yes at x = -100, so the two never overlap.
				Button("ExitNoBtn", menu.transform, 100, 0, menu, "ExitNoBtnClicked");
				Button("ExitYesBtn", menu.transform, -100, 0, menu, "ExitYesBtnClicked");
				break;
			default:
				menu.AddComponent<BaseMenu>();
				break;
			}
		}
		// The button hangs under the menus root rather than under any one menu, so switching menus
		// does not hide it.
		Button("BackBtn", menus, -400, 250, manager, "EscapeKeyClicked");

		GameObject bar = Obj("LoadingBar", null);
		bar.AddComponent<LoadingBar>().loadingBarFullPivot = Obj("Fill", bar.transform).transform;

		// Set up inactive, so that its Awake sees its fields.
		GameObject splash = Obj("Splash", null, 0, 0, false);
		splash.AddComponent<MeshRenderer>();
		Clip(splash, "animFadeOut", 0.1f);
		SplashVideoControls svc = splash.AddComponent<SplashVideoControls>();
		svc.splashImageBackground = Obj("SplashImage", splash.transform).transform;
		Clip(svc.splashImageBackground.gameObject, "animFadeIn", 0.1f);
		Clip(svc.splashImageBackground.gameObject, "animFadeOut", 0.1f);
		// The lookup needs the start screen's button to exist, which is why the splash is built
		// after the menu loop.
		svc.tabToContinueBtn = menus.Find("StartScreen/TabToContinueBtn").gameObject;
		splash.SetActive(true);

		// Five inactive Theme slides, each with "Go" story text, sit under the prefab. Registered
		// as "Prefab/GameTheme", its instance appears as "GameTheme(Clone)" in Intro.
		GameObject theme = EngineHost.CreatePrefab("GameTheme");
		theme.AddComponent<GameThemeControls>();
		Button("SkipBtn", theme.transform, 400, -280, theme, "GameThemeSkipBtnClicked").AddComponent<GUITextController>().text = "Skip";
		Obj("ThemeBackground", theme.transform);
		for (int i = 0; i < 5; i++)
		{
			GameObject t = Obj("Theme" + i, theme.transform, 0, 0, false);
			t.AddComponent<MeshRenderer>();
			GameObject story = Obj("StoryText", t.transform);
			story.AddComponent<MeshRenderer>();
			story.AddComponent<GUITextController>().text = "Go";
		}
		EngineHost.RegisterResource("Prefab/GameTheme", theme);
		// The game scene here is just an object named "GameScene", so that tests can tell when the
		// level has loaded.
		EngineHost.RegisterScene("Game", () => Obj("GameScene", null));
	}

	static GameObject Find(string path) => GameObject.Find(path);

	[Fact]
	public void MenuNavigation()
	{
		// The flag is set before building so that the splash is treated as already shown. The two
		// steps let the components start before the first click.
		AudioClip tap = Sound("TabToContinueBtnClick");
		GameControlModel.isSplashVideoShowed = true;
		BuildMenu();
		EngineHost.Step(2);
		Assert.True(Active("StartScreen"));

		// A new player signs up first, with the main menu behind the form.
		TestSupport.Click(Find("TabToContinueBtn"));
		Assert.True(Active("UserInfoMenu"));
		Assert.False(Active("StartScreen"));
		// The sign-up form's back target is checked to be the main menu.
		Assert.Equal(MenuControls.Menus.MainMenu, Find("menus").transform.Find("UserInfoMenu").GetComponent<BaseMenu>().backMenu);
		Assert.Contains(tap, manager.GetComponent<AudioSource>().played);

		// A signed-up player goes to the market.
		manager.GetComponent<DatabaseManager>().SaveUserInfo(new UserInfoModel { Name = "ace", Email = "ace@example.org" });
		// After the user info is saved, one step back on the start screen leads the same button to
		// the market.
		MenuControls.instance.SetMenuActivity(MenuControls.Menus.StartScreen);
		EngineHost.Step();
		TestSupport.Click(Find("TabToContinueBtn"));
		Assert.True(Active("MarketMenu"));

		foreach (string m in new[] { "OptionsMenu", "ScoreMenu", "GameDifficultyMenu", "AboutUsMenu" })
		{
			MenuControls.instance.SetMenuActivity(MenuControls.Menus.MainMenu);
			EngineHost.Step(20);
			// Button names come from menu names: OptionsMenu gives OptionsBtn, ScoreMenu gives
			// ScoreBtn and AboutUsMenu gives AboutUsBtn. GameDifficultyMenu is the one reached
			// through NewGameBtn. The 20 steps on each side leave frames for the menu animations.
			TestSupport.Click(Find(m == "GameDifficultyMenu" ? "NewGameBtn" : m.Replace("Menu", "Btn")));
			EngineHost.Step(20);
			Assert.True(Active(m), m);
			Assert.False(Active("MainMenu"));
		}
		TestSupport.Click(Find("LinkWebsiteBtn"));
		Assert.Contains("OpenURL http://www.gamesite.example", EngineHost.Log);

		// Back returns to the about page's backMenu, Escape to the main menu's (the exit menu).
		TestSupport.Click(Find("BackBtn"));
		EngineHost.Step(10);
		Assert.True(Active("MainMenu"));
		// Escape is held for ten frames and released before the check.
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Step(10);
		EngineHost.KeyUp(KeyCode.Escape);
		Assert.True(Active("ExitMenu"));
		TestSupport.Click(Find("ExitNoBtn"));
		EngineHost.Step(10);
		Assert.True(Active("MainMenu"));
		Assert.False(Active("ExitMenu"));
		// The No button must leave no Quit entry; only Yes adds one.
		Assert.DoesNotContain("Quit", EngineHost.Log);
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Step(10);
		TestSupport.Click(Find("ExitYesBtn"));
		Assert.Contains("Quit", EngineHost.Log);
	}

	[Fact]
	public void Intro()
	{
		// The constructor cleared isSplashVideoShowed, so loading Menu runs the splash. The
		// full-screen movie must be logged exactly once.
		EngineHost.RegisterScene("Menu", BuildMenu);
		Application.LoadLevel("Menu");
		EngineHost.Step(300);
		Assert.Single(EngineHost.Log, "PlayFullScreenMovie Video/Advertising.mp4");
		Assert.False(Active("Splash"));
		Assert.True(Find("TabToContinueBtn").collider.enabled);

		// The first game shows the theme slideshow, which ends by loading the level.
		Assert.True(GameControlModel.isFirstGame);
		// The 450 steps leave time for all five slides to run out before the level load is
		// checked.
		MenuControls.instance.StartGame();
		EngineHost.Step(5);
		Assert.True(Active("GameTheme(Clone)"));
		Assert.False(Active("GameScene"));
		EngineHost.Step(450);
		Assert.True(Active("GameScene"));

		// Back in the menu the splash does not run again; the skip starts the game at once.
		Application.LoadLevel("Menu");
		EngineHost.Step(5);
		Assert.False(Active("Splash"));
		Assert.Single(EngineHost.Log, "PlayFullScreenMovie Video/Advertising.mp4");
		MenuControls.instance.StartGame();
		EngineHost.Step(5);
		TestSupport.Click(Find("SkipBtn"));
		EngineHost.Step();
		Assert.True(Active("GameScene"));
	}

	// ---- the game scene ----
	static void BuildGame()
	{
		// Builds the level's GUI with a pause menu, the joystick and a drop-down layout editor,
		// all wired to the "GameMenu" object's controls.
		MakeCamera();
		Obj("Manager", null).AddComponent<DatabaseManager>();
		Obj("Audio", null).AddComponent<AudioControls>();
		Obj("GameManager", null).AddComponent<GameManager>();

		GameObject gui = Obj("GUI", null);
		GUIManager guiManager = gui.AddComponent<GUIManager>();
		guiManager.enabled = false;
		guiManager.guiParent = gui.transform;
		GameObject game = Obj("Game", gui.transform);
		GameObject levelName = Obj("LevelNameText", game.transform);
		levelName.AddComponent<MeshRenderer>();
		guiManager.levelNameText = levelName.AddComponent<GUITextController>();

		GameObject menuObj = Obj("GameMenu", null);
		GameMenuBtnControls gameMenu = menuObj.AddComponent<GameMenuBtnControls>();
		gameMenu.pauseBtn = Button("PauseBtn", gui.transform, 400, 280, menuObj, "PauseBtnClicked").transform;
		gameMenu.notEditableUI = Obj("NotEditableUI", game.transform).transform;
		// The 100 by 100 collider gives the drag in PauseAndLayout something to hit at (-300,
		// -150).
		GameObject joystick = Obj("Joystick", game.transform, -300, -150);
		joystick.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		joystick.AddComponent<DropDownControl>().enabled = false;
		gameMenu.dropDownControls = new[] { joystick.transform };
		GameObject input = Obj("Input", null, 0, 0, false);
		gameMenu.inputControl = input.AddComponent<InputControl>();
		// The joystick transform serves as both the in and the out control.
		gameMenu.inputControl.joystickControlIn = gameMenu.inputControl.joystickControlOut = joystick.transform;

		GameObject pause = Obj("PauseMenu", gui.transform, 0, 0, false);
		pause.AddComponent<PauseMenuControls>();
		Obj("MarketBtnBackground", pause.transform).AddComponent<MeshRenderer>();
		Button("MarketMenuBtn", pause.transform, 0, 200, menuObj, "MarketMenuBtnClicked");
		foreach (string slide in new[] { "MusicSlideBtn", "SoundSlideBtn" })
			Button(slide, pause.transform, slide[0] == 'M' ? -100 : 100, 100, null, "SlideBtnClicked").AddComponent<SlideBtnControls>();
		Button("SetInputLocationsBtn", pause.transform, 0, -100, menuObj, "SetInputLocationsBtnClicked");

		GameObject dropDown = Obj("DropDownMenu", gui.transform, 0, 0, false);
		DropDownMenuControls ddm = dropDown.AddComponent<DropDownMenuControls>();
		ddm.hintHand = Obj("HintHand", dropDown.transform).transform;
		ddm.handAnim = ddm.hintHand.gameObject.AddComponent<EVREBEXAnimationManager>();
		Clip(ddm.hintHand.gameObject, "animDropDownHand", 1);
		// The three layout buttons sit at x = -200, 0 and 200, all at y = -250.
		Button("DefaultBtn", dropDown.transform, -200, -250, menuObj, "DropDownButtonDefaultPosBtnClicked");
		Button("MirrorBtn", dropDown.transform, 0, -250, menuObj, "DropDownLocationMirrorBtnClicked");
		Button("ReadyBtn", dropDown.transform, 200, -250, menuObj, "DropDownLocationReadyBtnClicked");
	}

	[Fact]
	public void PauseAndLayout()
	{
		// Level 1 is expected to play the GameBackground1 clip.
		DatabaseManager.SaveShowedFirstGame();
		AudioClip pauseMusic = Sound("PauseMenuBackground"), levelMusic = Sound("GameBackground1");
		GameUserModel.currentLevelNum = 1;
		EngineHost.RegisterScene("Game", BuildGame);
		Application.LoadLevel("Game");
		EngineHost.Step(2);
		AudioSource music = Find("Audio").GetComponent<AudioSource>();
		Assert.Same(levelMusic, music.clip);

		TestSupport.Click(Find("PauseBtn"));
		// Pausing sets the time scale to 0 and swaps the music to the pause clip.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Active("PauseMenu"));
		Assert.Equal(GameManager.GAME_STATUS.Pause, GameManager.instance.GameStatus);
		Assert.Same(pauseMusic, music.clip);

		TestSupport.Click(Find("MusicSlideBtn"));
		TestSupport.Click(Find("SoundSlideBtn"));
		Assert.False(GameUserModel.IsMusicOn);
		Assert.False(GameUserModel.IsSoundOn);
		Assert.False(music.isPlaying);

		// Layout editing: the hint hand goes at the first press; Mirror and Default move the joystick.
		TestSupport.Click(Find("SetInputLocationsBtn"));
		Assert.True(Active("DropDownMenu"));
		Assert.False(Active("PauseMenu"));
		Assert.True(Active("HintHand"));
		Transform joystick = Find("Joystick").transform;
		TestSupport.Click(Find("MirrorBtn"));
		Assert.False(Active("HintHand"));
		// Mirror flips the joystick from x = -300 to 300 and Default puts it back; the checks
		// allow two decimal places.
		Assert.Equal(300, joystick.position.x, 2);
		TestSupport.Click(Find("DefaultBtn"));
		Assert.Equal(-300, joystick.position.x, 2);

		// The expected spot is the start (-300, -150) plus the drag (50, 20), which holds only if
		// one screen pixel maps to one world unit under this camera.
		EngineHost.MousePosition = Camera.main.WorldToScreenPoint(joystick.position);
		EngineHost.MouseDown(0);
		EngineHost.Step();
		EngineHost.MousePosition += new Vector3(50, 20, 0);
		EngineHost.Step();
		EngineHost.MouseUp(0);
		EngineHost.Step();
		Near(new Vector3(-250, -130, 0), joystick.position);

		TestSupport.Click(Find("ReadyBtn"));
		Assert.True(Active("PauseMenu"));
		Near(new Vector3(-250, -130, 0), joystick.position);
		// A second PauseBtn click resumes play: the time scale is back to 1 and the level music
		// returns.
		TestSupport.Click(Find("PauseBtn"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(Active("PauseMenu"));
		Assert.Same(levelMusic, music.clip);

		// A restart keeps the place and the slides' states.
		Application.LoadLevel("Game");
		EngineHost.Step(2);
		Near(new Vector3(-250, -130, 0), Find("Joystick").transform.position);
		Assert.False(GameUserModel.IsMusicOn);
		Assert.False(GameUserModel.IsSoundOn);
	}

	[Fact]
	public void ButtonAndSoundRules()
	{
		MakeCamera();
		GameObject link = Button("Link", null, 0, 0, null, "LinkWebsiteBtnClicked");
		link.AddComponent<AboutUsMenu>();
		ButtonControls button = link.GetComponent<ButtonControls>();
		int over = 0, normal = 0;
		button.OnMouseOverEvent += () => over++;
		button.OnMouseAnimNormal += () => normal++;
		EngineHost.Step();

		// While disabled, the button raises no hover event even for a full click.
		button.enabled = false;
		TestSupport.Click(link);
		Assert.Equal(0, over);

		// Up: a release off the button sends nothing, but the press still ends.
		button.enabled = true;
		// Click left the mouse over the button, so this press lands on it. The release at (10, 10)
		// is off the button.
		EngineHost.MouseDown(0);
		EngineHost.Step();
		EngineHost.MousePosition = new Vector3(10, 10, 0);
		EngineHost.MouseUp(0);
		EngineHost.Step();
		Assert.Equal((1, 1), (over, normal));
		Assert.Empty(EngineHost.Log);

		// A touch that begins and ends on it sends the message once.
		Vector2 center = Camera.main.WorldToScreenPoint(link.transform.position);
		// After one begin and end on touch id 3, SetTouches() with no arguments clears the touches
		// so they cannot carry into later frames.
		EngineHost.SetTouches(new Touch(3, center, TouchPhase.Began));
		EngineHost.Step();
		EngineHost.SetTouches(new Touch(3, center, TouchPhase.Ended));
		EngineHost.Step();
		EngineHost.SetTouches();
		Assert.Single(EngineHost.Log, "OpenURL http://www.gamesite.example");

		// Sound and music off play nothing; a clip that is not there plays nothing either.
		Sound("BuySuccess");
		Sound("MainMenu");
		// PlayMusic(1) is expected to play the registered "MainMenu" clip. The missing clip adds
		// nothing, so only BuySuccess and MainMenu are recorded, in call order.
		MenuAudioControl audio = Obj("Manager", null).AddComponent<MenuAudioControl>();
		AudioSource source = audio.GetComponent<AudioSource>();
		GameUserModel.IsSoundOn = GameUserModel.IsMusicOn = false;
		audio.PlayOneShootAudio("BuySuccess");
		audio.PlayMusic(1);
		Assert.Empty(source.played);
		GameUserModel.IsSoundOn = GameUserModel.IsMusicOn = true;
		audio.PlayOneShootAudio("Missing");
		audio.PlayOneShootAudio("BuySuccess");
		audio.PlayMusic(1);
		Assert.Equal(new[] { "BuySuccess", "MainMenu" }, source.played.Select(c => c.name));
	}
}
