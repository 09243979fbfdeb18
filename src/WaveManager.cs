/*
 * Stores each level's waves by 1-based level number, growing the array when a level past its end
 * is set.
 */
using UnityEngine;

public class WaveManager : MonoBehaviour {
	
	public LevelManager.Level[] levels;
	
	public void SetWaves(int levelNum, LevelManager.Wave[] waves, string levelName)
	{
		if(levelNum > levels.Length)
		{
			// E.g. 3 levels and levelNum 5 grow the array to 5, and the skipped fourth slot stays
			// null.
			ReallocedLevelArray(levelNum - levels.Length);
		}
		levels[levelNum - 1] = new LevelManager.Level();
		levels[levelNum - 1].waves = waves;
		levels[levelNum - 1].levelName = levelName;
	}
	
	public LevelManager.Wave[] GetWaves(int levelNum)
	{
		return levels[levelNum - 1].waves;
	}
	
	public void ReallocedLevelArray(int pushAmount)
	{
		LevelManager.Level[] tmpArray = new LevelManager.Level[this.levels.Length + pushAmount];
		this.levels.CopyTo(tmpArray,0);
		this.levels = tmpArray;
	}
}
