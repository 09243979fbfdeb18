/*
 * Build wires a full play scene in code, creating every object through small helpers: Obj for
 * positioned placeholders, Body for colliding bodies, Text and Button for GUI pieces, Fill for
 * slot arrays, and Segment and Wave for movement and spawn data. Root objects made by Obj start
 * inactive, and prefabs come from EngineHost.CreatePrefab, so all cross-references are assigned
 * before any component on a root wakes. These include managers to prefabs, menus to buttons, and
 * input to cameras. The closing loop then activates the roots in a fixed order, which is when
 * their Awake runs, and the tutorial root is left out of it. Some prefabs and the move data are
 * also registered as resources under the paths the game loads them by.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds the game scene as the engine would load it: the managers, the HUD, the ship, the result
/// screen, the tutorial and the prefabs of a short level, from the game's own components with blank
/// placeholder art. Everything is reached through the game's own references afterwards:
/// GameManager.instance (gameResultMenu, tutorialControls, explosions), LevelManager.instance (levels,
/// moveManager), EnemyGenerator.instance (enemies, bosses), BulletManager.instance (playerBullets,
/// enemyBullets), BonusManager.instance (bonuses), MainPlayerControls.instance, GUIManager.instance
/// (scoreText, guiParent, bonusesBtns), GameObject.Find("InputControl") (gameMenuControls, guiCamera).
/// Start and the first waves run on the first EngineHost.Step, so tests may change these before it.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Loads the saved state (the Manager object's DatabaseManager, from the PlayerPrefs file already
	/// chosen), then plays level (1..11; every level holds the example's waves) as the menu starts it.
	/// </summary>
	public static void Build(int level = 1, bool firstGame = false)
	{
		// This object is made directly, not through Obj, so it is active and DatabaseManager's
		// Awake runs here, copying the saved state into the models. The two assignments below must
		// come after it, or Awake would overwrite them with the stored values.
		new GameObject("Manager").AddComponent<DatabaseManager>();
		GameUserModel.currentLevelNum = level;
		GameControlModel.isFirstGame = firstGame;

		// Cameras: the play area (about 480 x 320 around the origin) and the GUI, beside it at x 2400.
		Transform mainCamera = Obj("MainCamera", null);
		mainCamera.tag = "MainCamera";
		// An orthographic size of 160 is half the view height, so the play camera sees y from -160
		// to 160.
		Add<Camera>(mainCamera).orthographicSize = 160;
		Anim(mainCamera, "animExplodeAllCamera");
		// Every GUI object below sits near (2400, 300), inside this camera's view and far outside
		// the play camera's 160-unit half-height around the origin. At z -10 this camera stays
		// ahead of the GUI parts, which lie between z -1 and 1.
		Transform guiCameraObj = Obj("GUICamera", null, 2400, 300, -10);
		Camera guiCamera = Add<Camera>(guiCameraObj);
		guiCamera.orthographicSize = 160;

		Transform audio = Obj("AudioControls", null);
		Add<AudioControls>(audio);

		// Prefabs
		GameObject explosion = EngineHost.CreatePrefab("Explosion");
		// The explosion prefab is only a blank renderer with a sprite animator of 4 vertical
		// frames. GameManager.explosions and BonusManager.laserStartEffect both use it.
		Add<MeshRenderer>(explosion.transform).sharedMaterial = Blank;
		Add<SpriteAnimaterController>(explosion.transform).verticalFrameCount = 4;

		// Enemies are tagged Enemy on layer 10 with a 20 by 20 box. Enemy shots use layer 11, and
		// player shots and the ship use layer 0.
		GameObject enemy = Body(EngineHost.CreatePrefab("SpaceShip"), "Enemy", 10, 20, 20);
		MoveWayPointSystemControl enemyMove = Add<MoveWayPointSystemControl>(enemy.transform);
		enemyMove.health = 20;
		enemyMove.score = 100;
		enemyMove.collisionDamage = 100;
		// A single leftward Normal segment at speed 80.
		enemyMove.moveControls = new[] { Segment(MoveWayPointSystemControl.MOVE_STYLE.Normal) };
		// The prefab carries an empty attack list. The shooting of spawned enemies is set through
		// the attack style each Wave marks as settable.
		Add<AttackSystemControl>(enemy.transform).attackStyle = new AttackSystemControl.AttackSystem { attackable = new Attackable[0] };

		GameObject boss = Body(EngineHost.CreatePrefab("Boss"), "Boss", 10, 40, 60);
		Obj("WeaponLevel0", boss.transform);
		Obj("Boss", boss.transform, 0, 0, 0, false);
		BossControl bossControl = Add<BossControl>(boss.transform);
		bossControl.health = 200;
		bossControl.score = 1000;
		bossControl.speed = 60;
		bossControl.weaponLevelPositions = new[] { new Vector2(150, 0) };
		// The chained assignment makes the boss's own transform both mainCollider and
		// damageVisionMainGO, since the boss body itself carries the collider and renderer. It has
		// a single weapon-level position at (150, 0).
		bossControl.mainCollider = bossControl.damageVisionMainGO = boss.transform;

		// Player shots are Untagged on layer 0. Bullet.OnCollisionEnter only acts for layer 11, so
		// their hits go through PlayerBulletCollisionControls.
		GameObject playerBullet = Body(EngineHost.CreatePrefab("PlayerBullet"), "Untagged", 0, 10, 4);
		PlayerBulletSimpleMoveControl playerShot = Add<PlayerBulletSimpleMoveControl>(playerBullet.transform);
		// At 400 units a second a shot moves 8 units per 0.02 s frame, so from the ship at x -150
		// it reaches the wave start at x 260 in about 1.03 s.
		playerShot.speed = 400;
		playerShot.direction = new Vector3(1, 0, 0);
		playerShot.damage = 10;
		Add<PlayerBulletCollisionControls>(playerBullet.transform);

		// Layer 11 is the layer Bullet.OnCollisionEnter checks. Such a shot damages what it
		// touches only if that object is tagged Ally, as the ship is, here by 40.
		GameObject enemyBullet = Body(EngineHost.CreatePrefab("EnemyBullet"), "Untagged", 11, 6, 6);
		BulletNormalControl enemyShot = Add<BulletNormalControl>(enemyBullet.transform);
		enemyShot.speed = 150;
		enemyShot.direction = new Vector3(-1, 0, 0);
		enemyShot.damage = 40;

		// One pickup per bonus type, in the slots BonusManager.GenerateBonus reads.
		int[] bonusSlots = { 0, 2, 3, 4, 1, 7, 6, 5, 9, 8, 10, 11, 12, 13 };
		// Bonus type i is stored at index bonusSlots[i], so type 1 lands in slot 2 and type 4 in
		// slot 1. The table lists each index from 0 to 13 once, so every slot gets exactly one
		// prefab.
		GameObject[] bonuses = new GameObject[bonusSlots.Length];
		for (int i = 0; i < bonusSlots.Length; i++)
		{
			GameObject bonus = EngineHost.CreatePrefab("Bonus" + (BonusManager.BONUS)i);
			Add<MeshRenderer>(bonus.transform).sharedMaterial = Blank;
			Add<BoxCollider>(bonus.transform).size = new Vector3(16, 16, 10);
			// As a trigger, the pickup reports its overlap with the ship without pushing it or
			// being pushed.
			bonus.collider.isTrigger = true;
			BonusControl bonusControl = Add<BonusControl>(bonus.transform);
			bonusControl.bonus = (BonusManager.BONUS)i;
			bonusControl.speed = 40;
			bonusControl.direction = new Vector3(-1, 0, 0);
			bonuses[bonusSlots[i]] = bonus;
		}

		// Managers
		Transform levelManagerObj = Obj("LevelManager", null);
		LevelManager levelManager = Add<LevelManager>(levelManagerObj);
		levelManager.moveManager = ScriptableObject.CreateInstance<MoveManager>();
		// Twenty styles are built in memory: index 2 is a sine wave named SinLeft and every other
		// index a plain Left. The waves below pass moveStyle 1, 2 and 0, all within these entries.
		for (int i = 0; i < 20; i++)
			levelManager.moveManager.moveControlStyleses.Add(new MoveManager.MoveControlStyles(i == 2 ? "SinLeft" : "Left", 0,
				new[] { Segment(i == 2 ? MoveWayPointSystemControl.MOVE_STYLE.SinWave : MoveWayPointSystemControl.MOVE_STYLE.Normal) }, new float[0]));
		// Registering the instance under MoveManager.moveManagerAssetPath means a resource load by
		// that path gets this in-memory object.
		EngineHost.RegisterResource(MoveManager.moveManagerAssetPath, levelManager.moveManager);
		levelManager.endlessLevels = new int[0];
		// Eleven levels make currentLevelNum 1 to 11 valid. Each level has three waves: three
		// SpaceShip1 at createTime 1, three SpaceShip2 at createTime 2, then one Boss1 at
		// createTime 3 with groupID -1.
		levelManager.levels = new LevelManager.Level[11];
		for (int i = 0; i < levelManager.levels.Length; i++)
		{
			levelManager.levels[i] = new LevelManager.Level { levelName = "Level " + (i + 1), waves = new[] {
				Wave(EnemyGenerator.EnemyType.SpaceShip1, 3, 1, 1, 1, BonusManager.BONUS.WeaponUpgrade),
				Wave(EnemyGenerator.EnemyType.SpaceShip2, 3, 2, 2, 2, BonusManager.BONUS.SpecialPoint),
				Wave(EnemyGenerator.EnemyType.Boss1, 1, 3, 0, -1, BonusManager.BONUS.Health) } };
		}

		EnemyGenerator enemyGenerator = Add<EnemyGenerator>(Obj("EnemyGenerator", null));
		// Fill puts the same prefab reference in every slot, 17 for enemies and 10 for bosses, so
		// whichever index the generator reads yields this one prefab.
		enemyGenerator.enemies = Fill(17, enemy);
		enemyGenerator.bosses = Fill(10, boss);
		// Three health factors, the same count as the ship's three gameDifficultyHealths.
		enemyGenerator.gameDifficultyHealthFactor = new[] { 1f, 1.5f, 2f };

		BulletManager bulletManager = Add<BulletManager>(Obj("BulletManager", null));
		// There are 14 player-bullet slots and 15 enemy-bullet slots, and every slot of a kind
		// holds that kind's single prefab.
		bulletManager.playerBullets = Fill(14, playerBullet);
		bulletManager.enemyBullets = Fill(15, enemyBullet);
		bulletManager.mainPlayerSateliteTextures = new Texture2D[2];

		// GUI: the HUD ("Game"), pause and layout menus, the result screen.
		Transform gui = Obj("GUI", null, 2400, 300, 0);
		// GUIManager and GameMenuBtnControls share the GUI object, which is also the target of
		// most buttons. SendMessage calls the named method on every component of that object, so
		// whichever of them defines it receives the click.
		GUIManager guiManager = Add<GUIManager>(gui);
		GameMenuBtnControls menu = Add<GameMenuBtnControls>(gui);
		guiManager.guiParent = gui;
		// The HUD has no renderer of its own. Its z of 1 is what Text and Button copy to the
		// labels and buttons placed under it.
		Transform hud = Obj("Game", gui, 2400, 300, 1, false);
		Transform notEditable = Obj("NotEditableUI", hud, 2400, 300, 1, false);
		guiManager.scoreText = Text("ScoreText", notEditable, 2400, 450);
		guiManager.specialPointText = Text("SpecialPointText", notEditable, 2250, 450);
		guiManager.levelNameText = Text("LevelNameText", notEditable, 2400, 300);
		Anim(guiManager.levelNameText.transform, "animLevelNameText");
		guiManager.pivotHealthBarFilled = Obj("HealthBar", notEditable, 2200, 430, 1, false);
		Obj("HealthBarFilled", guiManager.pivotHealthBarFilled, 2200, 430);
		guiManager.pivotBonusCollectorBarFilled = Obj("BonusCollectorBar", notEditable, 2200, 415);
		guiManager.bonusSpeedBar = Obj("BonusSpeedBar", notEditable, 2550, 450, 1, false);
		guiManager.bonusWeaponUpgradeBar = Obj("BonusWeaponUpgradeBar", notEditable, 2550, 430, 1, false);
		// Each bonus bar gets four LEDs spaced 10 units apart in x, all switched off at start.
		for (int i = 0; i < 4; i++)
		{
			Obj("BonusSpeedLedOn" + i, guiManager.bonusSpeedBar, 2550 + 10 * i, 450).gameObject.SetActive(false);
			Obj("BonusWeaponUpgradeLedOn" + i, guiManager.bonusWeaponUpgradeBar, 2550 + 10 * i, 430).gameObject.SetActive(false);
		}
		Transform joystick = Obj("Joystick", hud, 2220, 190, 1, false);
		Add<BoxCollider>(joystick).size = new Vector3(80, 80, 1);
		Transform joystickOut = Obj("JoystickOut", joystick, 2220, 190);
		// The inner knob at z 0.5 is half a unit nearer the GUI camera at z -10 than the outer
		// ring at z 1.
		Transform joystickIn = Obj("JoystickIn", joystick, 2220, 190, 0.5f);
		Add<BoxCollider>(Obj("BonusPullerCollider", hud, 2400, 200, 1, false)).size = new Vector3(120, 80, 1);
		guiManager.bonusesBtns = Obj("BonusesBtns", hud, 2400, 300, 1, false);
		// Names and arguments pair up by index, so the two arrays must keep the same length and
		// order. Button i sends bonusButtonTypes[i] to BonusesBtnClicked; for example,
		// RocketButton sends 4.
		string[] bonusButtons = { "SateliteButton", "RocketButton", "ExplodeAllButton", "LaserButton", "GuideRocketButton", "MultiLaserButton" };
		int[] bonusButtonTypes = { 1, 4, 6, 7, 8, 10 };
		// One extra slot: index 0 holds the joystick and indices 1 to 6 the bonus buttons.
		Transform[] dropDownControls = new Transform[bonusButtons.Length + 1];
		dropDownControls[0] = joystick;
		for (int i = 0; i < bonusButtons.Length; i++)
		{
			// Buttons step down 40 units from y 420, so the sixth sits at 220. Each count label
			// sits 15 units right of its button and 10 below it.
			Transform button = Button(bonusButtons[i], guiManager.bonusesBtns, 2600, 420 - 40 * i, gui, "BonusesBtnClicked", bonusButtonTypes[i]);
			Text("CountText", button, 2615, 410 - 40 * i);
			dropDownControls[i + 1] = button;
		}
		foreach (Transform control in dropDownControls)
		{
			// Every drop-down control starts disabled and is given the GUI camera, because these
			// objects lie outside the play camera's view.
			DropDownControl dropDown = Add<DropDownControl>(control);
			dropDown.viewCamera = guiCamera;
			dropDown.enabled = false;
		}
		menu.pauseBtn = Button("PauseButton", gui, 2500, 450, gui, "PauseBtnClicked");
		Obj("PauseMenu", gui, 2400, 300, 0, false).gameObject.SetActive(false);
		Obj("DropDownMenu", gui, 2400, 300, 0, false).gameObject.SetActive(false);
		menu.notEditableUI = notEditable;
		menu.dropDownControls = dropDownControls;

		// Program reads this object's activeSelf to tell whether the result screen was shown, so
		// the object is switched off further down once it is filled.
		Transform result = Obj("GameResult", gui, 2400, 300, -1, false);
		GameResultMenuControls resultMenu = Add<GameResultMenuControls>(result);
		Text("MissionStatusText", result, 2400, 300);
		Text("CurrentLevelScoreText", result, 2400, 200);
		Text("TotalScoreText", result, 2400, 180);
		Transform rank = Obj("RankIcon", result, 2550, 300, -1);
		Anim(rank, "animGameResultRank");
		Add<EVREBEXAnimationManager>(rank);
		Text("UnlockNewLevelText", result, 2550, 250).gameObject.SetActive(false);
		Button("NextLevelBtn", result, 2550, 180, gui, "NextLevelBtnClicked");
		Button("RetryBtn", result, 2400, 180, gui, "RetryBtnClicked");
		Button("MainMenuBtn", result, 2250, 180, gui, "MainMenuBtnClicked");
		resultMenu.endlessScoreBtn = Button("EndlessScoreBtn", result, 2550, 220, gui, "EndlessScoreBtnClicked").gameObject;
		resultMenu.scoreItem = EngineHost.CreatePrefab("ScoreItem");
		Obj("EnemyTypeIcon", resultMenu.scoreItem.transform);
		Text("DestroyedCountText", resultMenu.scoreItem.transform, 0, 0);
		// One icon per EnemyType value, and every entry is the rank icon's renderer material.
		resultMenu.enemyTypeIcons = new Material[Enum.GetValues(typeof(EnemyGenerator.EnemyType)).Length];
		for (int i = 0; i < resultMenu.enemyTypeIcons.Length; i++)
			resultMenu.enemyTypeIcons[i] = rank.renderer.material;
		resultMenu.rankIcons = new Texture2D[3];
		result.gameObject.SetActive(false);
		menu.gameResultMenuControls = resultMenu;
		GameObject loadingScreen = EngineHost.CreatePrefab("LoadingScreen");
		Text("LodingText", loadingScreen.transform, 0, 0).text = "Loading...";
		EngineHost.RegisterResource("Prefab/LoadingScreen", loadingScreen);
		GameObject finishScreen = EngineHost.CreatePrefab("GameFinishScreen");
		Obj("GameFinishBackground", finishScreen.transform);
		Transform tabToContinue = Button("GameFinishTabToContinue", finishScreen.transform, 0, 0, gui, "TabToContinueBtnClicked");
		Add<TextMesh>(tabToContinue);
		Add<GUITextController>(tabToContinue).text = "Tap to continue";
		// With its collider off, the button's raycast test cannot hit it, so a tap does nothing
		// until the collider is enabled again.
		tabToContinue.collider.enabled = false;
		EngineHost.RegisterResource("Prefab/GameFinishScreen", finishScreen);

		// The ship
		Transform ship = Body(new GameObject("MainPlayer"), "Ally", 0, 30, 20).transform;
		// Body does not go through Obj, so the ship starts out active. It is switched off here so
		// its components wake with the other roots in the final loop.
		ship.gameObject.SetActive(false);
		// The ship starts at x -150 on z 20, the same depth as the wave start (260, 0, 20), with
		// its tail 15 units behind it.
		ship.position = new Vector3(-150, 0, 20);
		Obj("Tail", ship, -165, 0, 20);
		Transform shield = Obj("Shield", ship, -150, 0, 20);
		Anim(ship, "animMainPlayerDamaged");
		MoveRotationAnimaterControl rotation = Add<MoveRotationAnimaterControl>(ship);
		rotation.frameInterval = 8;
		rotation.uvChangeTimeInterval = 0.03f;
		MainPlayerControls player = Add<MainPlayerControls>(ship);
		player.gameDifficultyHealths = new[] { 300f, 250f, 200f };
		player.shieldGO = shield;
		player.shieldStartHp = 150;
		player.gameTypeTextures = new Texture2D[2];
		player.attackable.attackInterval = new Vector2(0.15f, 0.15f);

		Transform inputObj = Obj("InputControl", null);
		// Input and menu hold references to each other, so both links are set here before either
		// object wakes.
		InputControl input = Add<InputControl>(inputObj);
		input.guiCamera = guiCamera;
		input.joystickControlIn = joystickIn;
		input.joystickControlOut = joystickOut;
		input.radius = 40;
		input.mainPlayerControls = player;
		input.gameMenuControls = menu;
		menu.inputControl = input;

		Transform bonusManagerObj = Obj("BonusManager", null);
		BonusManager bonusManager = Add<BonusManager>(bonusManagerObj);
		bonusManager.bonuses = bonuses;
		bonusManager.laserStartEffect = explosion;
		bonusManager.laserDamagePerFrame = 5;
		// The explode-all background is a child of the play camera at z 30, so it moves with that
		// view.
		bonusManager.explodeAllBackground = Obj("ExplodeAllBackground", mainCamera, 0, 0, 30);
		Anim(bonusManager.explodeAllBackground, "animExplodeAllBackground");

		// The tutorial: its items all point at the joystick.
		Transform tutorial = Obj("Tutorial", null, 2400, 300, 0);
		TutorialControls tutorialControls = Add<TutorialControls>(tutorial);
		tutorialControls.tutorialGO = tutorial.gameObject;
		tutorialControls.gameMenuBtnControls = menu;
		tutorialControls.viewCamera = guiCamera;
		tutorialControls.explanationText = Text("ExplanationText", tutorial, 2400, 350).transform;
		tutorialControls.arrow = Obj("Arrow", tutorial, 2400, 320);
		tutorialControls.tutorailStatusText = Text("TutorialStatusText", tutorial, 2400, 380).transform;
		Anim(tutorialControls.tutorailStatusText, "animFadeOut");
		tutorialControls.skipBtnTextController = Text("SkipText", Button("SkipTutorialBtn", tutorial, 2600, 170, tutorial, "SkipTutorialBtnClicked"), 2600, 170);
		// Thirteen tutorial items, each aimed at the joystick, with no sub-targets and a numbered
		// tip text.
		tutorialControls.tutorialItems = new TutorialControls.TutorialItem[13];
		for (int i = 0; i < tutorialControls.tutorialItems.Length; i++)
			tutorialControls.tutorialItems[i] = new TutorialControls.TutorialItem { target = joystick, targetItems = new Transform[0], explanationText = "Tip " + i };

		Transform gameManagerObj = Obj("GameManager", null);
		GameManager gameManager = Add<GameManager>(gameManagerObj);
		// Nine explosion slots, all holding the one prefab.
		gameManager.explosions = Fill(9, explosion);
		gameManager.enemyStatisticDisableEnemyTypes = new EnemyGenerator.EnemyType[0];
		gameManager.gameInputs = hud;
		gameManager.gameResultMenu = resultMenu;
		gameManager.tutorialGO = tutorial.gameObject;
		gameManager.tutorialControls = tutorialControls;

		// Awake in scene order; the tutorial stays off unless GameManager turns it on.
		foreach (Transform root in new[] { mainCamera, guiCameraObj, audio, levelManagerObj, enemyGenerator.transform, bulletManager.transform, gui, ship, inputObj, bonusManagerObj, gameManagerObj })
			root.gameObject.SetActive(true);
	}

	// The blank placeholder art: each renderer takes its own copy when it changes it.
	static readonly Material Blank = new Material((Shader)null);

	/// <summary>
	/// A placeholder object under parent at a world position, with a blank renderer; a root object is
	/// made inactive, so its components wake when Build turns it on.
	/// </summary>
	static Transform Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool renderer = true)
	{
		// A root stays inactive until Build turns it on. Position is set in world space after
		// parenting, so the given coordinates are the final world coordinates whatever the parent
		// is.
		GameObject go = new GameObject(name);
		if (parent == null)
			go.SetActive(false);
		else
			go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, z);
		if (renderer)
			go.AddComponent<MeshRenderer>().sharedMaterial = Blank;
		return go.transform;
	}

	static T Add<T>(Transform t) where T : Component
	{
		return t.gameObject.AddComponent<T>();
	}

	static GUITextController Text(string name, Transform parent, float x, float y)
	{
		// A label takes its parent's z, so it shares that depth in front of the GUI camera.
		Transform t = Obj(name, parent, x, y, parent.position.z);
		Add<TextMesh>(t);
		return Add<GUITextController>(t);
	}

	/// <summary>
	/// An argument below 0, such as the default -1, sends the message without an argument. Argument
	/// 4, by contrast, sets isArgumentSent and sends 4.
	/// </summary>
	static Transform Button(string name, Transform parent, float x, float y, Transform target, string message, int argument = -1)
	{
		Transform t = Obj(name, parent, x, y, parent.position.z);
		// A 30 by 30 box, because ButtonControls only fires when its ray hits this collider.
		Add<BoxCollider>(t).size = new Vector3(30, 30, 1);
		ButtonControls button = Add<ButtonControls>(t);
		button.target = target.gameObject;
		button.message = message;
		button.isArgumentSent = argument >= 0;
		button.argument = argument;
		return t;
	}

	static void Anim(Transform t, string clip)
	{
		// An empty 0.5 s clip is registered under the given name, so a Play call by that name
		// finds a clip.
		Add<Animation>(t).AddClip(new AnimationClip { length = 0.5f }, clip);
	}

	/// <summary>
	/// A body that hits and is hit: renderer, box collider and rigidbody, tag and layer.
	/// </summary>
	static GameObject Body(GameObject go, string tag, int layer, float width, float height)
	{
		go.tag = tag;
		go.layer = layer;
		go.AddComponent<MeshRenderer>().sharedMaterial = Blank;
		// The box is 10 deep in z, so bodies placed at the same z of 20 overlap in depth.
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 10);
		go.AddComponent<Rigidbody>();
		return go;
	}

	static GameObject[] Fill(int count, GameObject prefab)
	{
		GameObject[] array = new GameObject[count];
		// Every element is the same reference, and nothing is copied.
		for (int i = 0; i < count; i++)
			array[i] = prefab;
		return array;
	}

	static MoveWayPointSystemControl.MoveControls Segment(MoveWayPointSystemControl.MOVE_STYLE style)
	{
		// At speed 80 along -x, the 1000-unit way takes 12.5 s. The control points are set to an
		// empty array rather than left unset.
		MoveWayPointSystemControl.MoveControls segment = new MoveWayPointSystemControl.MoveControls { moveStyle = style, speed = 80, direction = new Vector3(-1, 0, 0), wayDistance = 1000 };
		segment.bezierCurveParam.controlPoints = new Vector2[0];
		segment.sinWaveParam = new MoveWayPointSystemControl.SinWave { sinWaveSpeed = 3, sinWaveSize = 0.5f, sinWaveDirection = new Vector3(0, 1, 0) };
		return segment;
	}

	/// <summary>
	/// A wave from x 260 on the ship's line; every enemy of it shoots at the ship.
	/// </summary>
	static LevelManager.Wave Wave(EnemyGenerator.EnemyType type, int count, float createTime, int moveStyle, int groupID, BonusManager.BONUS bonus)
	{
		// Every wave starts at (260, 0, 20), on the ship's y and z.
		LevelManager.Wave wave = new LevelManager.Wave { enemyType = type, enemyCount = count, createTime = createTime, followerEnemyCreateInterval = 0.8f,
			startPos = new Vector3(260, 0, 20), moveStyle = moveStyle, groupID = groupID, bonus = bonus };
		wave.attackStyle.isSetableAttackStyle = true;
		wave.attackStyle.attackBulletOptions = AttackSystemControl.AttackSystem.ATTACK_BULLET_OPTIONS.LookMainPlayer;
		wave.attackStyle.attackable = new[] { new Attackable { bulletType = BulletManager.EnemyBulletType.NormalSmall, attackInterval = new Vector2(1.5f, 3f) } };
		return wave;
	}
}
