using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BonusTests : EngineTest
{
	/// <summary>
	/// Level 1 as the menu starts it, with the saved input type and stock bonuses of each kind; the
	/// waves are held back.
	/// </summary>
	static MainPlayerControls Play(InputControl.PlayerControlTypes input, int stock, bool firstGame = false)
	{
		GameUserModel.playerInputType = input;
		DatabaseManager.SaveGameInputStyle();
		GameUserModel.sateliteCount = GameUserModel.rocketCount = GameUserModel.explodeAllCount = stock;
		GameUserModel.guideRocketCount = GameUserModel.multiLaserCount = GameUserModel.laserCount = stock;
		GameUserModel.speedStep = GameUserModel.weaponUpgradeStep = 0;
		GameUserModel.shieldStatus = false;
		DatabaseManager.SaveBonusCounts();
		BonusManager.currentOnSateliteCount = 0;
		GameScene.Build(1, firstGame);
		LevelManager.instance.enabled = false;
		EngineHost.Step();
		return MainPlayerControls.instance;
	}

	static GameObject Button(string name)
	{
		return GUIManager.instance.bonusesBtns.Find(name).gameObject;
	}

	// A bonus the ship touches is counted on its button; with the collector held a far bonus
	// comes to the ship; a bonus button spends one and fires it; shield, speed and weapon pickups
	// take effect at once.
	[Fact]
	public void Bonuses()
	{
		MainPlayerControls ship = Play(InputControl.PlayerControlTypes.Joystick, 0);
		// Side rocket and satellite prefabs in their slots (the example's scene has plain shots there).
		GameObject rocket = EngineHost.CreatePrefab("BulletSideRocket");
		rocket.AddComponent<BoxCollider>().enabled = false;
		new GameObject("RocketTailPivot").AddComponent<Animation>().transform.parent = rocket.transform;
		rocket.AddComponent<PlayerSideRocketControls>().maxWaitTime = 10;
		GameObject satelite = EngineHost.CreatePrefab("Satelite");
		satelite.AddComponent<MeshRenderer>();
		satelite.AddComponent<MainPlayerSateliteControls>().health = 50;
		BulletManager.instance.playerBullets[2] = rocket;
		BulletManager.instance.playerBullets[5] = satelite;
		BonusManager bonuses = BonusManager.instance;
		bonuses.GenerateBonus(BonusManager.BONUS.Rocket, ship.transform.position);
		EngineHost.Step();
		Assert.Equal(1, GameUserModel.rocketCount);
		Assert.Equal("x1", Button("RocketButton").transform.GetChild(0).GetComponent<GUITextController>().text);

		Transform far = bonuses.GenerateBonus(BonusManager.BONUS.ExplodeAll, new Vector3(200, 120, 20)).transform;
		Camera guiCamera = GameObject.Find("InputControl").GetComponent<InputControl>().guiCamera;
		Vector3 puller = guiCamera.WorldToScreenPoint(GameObject.Find("BonusPullerCollider").transform.position);
		EngineHost.SetTouches(new Touch(1, puller, TouchPhase.Began));
		TestSupport.StepUntil(() => far == null, 200);
		Assert.Equal(1, GameUserModel.explodeAllCount);
		EngineHost.SetTouches(new Touch(1, puller, TouchPhase.Ended));
		EngineHost.Step();
		EngineHost.SetTouches();
		Assert.False(bonuses.bonusCollecter);

		TestSupport.Click(Button("RocketButton"));
		Assert.Equal(0, GameUserModel.rocketCount);
		PlayerSideRocketControls[] rockets = ship.GetComponentsInChildren<PlayerSideRocketControls>();
		Assert.Equal(2, rockets.Length);
		TestSupport.Click(Button("RocketButton"));
		Assert.True(rockets[0].isMoving && rockets[1].isMoving && rockets[0].transform.parent == null);

		GameObject enemy = EnemyGenerator.instance.CreateEnemy(new Vector3(100, 50, 20), EnemyGenerator.EnemyType.SpaceShip1);
		TestSupport.Click(Button("ExplodeAllButton"));
		Assert.True(enemy == null);
		Assert.Equal(0, GameUserModel.explodeAllCount);

		bonuses.GenerateBonus(BonusManager.BONUS.Satelite, ship.transform.position);
		EngineHost.Step();
		TestSupport.Click(Button("SateliteButton"));
		Assert.Equal(0, GameUserModel.sateliteCount);
		Assert.Equal(1, BonusManager.currentOnSateliteCount);

		foreach (BonusManager.BONUS bonus in new[] { BonusManager.BONUS.Shield, BonusManager.BONUS.Speed, BonusManager.BONUS.WeaponUpgrade })
			bonuses.GenerateBonus(bonus, ship.transform.position);
		EngineHost.Step();
		Assert.True(GameUserModel.shieldStatus && ship.shieldGO.gameObject.activeSelf);
		Assert.Equal(180, ship.speed);
		Assert.Equal(BulletManager.PlayerBulletType.Normal, ship.activeBulletType);
	}

	// Keyboard and mouse: the arrow keys move the ship, without them it follows the mouse,
	// and the saved bonus keys fire their bonuses.
	[Fact]
	public void KeyboardAndMouse()
	{
		PlayerPrefs.SetInt("GuideRocketKey", (int)KeyCode.G);
		PlayerPrefs.SetInt("BonusCollector", (int)KeyCode.C);
		MainPlayerControls ship = Play(InputControl.PlayerControlTypes.Mouse, 1);
		EngineHost.MousePosition = Camera.main.WorldToScreenPoint(ship.transform.position);
		Vector3 start = ship.transform.position;
		EngineHost.KeyDown(KeyCode.UpArrow);
		EngineHost.Step(10);
		EngineHost.KeyUp(KeyCode.UpArrow);
		Assert.Equal(start.y + 160 * 0.2f, ship.transform.position.y, 1);
		Assert.Equal(start.x, ship.transform.position.x, 1);

		EngineHost.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(-100, -100, 20));
		TestSupport.StepUntil(() => Vector2.Distance(ship.transform.position, new Vector2(-100, -100)) < 5, 200);

		EngineHost.KeyDown(KeyCode.G);
		EngineHost.Step();
		Assert.Equal(0, GameUserModel.guideRocketCount);
		EngineHost.KeyDown(KeyCode.C);
		EngineHost.Step();
		Assert.True(BonusManager.instance.bonusCollecter);
		EngineHost.KeyUp(KeyCode.C);
		EngineHost.Step();
		Assert.False(BonusManager.instance.bonusCollecter);
	}

	// On the first game the tutorial runs instead of the waves; its bonus, let past, is sent
	// again, and collecting it moves the tutorial on; End, like Skip, goes to the market and saves
	// that the first game was shown, keeping the player's own special points.
	[Fact]
	public void Tutorial()
	{
		GameUserModel.specialPoints = 30;
		DatabaseManager.SaveSpecialPoints();
		Play(InputControl.PlayerControlTypes.Mouse, 0, true);
		TutorialControls tutorial = GameManager.instance.tutorialControls;
		Assert.True(tutorial.gameObject.activeInHierarchy);
		Assert.False(LevelManager.instance.gameObject.activeInHierarchy);
		Transform bonuses = BonusManager.instance.transform;
		TestSupport.StepUntil(() => bonuses.childCount == 1, 200);
		Transform crystal = bonuses.GetChild(0);
		Assert.Equal(BonusManager.BONUS.SpecialPoint, crystal.GetComponent<BonusControl>().bonus);
		TestSupport.StepUntil(() => crystal == null);
		TestSupport.StepUntil(() => bonuses.childCount == 1, 5);

		EngineHost.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(-100, 0, 20));
		TestSupport.StepUntil(() => tutorial.tutorialStatus == "SpecialPointInfo");
		EngineHost.KeyDown(KeyCode.End);
		EngineHost.Step();
		Assert.Equal(MenuControls.Menus.MarketMenu, MenuControls.currentMenu);
		Assert.False(GameControlModel.isFirstGame);
		Assert.Equal(1, PlayerPrefs.GetInt("IsFirstGameShowed"));
		Assert.Equal(30, PlayerPrefs.GetInt("SpecialPoints"));

		EngineHost.Reset();
		File.Delete(prefsFile);
		EngineHost.SetPlayerPrefsFile(prefsFile);
		MenuControls.currentMenu = MenuControls.Menus.MainMenu;
		Play(InputControl.PlayerControlTypes.Joystick, 0, true);
		TestSupport.Click(GameObject.Find("SkipTutorialBtn"));
		Assert.Equal(MenuControls.Menus.MarketMenu, MenuControls.currentMenu);
		Assert.False(GameControlModel.isFirstGame);
	}

	// A bonus used up does nothing; the collector drains in 5 s, is refused while it refills, and works
	// again once full, 10 s later; a bonus it was pulling drifts on when it stops.
	[Fact]
	public void UsedUpBonusAndCollectorRecharge()
	{
		MainPlayerControls ship = Play(InputControl.PlayerControlTypes.Joystick, 0);
		BonusManager bonuses = BonusManager.instance;
		GameObject enemy = EnemyGenerator.instance.CreateEnemy(new Vector3(100, 50, 20), EnemyGenerator.EnemyType.SpaceShip1);
		TestSupport.Click(Button("ExplodeAllButton"));
		TestSupport.Click(Button("RocketButton"));
		TestSupport.Click(Button("SateliteButton"));
		Assert.True(enemy != null);
		Assert.Equal(0, GameUserModel.explodeAllCount);
		Assert.Empty(ship.GetComponentsInChildren<PlayerSideRocketControls>());
		Assert.Equal(0, BonusManager.currentOnSateliteCount);

		Assert.True(bonuses.ActiveBonusCollector());
		EngineHost.Step(240);
		BonusControl far = bonuses.GenerateBonus(BonusManager.BONUS.Laser, new Vector3(300, 150, 20)).GetComponent<BonusControl>();
		EngineHost.Step(5);
		Assert.True(bonuses.bonusCollecter);
		Assert.Equal(BonusControl.MOVE_STYLE.GoMainPlayer, far.currentMoveStatus);
		EngineHost.Step(10);
		Assert.False(bonuses.bonusCollecter);
		Assert.Equal(BonusControl.MOVE_STYLE.Normal, far.currentMoveStatus);
		Assert.False(bonuses.ActiveBonusCollector());
		EngineHost.Step(485);
		Assert.False(bonuses.ActiveBonusCollector());
		EngineHost.Step(20);
		Assert.True(bonuses.ActiveBonusCollector());
	}
}
