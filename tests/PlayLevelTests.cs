using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayLevelTests : EngineTest
{
	// A wave spawns and moves by its style, the ship's fire kills and scores, a destroyed
	// group drops its bonus, an enemy bullet hurts the ship and losing all health fails the level.
	[Fact]
	public void PlayLevel()
	{
		DatabaseManager.SaveGameDifficulty(GameManager.GameDifficulty.Normal);
		GameScene.Build(1);
		Transform enemies = EnemyGenerator.instance.transform;
		Transform bonuses = BonusManager.instance.transform;
		MainPlayerControls ship = MainPlayerControls.instance;
		EnemyGenerator.instance.enemies[0].GetComponent<MoveWayPointSystemControl>().angleSensivity = 10;

		TestSupport.StepUntil(() => enemies.childCount > 0);
		MoveWayPointSystemControl first = enemies.GetChild(0).GetComponent<MoveWayPointSystemControl>();
		Assert.Equal(EnemyGenerator.EnemyType.SpaceShip1, first.enemyType);
		Assert.Equal(30, first.health);
		float x = first.transform.position.x;
		EngineHost.Step(10);
		Assert.Equal(x - 80 * 0.2f, first.transform.position.x, 1);
		Assert.Equal(0, first.transform.position.y, 1);
		// Heading left (180 degrees) plus the angle offset, added once.
		Assert.Equal(190, first.transform.eulerAngles.z, 1);

		GameManager.EnemyStatistic statistic = GameManager.instance.enemyStatistics[0];
		TestSupport.StepUntil(() => statistic.DestroyedCount == 1);
		Assert.Equal(200, GameManager.instance.currentScore);
		Assert.Equal("200", GUIManager.instance.scoreText.text);

		TestSupport.StepUntil(() => statistic.DestroyedCount == 3);
		Assert.Equal(3, statistic.CreateCount);
		Assert.Equal(BonusManager.BONUS.WeaponUpgrade, bonuses.GetChild(0).GetComponent<BonusControl>().bonus);

		TestSupport.StepUntil(() => ship.isReadyDamageMyself);
		float health = ship.health;
		BulletManager.instance.AIFire(ship.transform.position, BulletManager.EnemyBulletType.NormalSmall);
		TestSupport.StepUntil(() => ship.health < health, 5);
		Assert.Equal(health - 40, ship.health);
		Assert.False(ship.isReadyDamageMyself);

		TestSupport.StepUntil(() => ship.isReadyDamageMyself);
		ship.health = 30;
		BulletManager.instance.AIFire(ship.transform.position, BulletManager.EnemyBulletType.NormalSmall);
		TestSupport.StepUntil(() => GameManager.instance.isGameFinish, 5);
		TestSupport.StepUntil(() => GameManager.instance.gameResultMenu.gameObject.activeSelf, 200);
		Transform result = GameManager.instance.gameResultMenu.transform;
		TestSupport.StepUntil(() => !result.FindChild("NextLevelBtn").gameObject.activeSelf, 1000);
		Assert.Equal("MISSION Failed !", result.FindChild("MissionStatusText").GetComponent<GUITextController>().text);
		Assert.Equal(GameManager.instance.currentScore, DatabaseManager.GetScore());
		Assert.Equal(1, GameUserModel.maxOpenLevelNum);
		Assert.DoesNotContain(EngineHost.Log, line => line.Contains("Exception"));
	}

	// Paths: a segment marked not repeatable is still flown on the first pass.
	[Fact]
	public void FirstPassFliesEverySegment()
	{
		GameScene.Build(1);
		MainPlayerControls.instance.isFire = false;
		MoveWayPointSystemControl.MoveControls[] path = LevelManager.instance.moveManager.moveControlStyleses[1].moveControls;
		MoveWayPointSystemControl.MoveControls up = path[0].Clone();
		up.direction = new Vector3(0, 1, 0);
		up.wayDistance = 15;
		up.isMoveRepeatable = false;
		path[0].wayDistance = 16;
		LevelManager.instance.moveManager.moveControlStyleses[1].moveControls = new[] { path[0], up, path[0].Clone() };

		TestSupport.StepUntil(() => EnemyGenerator.instance.transform.childCount > 0);
		Transform first = EnemyGenerator.instance.transform.GetChild(0);
		EngineHost.Step(40);
		Assert.True(first.position.y > 15);
	}

	// A paused wave: a wave flagged stopCreating waits for ContinueStopCreating (a wandering
	// boss's death) and then no longer than its own delay; the wave after it waits its delay again.
	[Fact]
	public void PausedWave()
	{
		GameScene.Build(1);
		LevelManager levels = LevelManager.instance;
		levels.levels[0].waves[1].stopCreating = true;
		Func<EnemyGenerator.EnemyType, bool> created = type => GameManager.instance.enemyStatistics.Any(s => s.enemyType == type);

		TestSupport.StepUntil(() => levels.activeWaveIndex == 1);
		EngineHost.Step(50);
		Assert.False(created(EnemyGenerator.EnemyType.SpaceShip2));
		levels.ContinueStopCreating();
		TestSupport.StepUntil(() => created(EnemyGenerator.EnemyType.SpaceShip2), 100);

		TestSupport.StepUntil(() => levels.activeWaveIndex == 2);
		float done = Time.time;
		TestSupport.StepUntil(() => created(EnemyGenerator.EnemyType.Boss1));
		Assert.True(Time.time - done > 2.9f);
	}
}
