using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayLevelTests : EngineTest
{
	// Job 11: a wave spawns and moves by its style, the ship's fire kills and scores, a destroyed
	// group drops its bonus, an enemy bullet hurts the ship and losing all health fails the level.
	[Fact]
	public void PlayLevel()
	{
		DatabaseManager.SaveGameDifficulty(GameManager.GameDifficulty.Normal);
		GameScene.Build(1);
		Transform enemies = EnemyGenerator.instance.transform;
		Transform bonuses = BonusManager.instance.transform;
		MainPlayerControls ship = MainPlayerControls.instance;

		TestSupport.StepUntil(() => enemies.childCount > 0);
		MoveWayPointSystemControl first = enemies.GetChild(0).GetComponent<MoveWayPointSystemControl>();
		Assert.Equal(EnemyGenerator.EnemyType.SpaceShip1, first.enemyType);
		Assert.Equal(30, first.health);
		float x = first.transform.position.x;
		EngineHost.Step(10);
		Assert.Equal(x - 80 * 0.2f, first.transform.position.x, 1);
		Assert.Equal(0, first.transform.position.y, 1);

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
}
