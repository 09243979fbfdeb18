/*
 * Most tests build a small menu scene from bare GameObjects through Menu, Obj and Button, then
 * drive it as a player would. They click ButtonControls, press keys, move the mouse or tilt
 * through EngineHost, and step frames between actions. Button sends its message to the parent
 * object, so every button must be a child of the menu object that holds the handler. Assertions
 * read GameUserModel in memory alongside PlayerPrefs or the DatabaseManager getters, which tells a
 * change held in memory apart from one written to storage. Two tests add a fresh DatabaseManager
 * after Restart to show which values are loaded back.
 */
using System;
using UnityEngine;
using Xunit;
using Menus = MenuControls.Menus;

/// <summary>
/// Options, keyboard keys, tilt, difficulty and level, market and ship, clicked through
/// ButtonControls, and the saved-state rules they rest on.
/// </summary>
public class SavedStateTests : EngineTest
{
	/// <summary>
	/// Reassigned by every Menu call. manager gives MarketMenuControls its DatabaseManager, and
	/// messageBox is where confirmations and refusals show their text.
	/// </summary>
	static GameObject manager, messageBox;

	/// <summary>
	/// Position is set after parenting, so x and y are world coordinates. Every object gets a
	/// MeshRenderer, which the rank and ship-button checks read through renderer.material.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>
	/// The target is the parent's GameObject, so parent must not be null. The default arg of -1
	/// turns argument sending off. For example, Button("MouseBtn", t, -100, 0,
	/// "InputStyleBtnClicked", 1) makes a click send InputStyleBtnClicked with 1 to the options
	/// menu.
	/// </summary>
	static GameObject Button(string name, Transform parent, float x, float y, string message, int arg = -1)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<BoxCollider>();
		ButtonControls b = go.AddComponent<ButtonControls>();
		(b.target, b.message, b.isArgumentSent, b.argument) = (parent.gameObject, message, arg >= 0, arg);
		return go;
	}

	/// <summary>
	/// Reuses an existing Animation component or adds one, then registers a 0.1 s clip under the
	/// name the menu code plays.
	/// </summary>
	static void Clip(GameObject go, string name) => (go.animation ?? go.AddComponent<Animation>()).AddClip(new AnimationClip { length = 0.1f }, name);

	static string Text(Transform t) => t.GetComponent<GUITextController>().text;

	/// <summary>
	/// Camera, the "Manager" object (its DatabaseManager wakes at once) and the menus, inactive
	/// until MenuControls.Start opens the first one.
	/// </summary>
	static GameObject[] Menu(params Menus[] names)
	{
		// Tagged MainCamera so that Camera.main finds it for the world-to-screen conversions in
		// the tilt and market tests.
		GameObject cam = Obj("Camera", null);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>().orthographicSize = 320;
		manager = Obj("Manager", null);
		MenuControls mc = manager.AddComponent<MenuControls>();
		manager.AddComponent<DatabaseManager>();
		mc.menuAudioControl = manager.AddComponent<MenuAudioControl>();
		mc.menus = Obj("menus", null).transform;
		Obj("BackBtn", mc.menus);
		messageBox = Obj("MessageBox", null);
		Clip(messageBox, "animMessageBox");
		mc.messageBox = messageBox.AddComponent<GUITextController>().transform;
		// Set before the menus exist, so MenuControls opens the first name given.
		MenuControls.currentMenu = names[0];
		// The array keeps the order of names, so index 0 is always the start menu.
		return Array.ConvertAll(names, m =>
		{
			GameObject menu = Obj(m.ToString(), mc.menus);
			// Every menu starts inactive; the only one that shows is the one MenuControls opens.
			menu.SetActive(false);
			Clip(menu, "animMenu");
			return menu;
		});
	}

	[Fact]
	public void OptionsAreSavedAndComeBackAfterRestart()
	{
		GameObject menu = Menu(Menus.OptionsMenu)[0];
		Transform t = menu.transform;
		OptionsMenuControls o = menu.AddComponent<OptionsMenuControls>();
		Func<string, Transform> obj = name => Obj(name, t).transform;
		o.soundNoBtnGlow = obj("SoundNoGlow");
		o.soundYesBtnGlow = obj("SoundYesGlow");
		o.musicNoBtnGlow = obj("MusicNoGlow");
		o.musicYesBtnGlow = obj("MusicYesGlow");
		// Each argument is the value InputStyleBtnClicked receives; the mouse button's 1 is the
		// one expected back as Mouse after the restart.
		o.mouseBtn = Button("MouseBtn", t, -100, 0, "InputStyleBtnClicked", 1).transform;
		o.joystickBtn = Button("JoystickBtn", t, 0, 0, "InputStyleBtnClicked", 0).transform;
		o.gyroscopeBtn = Button("GyroscopeBtn", t, 100, 0, "InputStyleBtnClicked", 2).transform;
		o.inputOptions = obj("InputOptions");
		Obj("HorizontalText0", o.inputOptions);
		Obj("HorizontalText1", o.inputOptions);
		o.editKeyboardBtn = obj("EditKeyboardBtn");
		o.editGyroscopeBtn = obj("EditGyroscopeBtn");
		o.facebookLogoutBtnAnim = Obj("FacebookLogoutBtn", t).AddComponent<FormComponentAnimationMove>();
		GameObject soundNo = Button("SoundNoBtn", t, -100, 100, "SoundBtnClicked", 0);
		GameObject musicNo = Button("MusicNoBtn", t, -100, 200, "MusicBtnClicked", 0);
		// Lets Start open the menu; with input not yet on mouse, the keyboard edit button stays
		// hidden.
		EngineHost.Step(10);
		Assert.False(o.editKeyboardBtn.gameObject.activeSelf);

		TestSupport.Click(soundNo);
		TestSupport.Click(musicNo);
		// Choosing mouse input reveals the keyboard edit button, checked two lines down.
		TestSupport.Click(o.mouseBtn.gameObject);
		Assert.False(o.soundYesBtnGlow.gameObject.activeSelf || o.musicYesBtnGlow.gameObject.activeSelf);
		Assert.True(o.editKeyboardBtn.gameObject.activeSelf);

		// A new start: fresh values in memory, then the Manager's DatabaseManager loads the file.
		GameUserModel.IsSoundOn = GameUserModel.IsMusicOn = true;
		GameUserModel.playerInputType = InputControl.PlayerControlTypes.Joystick;
		Restart();
		Obj("Manager", null).AddComponent<DatabaseManager>();
		// Every expected value is the opposite of what was just put in memory, so only loading the
		// saved file can produce them.
		Assert.Equal((false, false, InputControl.PlayerControlTypes.Mouse), (GameUserModel.IsSoundOn, GameUserModel.IsMusicOn, GameUserModel.playerInputType));
	}

	[Fact]
	public void KeyboardKeyIsSavedAndAKeyInUseIsRefused()
	{
		GameObject menu = Menu(Menus.KeyboardOptionsMenu)[0];
		KeyboardOptionsControl k = menu.AddComponent<KeyboardOptionsControl>();
		// The slot index is the click argument; slot 1 turns out to be GuideRocketKey and slot 2
		// LaserKey.
		k.keyTransforms = new Transform[7];
		for (int i = 0; i < 7; i++)
			k.keyTransforms[i] = Button("Key" + i, menu.transform, -300 + i * 100, 0, "BonusKeycodeBtnClicked", i).AddComponent<GUITextController>().transform;
		EngineHost.Step(5);
		// An unassigned slot shows "None".
		Assert.Equal("None", Text(k.keyTransforms[1]));

		// The click puts the slot into waiting, and the next key down is what gets assigned.
		TestSupport.Click(k.keyTransforms[1].gameObject);
		EngineHost.KeyDown(KeyCode.G);
		EngineHost.Step();
		Assert.Equal("G", Text(k.keyTransforms[1]));
		Assert.Equal(KeyCode.G, DatabaseManager.GetKeyboardKey(KeyboardOptionsControl.ChangeableKeys.GuideRocketKey));

		// G is released first, so the second press is a new key down.
		EngineHost.KeyUp(KeyCode.G);
		TestSupport.Click(k.keyTransforms[2].gameObject);
		EngineHost.KeyDown(KeyCode.G);
		EngineHost.Step();
		// G already belongs to slot 1, so it is refused and the laser key stays None.
		Assert.Equal("This key is used", Text(messageBox.transform));
		Assert.Equal(KeyCode.None, DatabaseManager.GetKeyboardKey(KeyboardOptionsControl.ChangeableKeys.LaserKey));
	}

	[Fact]
	public void TiltSliderCalibrateOkAndDefault()
	{
		// The second menu is where OK returns to.
		GameObject menu = Menu(Menus.GyroscopeOptionsMenu, Menus.OptionsMenu)[0];
		GyroscopeMenuControls g = menu.AddComponent<GyroscopeMenuControls>();
		g.slider = Obj("SlideBarContoller", menu.transform, 30, -100).transform;
		g.slider.gameObject.AddComponent<BoxCollider>();
		g.viewCamera = Camera.main;
		// The slider's x range -100..100 maps onto sensitivity 0..16. For example, x 0 is the
		// middle, sensitivity 8, and that is where the default puts the handle.
		g.gryscopeMaxMinValue = new MaxMinValue { Min = 0, Max = 16 };
		g.maxMinXvalueOfSlider = new MaxMinValue { Min = -100, Max = 100 };
		GameObject ok = Button("OkBtn", menu.transform, 0, 200, "GryscopeOkBtnClicked");
		GameObject calibrate = Button("CalibrateBtn", menu.transform, -200, 200, "CalibrateBtnClicked");
		GameObject byDefault = Button("DefaultBtn", menu.transform, 200, 200, "DefaultBtnClicked");
		EngineHost.Step(5);
		Assert.Equal(0, g.slider.position.x, 3);

		// Drag the handle to x 50: three quarters of the range, sensitivity 12.
		EngineHost.MousePosition = Camera.main.WorldToScreenPoint(g.slider.position);
		EngineHost.MouseDown(0);
		EngineHost.Step();
		EngineHost.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(50, -100, 0));
		EngineHost.Step();
		EngineHost.MouseUp(0);
		// The device reports y -0.4 when Calibrate is pressed; the calibration saved after OK is
		// its negation, 0.4.
		EngineHost.Acceleration = new Vector3(0, -0.4f, 0);
		TestSupport.Click(calibrate);
		Assert.Equal("Calibrate Success !", Text(messageBox.transform));
		// Calibrate only reports success; the dragged sensitivity is not stored until OK.
		Assert.Equal(GyroscopeMenuControls.gryscopeSensivityDefault, DatabaseManager.GetGyroscopeSensivity());
		TestSupport.Click(ok);
		EngineHost.Step(10);
		Assert.Equal(12, DatabaseManager.GetGyroscopeSensivity(), 3);
		Assert.Equal(0.4f, DatabaseManager.GetGyroscopeCalibration(), 3);
		Assert.Equal(Menus.OptionsMenu, MenuControls.currentMenu);

		// Reopening the menu places the handle from the saved 12, back at x 50.
		MenuControls.instance.SetMenuActivity(Menus.GyroscopeOptionsMenu);
		EngineHost.Step(10);
		Assert.Equal(50, g.slider.position.x, 3);
		TestSupport.Click(byDefault);
		Assert.Equal(0, g.slider.position.x, 3);
		// Default only moves the handle; OK is what stores both default values.
		TestSupport.Click(ok);
		Assert.Equal((GyroscopeMenuControls.gryscopeSensivityDefault, GyroscopeMenuControls.gryscopeCalibrationDefault),
			(DatabaseManager.GetGyroscopeSensivity(), DatabaseManager.GetGyroscopeCalibration()));
	}

	[Fact]
	public void DifficultyIsSavedAndTheLevelPageShowsOpenLevelsAndRanks()
	{
		// Marks the first game as shown, so the player counts as returning.
		DatabaseManager.SaveShowedFirstGame();
		// Levels 1 to 3 are open and level 2 has rank 3. Rank 3 appears as rankTextures[2] on
		// levelBtns[1].
		DatabaseManager.SetMaxOpenLevelNum(3);
		DatabaseManager.SetRankStatus(2, 3);
		GameObject[] menus = Menu(Menus.GameDifficultyMenu, Menus.LevelMenu, Menus.MarketMenu);
		GameObject menu = menus[0], level = menus[1];
		GameDifficultyMenuControls d = menu.AddComponent<GameDifficultyMenuControls>();
		d.difficultyBtns = new Transform[3];
		for (int i = 0; i < 3; i++)
			d.difficultyBtns[i] = Button("Difficulty" + i, menu.transform, -100 + i * 100, 0, "GameDifficultyBtnClicked", i).transform;

		LevelMenuControls l = level.AddComponent<LevelMenuControls>();
		l.levelBtns = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			l.levelBtns[i] = Button("Level" + (i + 1), level.transform, -200 + i * 100, 0, "LevelBtnsClicked", i + 1).transform;
			Clip(l.levelBtns[i].gameObject, "animLevelButton");
			Obj("Rank", l.levelBtns[i]);
			Obj("LockedIcon", l.levelBtns[i]);
		}
		l.levelLeftBtn = Obj("LevelLeftBtn", level.transform).transform;
		l.levelRightBtn = Obj("LevelRightBtn", level.transform).transform;
		l.pivotPageLevelBtn = Obj("Pivot", level.transform).transform;
		l.rankTextures = new[] { new Texture2D(), new Texture2D(), new Texture2D() };
		EngineHost.Step(20);

		// Argument 2 is Hard, stored as the integer 2; the 80 frames let the difficulty menu hand
		// over to the level menu.
		TestSupport.Click(d.difficultyBtns[2].gameObject);
		EngineHost.Step(80);
		Assert.Equal((GameManager.GameDifficulty.Hard, 2), (GameUserModel.gameDifficulty, PlayerPrefs.GetInt("GameDifficulty")));
		Assert.True(level.activeSelf);
		Assert.False(l.levelBtns[2].Find("LockedIcon").gameObject.activeSelf);
		Assert.True(l.levelBtns[3].Find("LockedIcon").gameObject.activeSelf);
		// Level 1 has no saved rank, so its Rank child is hidden.
		Assert.False(l.levelBtns[0].Find("Rank").gameObject.activeSelf);
		Assert.Same(l.rankTextures[2], l.levelBtns[1].Find("Rank").renderer.material.mainTexture);

		// The pop-in animation ends at full size.
		foreach (Transform b in l.levelBtns) b.localScale = Vector3.one;
		// Reset to 1 so that a refused click shows up as an unchanged level number.
		GameUserModel.currentLevelNum = 1;
		// levelBtns[3] is level 4, beyond the open maximum of 3, so the click neither changes the
		// level nor leaves the level menu.
		TestSupport.Click(l.levelBtns[3].gameObject);
		EngineHost.Step(5);
		Assert.Equal((1, Menus.LevelMenu), (GameUserModel.currentLevelNum, MenuControls.currentMenu));
		TestSupport.Click(l.levelBtns[1].gameObject);
		EngineHost.Step(5);
		Assert.Equal((2, Menus.MarketMenu), (GameUserModel.currentLevelNum, MenuControls.currentMenu));
	}

	/// <summary>
	/// Builds a market tile with PriceText and CountText labels. The click argument of a buy button
	/// is the tile's index in marketControls: laser 0, speed 1.
	/// </summary>
	static MarketControls Tile(Transform parent, string name, BonusManager.BONUS bonus, int price, MarketMenuControls m)
	{
		GameObject go = Obj(name, parent);
		foreach (string child in new[] { "PriceText", "CountText" })
			Obj(child, go.transform).AddComponent<GUITextController>();
		MarketControls c = go.AddComponent<MarketControls>();
		(c.bonus, c.price, c.marketMenuControls) = (bonus, price, m);
		return c;
	}

	[Fact]
	public void MarketBuysWithPointsAndSavesShipAndCountsOnStart()
	{
		// Points, speed step and laser count are saved first, so PlayerPrefs starts at 100, 2 and
		// 0.
		DatabaseManager.SaveShowedFirstGame();
		(GameUserModel.specialPoints, GameUserModel.speedStep, GameUserModel.laserCount) = (100, 2, 0);
		DatabaseManager.SaveSpecialPoints();
		DatabaseManager.SaveBonusCounts();
		// Loading "Game" creates a GameScene object, which the check after the start click looks
		// for.
		EngineHost.RegisterScene("Game", () => Obj("GameScene", null));
		GameObject[] menus = Menu(Menus.MarketMenu, Menus.SpaceShipSelectMenu, Menus.LoadingScreen);
		GameObject market = menus[0], select = menus[1];
		GameObject bar = Obj("LoadingBar", null);
		bar.AddComponent<LoadingBar>().loadingBarFullPivot = bar.transform;
		Transform t = market.transform;
		MarketMenuControls m = market.AddComponent<MarketMenuControls>();
		m.viewCamera = Camera.main;
		m.totalDarkMatterText = Obj("TotalText", t).AddComponent<GUITextController>().transform;
		m.redShipBtn = Obj("RedShipBtn", t).transform;
		m.blueShipBtn = Obj("BlueShipBtn", t).transform;
		(m.greyShader, m.unlityRgb) = (new Shader(), new Shader());
		m.databaseManager = manager.GetComponent<DatabaseManager>();
		// Worked through: 100 points; the first laser buy leaves 40. The second is refused because
		// 40 is less than 60. The first speed buy leaves 20 at step 3, and the second is refused
		// at the cap.
		m.marketControls = new[] { Tile(t, "LaserTile", BonusManager.BONUS.Laser, 60, m), Tile(t, "SpeedTile", BonusManager.BONUS.Speed, 20, m) };
		GameObject buyLaser = Button("BuyLaserBtn", t, -100, 0, "BuyBonusBtnClicked", 0);
		GameObject buySpeed = Button("BuySpeedBtn", t, 100, 0, "BuyBonusBtnClicked", 1);
		GameObject change = Button("ChangeShipBtn", t, 0, 200, "ChangeSpaceShipBtnClicked");
		GameObject start = Button("StartGameBtn", t, 0, -200, "StartGameBtnClicked");

		SpaceShipSelectMenuControls s = select.AddComponent<SpaceShipSelectMenuControls>();
		s.redSpaceShipBtn = Button("RedSpaceShip", select.transform, -200, 0, "SelectPlayerShipBtnClicked", 0).transform;
		s.blueSpaceShipBtn = Button("BlueSpaceShip", select.transform, 200, 0, "SelectPlayerShipBtnClicked", 1).transform;
		s.redSpaceShipBtn.gameObject.AddComponent<SpaceshipBtnAnimControl>();
		s.blueSpaceShipBtn.gameObject.AddComponent<SpaceshipBtnAnimControl>();
		(s.greyShader, s.unlitColorShader) = (m.greyShader, m.unlityRgb);
		s.forwardScale = new Vector3(2, 2, 2);
		GameObject selectOk = Button("SelectOkBtn", select.transform, 0, -200, "SpaceShipSelectOkBtnClicked");
		EngineHost.Step(5);
		Assert.Equal("100", Text(m.totalDarkMatterText));

		// Laser 60: bought once, then too few points; speed 20: from step 2 up to the cap of 3.
		TestSupport.Click(buyLaser);
		TestSupport.Click(buyLaser);
		TestSupport.Click(buySpeed);
		TestSupport.Click(buySpeed);
		Assert.Equal((1, 3, 20), (GameUserModel.laserCount, GameUserModel.speedStep, GameUserModel.specialPoints));
		Assert.Equal("20", Text(m.totalDarkMatterText));
		// Purchases change only memory; storage still holds 100 until the game starts.
		Assert.Equal(100, PlayerPrefs.GetInt("SpecialPoints"));

		TestSupport.Click(change);
		EngineHost.Step(2);
		TestSupport.Click(s.blueSpaceShipBtn.gameObject);
		EngineHost.Step(10);
		// The chosen ship button grows toward forwardScale while the other shrinks toward
		// backScale, which the component supplies itself.
		Assert.True(Vector3.Distance(s.forwardScale, s.blueSpaceShipBtn.localScale) <= 0.1f);
		Assert.True(Vector3.Distance(s.backScale, s.redSpaceShipBtn.localScale) <= 0.1f);
		TestSupport.Click(selectOk);
		EngineHost.Step(2);
		Assert.Equal((int)MainPlayerControls.MAINPLAYER_TYPE.Blue, DatabaseManager.GetMainPlayerType());
		Assert.True(market.activeSelf);
		// The chosen ship's market button gets the unlit shader.
		Assert.Same(m.unlityRgb, m.blueShipBtn.renderer.material.shader);

		TestSupport.Click(start);
		EngineHost.Step(5);
		Assert.NotNull(GameObject.Find("GameScene"));
		// Starting the game is what writes the bought points, laser count and speed step to
		// storage.
		Assert.Equal((20, 1, 3), (PlayerPrefs.GetInt("SpecialPoints"), PlayerPrefs.GetInt("LaserCount"), PlayerPrefs.GetInt("SpeedStep")));
	}

	[Fact]
	public void FirstRunDefaultsAndWhatSettersKeepInStep()
	{
		// With nothing saved, waking the DatabaseManager fills GameUserModel with first-run
		// defaults.
		DatabaseManager db = Obj("Manager", null).AddComponent<DatabaseManager>();
		Assert.True(GameUserModel.IsSoundOn && GameUserModel.IsMusicOn && GameControlModel.isFirstGame);
		Assert.Equal((1, MainPlayerControls.MAINPLAYER_TYPE.Red, InputControl.PlayerControlTypes.Joystick, GameManager.GameDifficulty.Easy),
			(GameUserModel.maxOpenLevelNum, GameUserModel.mainPlayerType, GameUserModel.playerInputType, GameUserModel.gameDifficulty));
		Assert.True(GameUserModel.userKey == null && GameUserModel.facebookModel == null);
		Assert.True(GameControlModel.isKeyboardAndMouseSupport && !GameControlModel.isTouchSupport);

		// Setters change GameUserModel and the flags at once.
		DatabaseManager.SaveShowedFirstGame();
		DatabaseManager.SetMaxOpenLevelNum(4);
		// Id 7 is the value expected back after the restart.
		db.SaveUserSecretKeys(new UserKeyModel { Id = 7, GameKey = "k" });
		DatabaseManager.SaveFacebookTokens(new FacebookModel { AccessToken = "t", UserID = "u" });
		Assert.False(GameControlModel.isFirstGame);
		Assert.Equal((4, "u"), (GameUserModel.maxOpenLevelNum, GameUserModel.facebookModel.UserID));
		// A Facebook id saved on the device is not yet marked as sent to the server.
		Assert.False(DatabaseManager.IsFacebookIdSavedOnServer());

		// A new score waits for the server, so the score menu sends it.
		DatabaseManager.SetScoreUpdated();
		// Saving a new score clears the updated flag set just before.
		DatabaseManager.SaveScore(500);
		Assert.False(DatabaseManager.IsScoreUpdated());

		// Restart on a phone: the saved values come back, touch only.
		GameUserModel.userKey = null;
		Restart();
		// Set before the DatabaseManager wakes, because that is when it decides touch versus
		// keyboard-and-mouse support.
		EngineHost.Platform = RuntimePlatform.Android;
		Obj("Manager", null).AddComponent<DatabaseManager>();
		Assert.False(GameControlModel.isFirstGame);
		Assert.Equal((4, 7, "t", 500), (GameUserModel.maxOpenLevelNum, GameUserModel.userKey.Id, GameUserModel.facebookModel.AccessToken, DatabaseManager.GetScore()));
		Assert.True(!GameControlModel.isKeyboardAndMouseSupport && GameControlModel.isTouchSupport);
	}
}
