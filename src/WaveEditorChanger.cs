/*
 * Builds and inspects the level data held by WaveManager and LevelManager, and runs in edit mode
 * as well. GenerateEndlessModeRandomLevel fills LevelManager.endlessLevels with the order in which
 * endless mode plays levels. GenerateRandomWaves assembles a level from copies of existing normal
 * waves through CopyWave and AddNearSameGroupElements, which share waveList as their working
 * buffer. The other methods copy a level between the two managers or log where an enemy type or
 * move style is used.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class WaveEditorChanger : MonoBehaviour {
	
	public WaveManager waveManager;
	public LevelManager levelManager;
	public MoveManager moveManager;
	
	public MultiDimensionalArray[] levels = new MultiDimensionalArray[0];
	
	private List<LevelManager.Wave> waveList = new List<LevelManager.Wave>();
	
	[System.Serializable]
	public class MultiDimensionalArray
	{
		public string[] moveStyleNames = new string[0];
	}
	
	void Start () {
	}
	#region AddList
	public void GenerateEndlessModeRandomLevel()
	{
		// Ten rounds each append a fresh random order of levels 1 to 10, made by drawing and
		// removing from a copy. The result has 100 entries, and every run of ten holds each level
		// once.
		List<int> endlessLevels = new List<int>();
		List<int> randomlist = new List<int>();
		List<int> tmpList = new List<int>();
		int k;
		
		for(int i = 1;i <11; ++i)
		{
			endlessLevels.Add(i);
		}
		
		for(int i = 0; i < 10; ++i)
		{
			tmpList = new List<int>(endlessLevels);
			for(int j = 0;j < endlessLevels.Count;j++)
			{
				k = Random.Range(0, tmpList.Count);
				randomlist.Add(tmpList[k]);
				tmpList.RemoveAt(k);
			}
		}
		
		Debug.Log(randomlist.Count);
		levelManager.endlessLevels = randomlist.ToArray();
	}	
	
	
	/// <summary>
	/// Fills waveList with at least 60 copied waves drawn from levels 6 to 9 and stores them as the
	/// waves of levelNumber.
	/// </summary>
	private void GenerateRandomWaves(int levelNumber)
	{
		waveList.Clear();
		int levelNum = Random.Range(5, 9);
		int waveNum = Random.Range(0, waveManager.levels[levelNum].waves.Length);
		
		int moveStyle = 0;
		
		for(int i = 0; i < 60;i++)
		{
			// Meteor and boss waves, and after two moveStyle 2 waves that style too, are redrawn until
			// a normal enemy wave comes up; this loops forever if levels 6 to 9 hold nothing else.
			while(waveManager.levels[levelNum].waves[waveNum].enemyType == EnemyGenerator.EnemyType.Meteor || 
				waveManager.levels[levelNum].waves[waveNum].enemyType == EnemyGenerator.EnemyType.Boss1 || 
				waveManager.levels[levelNum].waves[waveNum].enemyType == EnemyGenerator.EnemyType.Boss2 ||
				waveManager.levels[levelNum].waves[waveNum].enemyType == EnemyGenerator.EnemyType.Boss3 ||
				waveManager.levels[levelNum].waves[waveNum].enemyType == EnemyGenerator.EnemyType.Boss4 ||
				waveManager.levels[levelNum].waves[waveNum].enemyType == EnemyGenerator.EnemyType.Boss5 ||
				waveManager.levels[levelNum].waves[waveNum].enemyType == EnemyGenerator.EnemyType.Boss6 || 
				waveManager.levels[levelNum].waves[waveNum].enemyType == EnemyGenerator.EnemyType.Boss7 ||
				(moveStyle > 1 && waveManager.levels[levelNum].waves[waveNum].moveStyle == 2))
			{
				levelNum = Random.Range(5, 9);
				waveNum = Random.Range(0, waveManager.levels[levelNum].waves.Length);
			}
			// Once two moveStyle 2 waves are taken, no further wave with that style is accepted.
			if(moveStyle > 1)
			{
				while(waveManager.levels[levelNum].waves[waveNum].moveStyle == 2)
				{
					levelNum = Random.Range(5, 9);
					waveNum = Random.Range(0, waveManager.levels[levelNum].waves.Length);
				}
				
			}
			if(waveManager.levels[levelNum].waves[waveNum].moveStyle == 2)
			{
				moveStyle++;
			}
			CopyWave(waveNum, levelNum);
			// Consecutive one-enemy waves that follow the same path are copied together.
			if(waveManager.levels[levelNum].waves[waveNum].enemyCount == 1)
			{
				AddNearSameGroupElements(levelNum, waveNum);
			}
			// Later draws use Random.Range(5, 8), which gives indices 5 to 7.
			levelNum = Random.Range(5, 8);
			waveNum = Random.Range(0, waveManager.levels[levelNum].waves.Length);
		}
		// groupID and stopCreating are cleared on every copy, so the generated level never pauses
		// and keeps no group ids from its source. LevelManager then assigns score groups to
		// multi-enemy waves itself.
		for(int i = 0; i < waveList.Count;i++)
		{
			waveList[i].groupID = -1;
			waveList[i].stopCreating = false;
		}
		waveManager.levels[levelNumber].waves = waveList.ToArray();
	}
	
	public void CopyWaveFromOtherWaveManager()
	{
		int levelNumber = 2;
		waveList.Clear();
		waveManager.levels[levelNumber ].waves =new LevelManager.Wave[levelManager.levels[levelNumber].waves.Length];
		
		for(int i =0 ; i < levelManager.levels[levelNumber].waves.Length;i++)
		{
			// Wave.Clone is shallow, so attackStyle and each Attackable are cloned as well,
			// leaving the copy independent of the source level.
			LevelManager.Wave wave = levelManager.levels[levelNumber].waves[i].Clone();
			wave.attackStyle = levelManager.levels[levelNumber].waves[i].attackStyle.Clone();
			for(int j = 0; j < levelManager.levels[levelNumber].waves[i].attackStyle.attackable.Length; j++)
			{
				wave.attackStyle.attackable[j] = levelManager.levels[levelNumber].waves[i].attackStyle.attackable[j].Clone();
			}
			waveList.Add(wave);
		
		}
		waveManager.levels[levelNumber].waves = waveList.ToArray();
	}
	
	public void AddNearSameGroupElements( int levelNum, int waveNum)
	{
		// Index of the wave the caller just copied; earlier neighbours are inserted here.
		int count = waveList.Count - 1;
		for(int i = waveNum + 1;i < waveManager.levels[levelNum].waves.Length;i++)
		{
			// A neighbour matches when it has the same moveStyle and the same start x and y after
			// each wave's mirror sign is applied. E.g. x 3 with moveXMirror and x -3 without it
			// both give -3. The scan stops at the first wave that differs.
			if(waveManager.levels[levelNum].waves[waveNum].moveStyle == waveManager.levels[levelNum].waves[i].moveStyle
				&& waveManager.levels[levelNum].waves[waveNum].enemyCount == 1
				&& waveManager.levels[levelNum].waves[waveNum].startPos.x * GetMirrorValue(waveManager.levels[levelNum].waves[waveNum].moveXMirror) ==
				waveManager.levels[levelNum].waves[i].startPos.x * GetMirrorValue(waveManager.levels[levelNum].waves[i].moveXMirror)
				&& waveManager.levels[levelNum].waves[waveNum].startPos.y * GetMirrorValue(waveManager.levels[levelNum].waves[waveNum].moveYMirror) ==
				waveManager.levels[levelNum].waves[i].startPos.y * GetMirrorValue(waveManager.levels[levelNum].waves[i].moveYMirror))
			{
				CopyWave(i, levelNum);
			}
			else
				break;
		}
		// Each earlier match is inserted at the same index, ahead of those already inserted. So
		// waves 3 and 4 before wave 5 end up as 3, 4, 5, the same order as in the source.
		for(int i = waveNum - 1; i >= 0;i--)
		{
			if(waveManager.levels[levelNum].waves[waveNum].moveStyle == waveManager.levels[levelNum].waves[i].moveStyle
				&& waveManager.levels[levelNum].waves[waveNum].enemyCount == 1
				&& waveManager.levels[levelNum].waves[waveNum].startPos.x * GetMirrorValue(waveManager.levels[levelNum].waves[waveNum].moveXMirror) ==
				waveManager.levels[levelNum].waves[i].startPos.x * GetMirrorValue(waveManager.levels[levelNum].waves[i].moveXMirror)
				&& waveManager.levels[levelNum].waves[waveNum].startPos.y * GetMirrorValue(waveManager.levels[levelNum].waves[waveNum].moveYMirror) ==
				waveManager.levels[levelNum].waves[i].startPos.y * GetMirrorValue(waveManager.levels[levelNum].waves[i].moveYMirror)
				)
			{
				CopyWave(i, levelNum, count);
			}
			else
				break;
		}
	}
	
	public int GetMirrorValue(bool mirror)
	{
		return mirror ? -1 : 1;
	}
	
	public void CopyWave(int indexOfWave, int indexOfLevel, int copyListIndex = -1)
	{
		LevelManager.Wave wave = waveManager.levels[indexOfLevel].waves[indexOfWave].Clone();
		wave.attackStyle = waveManager.levels[indexOfLevel].waves[indexOfWave].attackStyle.Clone();
		for(int i = 0; i < waveManager.levels[indexOfLevel].waves[indexOfWave].attackStyle.attackable.Length; i++)
		{
			wave.attackStyle.attackable[i] = waveManager.levels[indexOfLevel].waves[indexOfWave].attackStyle.attackable[i].Clone();
		}
		// The copy starts ungrouped, whatever the source wave had.
		wave.groupID = -1;
		
		// -1 appends the copy; any other value inserts it at that position.
		if(copyListIndex != -1)
		{
			waveList.Insert(copyListIndex, wave);
		}
		else
		{
			waveList.Add(wave);
		}
	}
	#endregion
	
	
	
	
	public void FindParametre()
	{
		int levelNumber = 8;
		
		for(int i = 0; i < waveManager.levels[levelNumber].waves.Length; i++)
		{
			if(waveManager.levels[levelNumber].waves[i].enemyType == EnemyGenerator.EnemyType.Alien1 )
			{
				// Logs 1-based wave numbers.
				print(i+1);
			}
		}
	}
	
	void ChangeWaveManagerParametre()
	{
		int levelNumber = 5;
		
		for(int i = 0; i < waveManager.levels[levelNumber].waves.Length; i++)
		{	
			if(waveManager.levels[levelNumber].waves[i].attackStyle.isSetableAttackStyle == true)
			{
			}
		}
	}
	
	void GetNames()
	{
		levels = new MultiDimensionalArray[waveManager.levels.Length];

		for(int i = 0; i < waveManager.levels.Length; i++)
		{
			levels[i] = new MultiDimensionalArray();
			levels[i].moveStyleNames = new string[waveManager.levels[i].waves.Length];
			for(int j = 0;j < waveManager.levels[i].waves.Length;j++)
			{
				// moveStyle is used as the index into MoveManager's style list.
				levels[i].moveStyleNames[j] = moveManager.moveControlStyleses[waveManager.levels[i].waves[j].moveStyle].moveStyleName;
			}
		}
	}
	
	/// <summary>
	/// Needs levels filled by GetNames first, and logs 1-based level and wave numbers.
	/// </summary>
	void FindMoveStyle(string moveStyleName)
	{
		for(int i = 0;i < levels.Length;i++)
		{		
			for(int j = 0; j < levels[i].moveStyleNames.Length;j++)
			{
				if(levels[i].moveStyleNames[j] == moveStyleName)
				{
					Debug.Log("LevelNumber : " + (i+1) + "Wave Number" + (j+1));
				}
			}
		}
	}
}
