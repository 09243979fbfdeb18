using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for level 1 of the game scene and prints how it went.
/// </summary>
static class Program
{
	public static void Main()
	{
		// A player of its own, past the first game, so the level runs rather than the tutorial.
		string prefsFile = Path.Combine(Path.GetTempPath(), "example-player.prefs");
		File.Delete(prefsFile);
		EngineHost.SetPlayerPrefsFile(prefsFile);
		DatabaseManager.SaveShowedFirstGame();

		GameScene.Build(1);

		// Frames of 0.02 s until the result screen has shown its tally, at most 3 minutes.
		string score = null;
		int framesAfterResult = 0;
		for (int frame = 0; frame < 9000 && framesAfterResult < 500; frame++)
		{
			EngineHost.Step();
			if (GUIManager.instance.scoreText.text != score)
				Console.WriteLine("Score: " + (score = GUIManager.instance.scoreText.text));
			if (GameManager.instance.gameResultMenu.gameObject.activeSelf)
				framesAfterResult++;
		}

		GameResultMenuControls result = GameManager.instance.gameResultMenu;
		Console.WriteLine("Level 1: " + (!GameManager.instance.isGameFinish ? "did not end in time"
			: result.gameObject.activeSelf ? result.transform.FindChild("MissionStatusText").GetComponent<GUITextController>().text
			: "ended, result screen not shown"));
		foreach (GameManager.EnemyStatistic enemies in GameManager.instance.enemyStatistics)
			Console.WriteLine(enemies.enemyType + ": created " + enemies.CreateCount + ", destroyed " + enemies.DestroyedCount);
		Console.WriteLine("Saved: score " + DatabaseManager.GetScore() + ", rank " + DatabaseManager.GetRankStatus(1)
			+ ", highest open level " + GameUserModel.maxOpenLevelNum);
	}
}
