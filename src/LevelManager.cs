/*
 * Spawns the current level's enemy waves over time. Update waits for the scheduled createTime,
 * then a coroutine creates the wave's enemies one by one, applies their move and attack setup,
 * registers bonus groups with BonusManager, advances activeWaveIndex and schedules the next wave.
 * levelNum is 1-based, so every lookup uses levelNum - 1. Level 11 is endless mode: it keeps
 * switching levelNum to other levels and raises strongOfEndless on each switch. A wave marked
 * stopCreating halts spawning until ContinueStopCreating is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LevelManager : MonoBehaviour {
	private int levelNum = 0;
	[System.NonSerialized]
	public int activeWaveIndex = 0;
	
	private float createTime =0f;
	
	public Level[] levels;
	private bool stopCreating;
	
	public MoveManager moveManager;
	public static LevelManager instance;
	
	[System.Serializable]
	public class Wave:System.ICloneable
	{
		public float followerEnemyCreateInterval;
		public int enemyCount = 1;
		public float createTime = 0;
		
		public int groupID = -1;
		
		public Vector3 startPos = new Vector3(0,0,20);
		
		public BonusManager.BONUS bonus;
		public EnemyGenerator.EnemyType enemyType;
		
		public bool stopCreating;
		
		
		public int moveStyle;
		public bool moveXMirror;
		public bool moveYMirror;
		public int moveRepeatCount = 1;

		public AttackSystemControl.AttackSystem attackStyle;

		public Wave()
		{
			attackStyle = new AttackSystemControl.AttackSystem();
		}
		
		
		object System.ICloneable.Clone() { return this.Clone();}
		
		/// <summary>
		/// A shallow copy that shares attackStyle with the original, which is why the copying code
		/// clones attackStyle and its entries separately.
		/// </summary>
		public Wave Clone() { return (Wave) this.MemberwiseClone(); }
	
	}
	[System.Serializable]
	public class Level
	{
		public string levelName;
		public Wave[] waves;
	}
	/// <summary>
	/// Ids for automatic score groups count down from 999, one per group, so each automatic group
	/// gets its own id.
	/// </summary>
	private int bonusScoreGroupId = 999;
	
	private bool isEnumCreateEnemyStart;
	
	
	// Endless Mode
	private int endlessLevelCounter = 0;
	public int [] endlessLevels;
	public float strongOfEndless = 0f;
	
	public bool isBossOnEndless = false;
	
	public void Awake()
	{
		instance = this;
	}
	public void Start () {
		int currentLevel = GameUserModel.currentLevelNum;
		if(currentLevel == 11)
		{
			SetRandomLevelNumForEndlessGame();
		}
		else
			levelNum = GameUserModel.currentLevelNum;
		if(levels.Length <= levelNum - 1)
		{
			Debug.LogWarning(levelNum + " Level Not Found !");
			enabled = false;
		}
	
		createTime+=levels[(this.levelNum-1)].waves[activeWaveIndex].createTime + Time.time;
	}
	
	public void Update () {
		// isEnumCreateEnemyStart allows a single spawn coroutine at a time. In endless mode a boss
		// wave sets isBossOnEndless, and no further wave starts while it stays true.
		if(activeWaveIndex < levels[(this.levelNum-1)].waves.Length && createTime <= Time.time && !stopCreating && !isEnumCreateEnemyStart)
		{
			if(GameUserModel.currentLevelNum != 11)
			{
				StartCoroutine(CreateAndPrepareEnemyCoroutine());
			}
			else
			{
				if(!isBossOnEndless)
				{
					StartCoroutine(CreateAndPrepareEnemyCoroutine());
				}
			}
			
		}
	}
	
	private IEnumerator CreateAndPrepareEnemyCoroutine()
	{
		isEnumCreateEnemyStart = true;
		GameObject instGO = null;
		// Waves that share a groupID also share one bonus group, registered when the first of them
		// spawns. A multi-enemy wave with no groupID gets a score-bonus group of its own.
		if(levels[(levelNum-1)].waves[activeWaveIndex].groupID != -1)
		{
			if(BonusManager.instance.IsGroupIdExist(levels[(levelNum-1)].waves[activeWaveIndex].groupID) ==  -1)
			{
				FindAndAddBonusGroup(levels[(levelNum-1)].waves[activeWaveIndex].groupID, levels[(levelNum-1)].waves[activeWaveIndex].bonus);
			}
		}
		else if(levels[(levelNum-1)].waves[activeWaveIndex].enemyCount > 1)
		{
			levels[(levelNum-1)].waves[activeWaveIndex].groupID = bonusScoreGroupId;
			FindAndAddBonusGroup(bonusScoreGroupId, (BonusManager.BONUS) Random.Range((int)BonusManager.BONUS.BonusScore0, (int)BonusManager.BONUS.BonusScore2));
		}
		
		if(GameUserModel.currentLevelNum == 11)
		{
			// In endless mode a Boss10 wave spawns nothing. A new level is picked instead, and its
			// wave 0 starts on the next Update, since createTime already lies in the past.
			if(EnemyGenerator.instance.IsEnemyTypeBoss(levels[(levelNum-1)].waves[activeWaveIndex].enemyType) == true && levels[(levelNum-1)].waves[activeWaveIndex].enemyType != EnemyGenerator.EnemyType.Boss10)
			{
				isBossOnEndless = true;
			}
			else if(levels[(levelNum-1)].waves[activeWaveIndex].enemyType == EnemyGenerator.EnemyType.Boss10)
			{
				SetRandomLevelNumForEndlessGame();
				isEnumCreateEnemyStart = false;		
				yield break;
			}
		}
		
		if(levels[(this.levelNum-1)].waves[activeWaveIndex].enemyType == EnemyGenerator.EnemyType.Meteor)
		{
			AudioControls.instance.PlayOneShootAudio("Alarm");
		}
		if(EnemyGenerator.instance.IsEnemyTypeBoss(levels[(levelNum-1)].waves[activeWaveIndex].enemyType) == true)
		{
			StartCoroutine(AudioControls.instance.BossAudioCoroutine());
		}
		
		for(int i = 0; i < levels[(levelNum-1)].waves[activeWaveIndex].enemyCount;i++)
		{
			instGO = EnemyGenerator.instance.CreateEnemy(levels[(levelNum-1)].waves[activeWaveIndex].startPos, levels[(levelNum-1)].waves[activeWaveIndex].enemyType, true);
			if(levels[(this.levelNum-1)].waves[activeWaveIndex].moveStyle != 0)
			{
				instGO.GetComponent<MoveWayPointSystemControl>().SetMoveStyle(levels[(levelNum-1)].waves[activeWaveIndex].moveStyle, 
				                                                              levels[(levelNum-1)].waves[activeWaveIndex].moveXMirror, 
				                                                              levels[(levelNum-1)].waves[activeWaveIndex].moveYMirror,
				                                                              levels[(levelNum-1)].waves[activeWaveIndex].moveRepeatCount);
			}
			if(levels[(this.levelNum-1)].waves[activeWaveIndex].attackStyle.isSetableAttackStyle == true && instGO.GetComponent<AttackSystemControl>() != null)
				instGO.GetComponent<AttackSystemControl>().SetAttackStyle(levels[(levelNum-1)].waves[activeWaveIndex].attackStyle);
			if(levels[(levelNum-1)].waves[activeWaveIndex].groupID != -1)
			{
				if(instGO.GetComponent<MoveWayPointSystemControl>() != null)
				{
					instGO.GetComponent<MoveWayPointSystemControl>().groupID = levels[(levelNum-1)].waves[activeWaveIndex].groupID;
				}
			}
			// There is no wait after the last enemy, so the next wave's delay counts from that
			// spawn.
			if(levels[(levelNum-1)].waves[activeWaveIndex].enemyCount - 1 > i)
			{
				yield return new WaitForSeconds(levels[(levelNum-1)].waves[activeWaveIndex].followerEnemyCreateInterval);
			}
		}
		
		
		activeWaveIndex++;
		if(activeWaveIndex < levels[(levelNum-1)].waves.Length)
		{
			// A stopCreating wave is not scheduled here. createTime keeps its old value until
			// ContinueStopCreating adds this wave's delay to it.
			stopCreating = levels[(levelNum-1)].waves[activeWaveIndex].stopCreating;
			
			if(!levels[(levelNum-1)].waves[activeWaveIndex].stopCreating)
			{
				createTime=Time.time+levels[(levelNum-1)].waves[activeWaveIndex].createTime;
			}
		}
		isEnumCreateEnemyStart = false;		
	}
	
	void FindAndAddBonusGroup(int groupId, BonusManager.BONUS bonus)
	{
		int count = 0;
		if(bonus != BonusManager.BONUS.BonusScore0 && bonus != BonusManager.BONUS.BonusScore1 && bonus != BonusManager.BONUS.BonusScore2)
		{
			// Counts the waves from the current one onward that share the group, multiplied below
			// by the current wave's enemyCount. E.g. three waves with groupID 4 and enemyCount 2
			// give a total of 6.
			for(int j = activeWaveIndex; j < levels[(levelNum-1)].waves.Length;j++)
			{
				if(levels[(levelNum-1)].waves[j].groupID == groupId)
				{
					count++;
				}
			}
		}
		else
		{
			count = 1;
			// A score bonus covers only this wave, and the id is used up so the next automatic
			// group gets a fresh one.
			bonusScoreGroupId--;
		}
		BonusManager.instance.SetNewGroupBonus(bonus, levels[(levelNum-1)].waves[activeWaveIndex].enemyCount * count , groupId);
	}
	
	public void ContinueStopCreating()
	{
		stopCreating = false;
		
		if(activeWaveIndex < levels[(levelNum-1)].waves.Length)
		{
			createTime += levels[(levelNum-1)].waves[activeWaveIndex].createTime;
		}
	}
	
	public void SetRandomLevelNumForEndlessGame()
	{
		// Takes the next entry of endlessLevels, then random levels 1 to 10 once the list runs
		// out, since integer Random.Range excludes 11.
		levelNum = endlessLevelCounter < endlessLevels.Length ? endlessLevels[endlessLevelCounter] : Random.Range(1, 11);
		endlessLevelCounter ++;
		strongOfEndless += 0.1f;
		activeWaveIndex = 0;
	}
}
