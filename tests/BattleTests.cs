using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : EngineTest
{
	static Transform Child(string name, Transform parent, float x = 0, float y = 0)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		t.position = new Vector3(x, y, 20);
		t.gameObject.AddComponent<MeshRenderer>();
		return t;
	}

	/// <summary>
	/// A screen prefab for Resources.Load(path): children with a text, and a collider left off.
	/// </summary>
	static void ScreenPrefab(string path, params string[] children)
	{
		GameObject screen = EngineHost.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
		foreach (string name in children)
		{
			Transform t = Child(name, screen.transform);
			t.gameObject.AddComponent<TextMesh>();
			t.gameObject.AddComponent<GUITextController>();
			t.gameObject.AddComponent<BoxCollider>().enabled = false;
		}
		EngineHost.RegisterResource(path, screen);
	}

	/// <summary>
	/// Builds the level and starts it at its boss wave (the third).
	/// </summary>
	static BossControl StartAtBoss(int level)
	{
		GameScene.Build(level);
		LevelManager.instance.activeWaveIndex = 2;
		TestSupport.StepUntil(() => EnemyGenerator.instance.transform.childCount > 0);
		return EnemyGenerator.instance.transform.GetChild(0).GetComponent<BossControl>();
	}

	// Destroying the boss's weapon group raises its weapon level; its death ends the level
	// as won through GameManager.BossDead.
	[Fact]
	public void BossFight()
	{
		GameScene.Build(1);
		// The boss prefab gets one weapon in its level 0 group and an empty level 1, and the damage
		// marks a lost weapon leaves.
		Transform bossPrefab = EnemyGenerator.instance.bosses[0].transform;
		bossPrefab.GetComponent<BossControl>().weaponLevelPositions = new[] { new Vector2(150, 0), new Vector2(120, 0) };
		Transform group = bossPrefab.FindChild("WeaponLevel0");
		group.gameObject.AddComponent<WeaponGrupControls>();
		Child("WeaponLevel1", bossPrefab);
		Child("Weapon", Child("WeaponHolder", group, 0, 50), 0, 50).gameObject.AddComponent<Weapon>().health = 30;
		EngineHost.RegisterResource("Textures/DamageVisions/0", new Texture2D());
		GameObject vision = EngineHost.CreatePrefab("DamageVision");
		vision.AddComponent<MeshRenderer>();
		Child("Flare", vision.transform);
		GameManager.instance.bossDamageVisionEffect = vision;
		GameManager.instance.flareEffects = new Texture2D[1];
		LevelManager.instance.activeWaveIndex = 2;

		TestSupport.StepUntil(() => EnemyGenerator.instance.transform.childCount > 0);
		BossControl boss = EnemyGenerator.instance.transform.GetChild(0).GetComponent<BossControl>();
		EngineHost.Step();
		Weapon weapon = boss.GetComponentsInChildren<Weapon>().Single();
		Assert.True(weapon.DamageMySelf(30));
		Assert.Equal(1, boss.weaponLevel);
		Assert.Equal(Boss.STATUS.NewWeaponLevel, boss.currentStatus);
		Assert.True(boss.transform.FindChild("WeaponLevel1").gameObject.activeSelf);
		Assert.False(boss.transform.FindChild("WeaponLevel0").gameObject.activeSelf);
		Assert.NotNull(boss.transform.FindChild("DamageVision(Clone)"));

		TestSupport.StepUntil(() => GameManager.instance.isGameFinish);
		Assert.True(boss.isDead);
		Assert.Equal(Boss.STATUS.Die, boss.currentStatus);
		Assert.Equal(1, GameManager.instance.enemyStatistics.Single().DestroyedCount);
		Assert.Equal(2, GameUserModel.maxOpenLevelNum);
	}

	// The wandering boss: once its move window is over it stops at the point it reaches,
	// its satellite circles it one degree each 0.01 s, and the satellite's loss counts once.
	[Fact]
	public void WanderingBoss()
	{
		GameScene.Build(1);
		LevelManager.instance.enabled = false;
		GameObject prefab = EngineHost.CreatePrefab("Boss1Game");
		prefab.AddComponent<MeshRenderer>();
		prefab.AddComponent<MoveRotationAnimaterControl>();
		Boss1Control boss = prefab.AddComponent<Boss1Control>();
		boss.speed = 50;
		boss.maxBoss1SateliteCount = 1;
		EnemyGenerator.instance.enemies[11] = prefab;
		prefab = EngineHost.CreatePrefab("Boss1Satelite");
		prefab.AddComponent<MeshRenderer>();
		prefab.AddComponent<Boss1SateliteControl>().distanceOfFollowedObj = 50;
		EnemyGenerator.instance.enemies[13] = prefab;

		Transform wanderer = EnemyGenerator.instance.CreateEnemy(new Vector3(200, 0, 20), EnemyGenerator.EnemyType.Boss1Game).transform;
		Vector3 last = Vector3.zero;
		TestSupport.StepUntil(() => { bool still = last == wanderer.position; last = wanderer.position; return still; }, 500);
		EngineHost.Step(50);
		Assert.Equal(last, wanderer.position);

		Boss1SateliteControl satelite = wanderer.GetComponent<Boss1Control>().currentOnsatelites.Single();
		double angle = satelite.angleOfFollowedObj;
		EngineHost.Step(10);
		// 0.2 s of level time in 0.01 s steps, give or take the last step's rounding.
		Assert.InRange((satelite.angleOfFollowedObj - angle + 360) % 360, 19, 21);

		// Two shots in the frame it dies count its loss once.
		satelite.DamageMySelf(satelite.health);
		satelite.DamageMySelf(1);
		Assert.Equal(0, wanderer.GetComponent<Boss1Control>().currentOnSateliteCount);
	}

	/// <summary>
	/// A boss weapon at (150, 0) on a holder turned to angle, with a fixed attack interval.
	/// </summary>
	static T BossWeapon<T>(float angle, BulletManager.EnemyBulletType bulletType, float interval) where T : Weapon
	{
		Transform holder = Child("WeaponHolder", null, 150, 0);
		holder.eulerAngles = new Vector3(0, 0, angle);
		T weapon = Child("Weapon", holder, 150, 0).gameObject.AddComponent<T>();
		weapon.attackable = new Attackable { bulletType = bulletType, attackInterval = new Vector2(interval, interval) };
		weapon.speed = 2;
		return weapon;
	}

	/// <summary>
	/// Puts a shot prefab of the given name with the component T in the enemy shots' slot.
	/// </summary>
	static T ShotPrefab<T>(int slot, string name) where T : Bullet
	{
		GameObject shot = EngineHost.CreatePrefab(name);
		shot.AddComponent<Rigidbody>();
		BulletManager.instance.enemyBullets[slot] = shot;
		return shot.AddComponent<T>();
	}

	static int Shots(string name) => BulletManager.instance.transform.Cast<Transform>().Count(t => t.name == name + "(Clone)");

	// Weapons that turn their holder to aim (here from 90 degrees) turn it back and aim again
	// at the next attack; the multi-shoot jaws open fully and fire.
	[Fact]
	public void BossWeaponsAttackAgain()
	{
		GameScene.Build(1);
		ShotPrefab<BulletCannonControl>(7, "CannonShell");
		ShotPrefab<BulletAirExplosionParentControl>(11, "AirShell");
		ShotPrefab<Bullet>(6, "MultiShot");
		BossWeapon<WeaponCannonControl>(90, BulletManager.EnemyBulletType.Cannon, 4);
		BossWeapon<WeaponAirExplosionControl>(90, BulletManager.EnemyBulletType.AirExplosionParent, 4);
		WeaponMultiShootControl multi = BossWeapon<WeaponMultiShootControl>(0, BulletManager.EnemyBulletType.NormalLong, 4);
		multi.openAngle = 30;
		multi.bulletAmount = 3;
		multi.upperMouth = Child("UpperMouth", multi.transform, 150, 0);
		multi.lowerMouth = Child("LowerMouth", multi.transform, 150, 0);

		TestSupport.StepUntil(() => Shots("CannonShell") == 2 && Shots("AirShell") == 2 && Shots("MultiShot") > 0, 600);
	}

	// The slow-down weapon's slow ends after its time even when the weapon is destroyed first.
	[Fact]
	public void SlowDownEndsAfterWeaponDestroyed()
	{
		GameScene.Build(1);
		WeaponElectricSlowDownControl electric = BossWeapon<WeaponElectricSlowDownControl>(0, BulletManager.EnemyBulletType.None, 1);
		electric.mainPlayerSlowSpeed = 10;
		electric.mainPLayerSlowTime = 1;
		electric.slowDownElectric = EngineHost.CreatePrefab("Electric");
		EngineHost.Step();
		MainPlayerControls ship = MainPlayerControls.instance;
		float speed = ship.speed;

		TestSupport.StepUntil(() => ship.speed == 10);
		Assert.Equal(new Vector2(0.4f, 0.4f), ship.attackable.attackInterval);
		Object.Destroy(electric.transform.parent.gameObject);
		EngineHost.Step(60);
		Assert.Equal(speed, ship.speed);
		Assert.Equal(new Vector2(0.15f, 0.15f), ship.attackable.attackInterval);
		Assert.Null(ship.transform.FindChild("Electric(Clone)"));
	}

	// An air-burst shell whose step passes its burst point bursts there into its split shots.
	[Fact]
	public void AirShellBurstsAfterLongStep()
	{
		GameScene.Build(1);
		BulletAirExplosionParentControl prefab = ShotPrefab<BulletAirExplosionParentControl>(11, "AirShell");
		prefab.speed = 10;
		prefab.bulletCountAirExplosion = 3;
		prefab.openingDegree = 40;
		ShotPrefab<Bullet>(10, "SplitShot");
		EngineHost.Step();
		GameObject shell = BulletManager.instance.AIFire(new Vector3(150, 0, 20), BulletManager.EnemyBulletType.AirExplosionParent);
		EngineHost.Step();
		// 10 units a frame from here pass the burst point 5 units before and 5 after it.
		BulletAirExplosionParentControl control = shell.GetComponent<BulletAirExplosionParentControl>();
		control.targetMovePos = shell.transform.position + control.direction * 105;

		TestSupport.StepUntil(() => shell == null);
		Assert.Equal(3, Shots("SplitShot"));
	}

	// A won level saves score, special points, rank and the next open level; the tally
	// shows the kills and totals; Next Level goes on to level 2; level 10 ends on the final screen.
	[Fact]
	public void LevelEnd()
	{
		ScreenPrefab("Prefab/LoadingScreen", "LodingText");
		StartAtBoss(1);
		GameManager.instance.IncreaseFakeSpecialPoint(25);
		Transform result = GameManager.instance.gameResultMenu.transform;
		TestSupport.StepUntil(() => result.FindChild("UnlockNewLevelText").gameObject.activeSelf, 5000);
		// Boss 1000 and the 1000 bonus for a fully destroyed enemy type (Easy counts once).
		Assert.Equal(2000, GameManager.instance.currentScore);
		Assert.Equal(2000, DatabaseManager.GetScore());
		Assert.Equal(3, DatabaseManager.GetRankStatus(1));
		Assert.Equal(" x1", GameObject.Find("ScoreItem(Clone)").transform.FindChild("DestroyedCountText").GetComponent<GUITextController>().text);
		Assert.Equal("Total SCORE : 2000", result.FindChild("TotalScoreText").GetComponent<GUITextController>().text);
		Assert.Equal("Score : 0", result.FindChild("CurrentLevelScoreText").GetComponent<GUITextController>().text);
		Assert.Equal("MISSION completed !", result.FindChild("MissionStatusText").GetComponent<GUITextController>().text);

		Camera guiCamera = GameObject.Find("GUICamera").GetComponent<Camera>();
		Transform next = result.FindChild("NextLevelBtn");
		// The scene's buttons are seen through the GUI camera.
		next.GetComponent<ButtonControls>().viewCamera = guiCamera;
		EngineHost.MousePosition = guiCamera.WorldToScreenPoint(next.position);
		EngineHost.MouseDown(0);
		EngineHost.Step();
		EngineHost.MouseUp(0);
		EngineHost.Step();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(2, GameUserModel.currentLevelNum);
		Assert.Equal(MenuControls.Menus.MarketMenu, MenuControls.currentMenu);

		// A new run reads what was saved; level 10 shows the final screen instead of the tally.
		Restart();
		ScreenPrefab("Prefab/GameFinishScreen", "GameFinishBackground", "GameFinishTabToContinue");
		GameUserModel.specialPoints = GameUserModel.maxOpenLevelNum = 0;
		StartAtBoss(10);
		Assert.Equal(25, GameUserModel.specialPoints);
		Assert.Equal(2, GameUserModel.maxOpenLevelNum);
		TestSupport.StepUntil(() => GUIManager.instance.CurrentActiveMenu == GUIManager.MENU.GameFinishScreen, 5000);
		EngineHost.Step();
		GameObject screen = GameObject.Find("GameFinishScreen(Clone)");
		Assert.True(screen.transform.FindChild("GameFinishTabToContinue").collider.enabled);
		Assert.False(GameManager.instance.gameResultMenu.gameObject.activeSelf);
		Assert.Equal(11, GameUserModel.maxOpenLevelNum);
	}

	// Level 11 plays the endless order with rising strength; a boss death goes on with the
	// next level of the order, and the endless score is saved when the ship is lost.
	[Fact]
	public void EndlessMode()
	{
		GameScene.Build(11);
		LevelManager levels = LevelManager.instance;
		levels.endlessLevels = new[] { 3, 5 };
		levels.levels[2].waves[0].enemyType = EnemyGenerator.EnemyType.SpaceShip3;
		levels.levels[4].waves[0].enemyType = EnemyGenerator.EnemyType.SpaceShip5;
		MainPlayerControls ship = MainPlayerControls.instance;
		ship.isReadyDamageMyself = false;
		Transform enemies = EnemyGenerator.instance.transform;

		TestSupport.StepUntil(() => enemies.childCount > 0);
		Enemy first = enemies.GetChild(0).GetComponent<Enemy>();
		Assert.Equal(EnemyGenerator.EnemyType.SpaceShip3, first.enemyType);
		Assert.Equal(22, first.health, 3);

		TestSupport.StepUntil(() => enemies.GetComponentsInChildren<Enemy>().Any(e => e.enemyType == EnemyGenerator.EnemyType.SpaceShip5), 6000);
		Assert.False(GameManager.instance.isGameFinish);
		Assert.False(levels.isBossOnEndless);
		Assert.Equal(0.2f, levels.strongOfEndless, 3);
		Assert.Equal(24, enemies.GetComponentsInChildren<Enemy>().First(e => e.enemyType == EnemyGenerator.EnemyType.SpaceShip5).health, 3);
		Assert.Equal(1, GameManager.instance.enemyStatistics.Single(s => s.enemyType == EnemyGenerator.EnemyType.Boss1).DestroyedCount);

		ship.isReadyDamageMyself = true;
		ship.DamageMySelf(ship.health);
		Assert.True(GameManager.instance.isGameFinish);
		Assert.True(GameManager.instance.currentScore >= 1000);
		Assert.Equal(GameManager.instance.currentScore, DatabaseManager.GetEndlessScore());
	}

	// The wave tools write a shuffled endless order and copies of a level's waves.
	[Fact]
	public void WaveTools()
	{
		GameScene.Build(1);
		WaveEditorChanger changer = new GameObject("WaveEditor").AddComponent<WaveEditorChanger>();
		changer.levelManager = LevelManager.instance;
		changer.waveManager = changer.gameObject.AddComponent<WaveManager>();
		changer.waveManager.levels = new LevelManager.Level[0];
		changer.waveManager.SetWaves(3, new LevelManager.Wave[0], "Copy");

		changer.GenerateEndlessModeRandomLevel();
		int[] order = LevelManager.instance.endlessLevels;
		Assert.Equal(100, order.Length);
		for (int round = 0; round < 10; round++)
			Assert.Equal(Enumerable.Range(1, 10), order.Skip(round * 10).Take(10).OrderBy(n => n));
		Assert.Contains("100", EngineHost.Log);

		changer.CopyWaveFromOtherWaveManager();
		LevelManager.Wave[] source = LevelManager.instance.levels[2].waves;
		LevelManager.Wave[] copy = changer.waveManager.GetWaves(3);
		Assert.Equal(source.Select(w => w.enemyType), copy.Select(w => w.enemyType));
		for (int i = 0; i < copy.Length; i++)
		{
			Assert.NotSame(source[i], copy[i]);
			Assert.NotSame(source[i].attackStyle.attackable[0], copy[i].attackStyle.attackable[0]);
			Assert.Equal(source[i].attackStyle.attackable[0].bulletType, copy[i].attackStyle.attackable[0].bulletType);
		}
	}

	// Rules: a dead enemy is counted and scored once; a shot leaves outside the bullet limits; the
	// ship takes no damage while not ready, and an enemy touching it when ready deals its collision damage.
	[Fact]
	public void HitRules()
	{
		GameScene.Build(1);
		MainPlayerControls ship = MainPlayerControls.instance;
		ship.isFire = false;
		EngineHost.Step();
		float health = ship.health;
		Vector3 shipPos = ship.transform.position;

		ship.isReadyDamageMyself = false;
		GameObject shot = BulletManager.instance.AIFire(shipPos, BulletManager.EnemyBulletType.NormalSmall);
		Enemy enemy = EnemyGenerator.instance.CreateEnemy(shipPos, EnemyGenerator.EnemyType.SpaceShip1).GetComponent<Enemy>();
		EngineHost.Step(2);
		Assert.Equal(health, ship.health);
		Assert.True(shot == null);

		GameManager.EnemyStatistic statistic = GameManager.instance.enemyStatistics.Single();
		Assert.True(enemy.DamageMySelf(enemy.health));
		Assert.True(enemy.isDead);
		enemy.DamageMySelf(10);
		Assert.Equal(1, statistic.DestroyedCount);
		Assert.Equal(100, GameManager.instance.currentScore);
		EngineHost.Step();
		Assert.True(enemy == null);

		ship.isReadyDamageMyself = true;
		EnemyGenerator.instance.CreateEnemy(shipPos, EnemyGenerator.EnemyType.SpaceShip1);
		EngineHost.Step(2);
		Assert.Equal(health - 100, ship.health);
		Assert.False(ship.isReadyDamageMyself);

		shot = BulletManager.instance.AIFire(new Vector3(-355, 100, 20), BulletManager.EnemyBulletType.NormalSmall);
		EngineHost.Step();
		Assert.False(shot == null);
		EngineHost.Step(4);
		Assert.True(shot == null);
	}
}
