/*
 * Drives a boss that bobs up and down, and on each weapon-level increase moves right until it
 * passes its starting x and stops there while a coroutine spawns waves of enemies, then glides to
 * a position for the new level. IncreaseWeaponLevel sets the Run status and starts
 * AttackEnemyCoroutine. Move is called each frame and acts on the shared currentStatus. The
 * coroutine ends by setting NewWeaponLevel, which Move turns back into plain Move once the boss is
 * near weaponLevelPositions[weaponLevel]. Every spawn goes through GenerateRandomSpaceShip, which
 * also places satellites and gives them an attack setup.
 */
using UnityEngine;
using System.Collections;

public class BossMoveAndComeBackControls : BossControl {	
	private float startXPos;
	private float runSpeed;
	private float weaponLevelMoveSpeed;
	private bool isEnemyAttackReady = true;
	
	public void Start(){
		base.Start();
		// Saved once so the Run status knows the x at which to stop.
		startXPos = transform.position.x;
		
		GenerateRandomSpaceShip(EnemyGenerator.EnemyType.Boss1SateliteGame);
	}
	
	public override void IncreaseWeaponLevel(int increaseAmount){
		weaponLevel += increaseAmount;
		currentStatus = STATUS.Run;
		
		// Each call starts another run of the wave coroutine.
		StartCoroutine(AttackEnemyCoroutine());
	}
	
	public override void Move(){
		switch(currentStatus){
		case STATUS.Move:
			// The vertical bob is the cosine of level time scaled by deltaTime and speed, so it
			// moves up and down with no sideways motion.
			transform.position += new Vector3(0.0f,Mathf.Cos(Time.timeSinceLevelLoad * 1) * Time.deltaTime * speed,0.0f);
			break;
			
		case STATUS.NewWeaponLevel:
			transform.position += new Vector3(0.0f,Mathf.Cos(Time.timeSinceLevelLoad * 1) * Time.deltaTime * speed,0.0f);
			
			// This is checked before this frame's step and on x alone, so the status changes once
			// the boss is within 2 units horizontally even if y still differs.
			// weaponLevelPositions needs an entry at index weaponLevel.
			if(Mathf.Abs(transform.position.x - weaponLevelPositions[weaponLevel].x) < 2.0f){
				currentStatus = STATUS.Move;
			}
			
			// Levels 3 and 6 would give 1 from level%3+1, so they are raised to 3. For example,
			// level 1 gives 2, level 2 gives 3 and level 4 gives 2.
			weaponLevelMoveSpeed = (weaponLevel==3 || weaponLevel==6) ? 3 : (weaponLevel%3+1);
			// The vector toward the target is normalized, so the boss moves at speed times this
			// multiplier per second however far away the target is.
			direction = (Vector3)(((Vector2)weaponLevelPositions[weaponLevel]-new Vector2(transform.position.x,transform.position.y)).normalized * speed * Time.deltaTime * weaponLevelMoveSpeed);
			transform.position += new Vector3(direction.x,direction.y,0.0f);
			break;
			
		case STATUS.Run:
			// Stop has no case in this switch, so once past the start x the boss holds still until
			// its status changes.
			if(transform.position.x > startXPos){
				currentStatus = STATUS.Stop;
			}else{
				transform.position += new Vector3(0.0f,Mathf.Cos(Time.timeSinceLevelLoad * 1) * Time.deltaTime * speed,0.0f);
				// The rightward speed cycles with level, since (weaponLevel-1)%3+1 gives 1, 2, 3
				// for levels 1 to 3 and again for 4 to 6. Level 2 moves 70 units per second and
				// level 4 moves 35.
				transform.position += new Vector3(1.0f , 0.0f, 0.0f) * Time.deltaTime * 35 * ((weaponLevel-1)%3+1);
			}
			break;
			
		case STATUS.Die:
			// A dying boss falls left and down at 80 units per second while turning 5 degrees per
			// second.
			transform.position += new Vector3(-1.0f, -0.5f, 0.0f) * Time.deltaTime * 80f;
			transform.eulerAngles += new Vector3(0.0f,0.0f, 5.0f) * Time.deltaTime;
			break;
		}
	}
	
	public IEnumerator AttackEnemyCoroutine(){
		yield return new WaitForSeconds(2.0f);
		
		isEnemyAttackReady = false;

		// Wave sizes scale with weaponLevel: level 2 sends 10 Alien1, then 2 Boss1Game, then 6
		// Alien3.
		int alien1Count 	 = weaponLevel * 5;
		for(int i = 0; i < alien1Count ; ++i){
			GenerateRandomSpaceShip(EnemyGenerator.EnemyType.Alien1);
			yield return new WaitForSeconds(0.2f);
		}
		
		int bossGameCount = weaponLevel % 3;
		// A remainder of 0 (levels 3 and 6) becomes 3, so this wave has 1 to 3 ships.
		bossGameCount = (bossGameCount==0)?3:bossGameCount;
		for(int i = 0; i < bossGameCount ; ++i){
			GenerateRandomSpaceShip(EnemyGenerator.EnemyType.Boss1Game);
			yield return new WaitForSeconds(Random.Range(1.0f,2.0f));
		}
		
		int alien3Count 	 = weaponLevel * 3;
		for(int i = 0; i < alien3Count ; ++i){
			GenerateRandomSpaceShip(EnemyGenerator.EnemyType.Alien3);
			yield return new WaitForSeconds(Random.Range (0.1f,0.4f));
		}
		
		// These are two bursts of four satellites 0.4 s apart, each followed by a 3 to 5 second
		// pause, the same at every level.
		for(int i = 0; i < 2 ; ++i){
			for(int j = 0; j < 4; ++j){
				GenerateRandomSpaceShip(EnemyGenerator.EnemyType.Boss1SateliteGame);
				yield return new WaitForSeconds(0.4f);
			}
			yield return new WaitForSeconds(Random.Range (3.0f,5.0f));
		}
		
		// A health bonus appears at x 290 after levels 2, 5 and 6 only.
		if(weaponLevel == 2 || weaponLevel == 5 || weaponLevel == 6){
			BonusManager.instance.GenerateBonus(BonusManager.BONUS.Health, new Vector3(290,Random.Range(-120,120),20.0f));
		}
		
		// Setting NewWeaponLevel hands control back to Move, which then glides the boss to the
		// next level position.
		currentStatus = Boss.STATUS.NewWeaponLevel;
		isEnemyAttackReady = true;
		SetMyWeaponLevel();
	}
		
	private void GenerateRandomSpaceShip(EnemyGenerator.EnemyType enemyType){
		GameObject enemySpaceShip;
		// z stays 20 for every spawn, and each case sets x and y as it needs.
		Vector3 generatePos = new Vector3(0,0,20);
		switch (enemyType){
		case EnemyGenerator.EnemyType.Alien1:
			enemySpaceShip = EnemyGenerator.instance.CreateEnemy(new Vector3(0,0,0),EnemyGenerator.EnemyType.Alien1);
			enemySpaceShip.GetComponent<MoveWayPointSystemControl>().SetMoveStyle(6, false, false, 1);
			break;
		case EnemyGenerator.EnemyType.Alien3:
			generatePos.x = Random.Range(-200,200);
			// Alien3 starts at a random integer x from -200 to 199 and at y +190 or -190. The
			// flags passed on depend on its side of 0 in x and which edge it starts on in y.
			generatePos.y = 190*(Random.Range(0,2)==0?-1:1);
			enemySpaceShip = EnemyGenerator.instance.CreateEnemy(generatePos,EnemyGenerator.EnemyType.Alien3);
			enemySpaceShip.GetComponent<MoveWayPointSystemControl>().SetMoveStyle(20, (generatePos.x>0)?false:true , (generatePos.y<0)?false:true, 3);
			break;
		case EnemyGenerator.EnemyType.AlienMine:
			generatePos.x = 290;
			generatePos.y = Random.Range(90,-90);
			EnemyGenerator.instance.CreateEnemy(generatePos, EnemyGenerator.EnemyType.AlienMine);
			break;
		case EnemyGenerator.EnemyType.Boss1Game:
			generatePos.x = 350;
			generatePos.y = Random.Range(90,-90);
			EnemyGenerator.instance.CreateEnemy(generatePos, EnemyGenerator.EnemyType.Boss1Game);
			break;
		case EnemyGenerator.EnemyType.Boss1SateliteGame:
			// The satellite is created at the default position and is then moved by
			// AddRandomMoveStyle.
			GameObject enemy = EnemyGenerator.instance.CreateEnemy(generatePos,EnemyGenerator.EnemyType.Boss1SateliteGame);
			AddRandomMoveStyle(9, enemy);
			AddRandomAttackStyle(enemy,enemyType);
			break;
		}
	}
	
	private void AddRandomMoveStyle(int moveStyle, GameObject ship){
		Vector3 generatePos = new Vector3(0,0,20);
		bool directStartLeft = false;
		bool directMoveUp;
		
		// Only style 9 is handled, and any other value leaves the ship where it was created.
		switch(moveStyle){
		case 9:
			generatePos.x = Random.Range(-65,205);
			// x is an integer from -65 to 204. Above -40 the start side is a coin toss, below -40
			// it is always left, and exactly -40 keeps false.
			if(generatePos.x < 205 && generatePos.x > -40){
				directStartLeft = (Random.Range(0,2))==0;
			}else if(generatePos.x < -40){
				directStartLeft = true;
			}
			generatePos.y = 190 * (Random.Range(0,2)==0?-1:1);
			directMoveUp = (generatePos.y == 190);
				ship.transform.position = generatePos;
				ship.GetComponent<MoveWayPointSystemControl>().SetMoveStyle(moveStyle,directStartLeft,directMoveUp,1);
		break;
		}
		
	}
	
	private void AddRandomAttackStyle(GameObject ship, EnemyGenerator.EnemyType enemyType){
		AttackSystemControl attackSystemControl;
		
		switch(enemyType){
		case EnemyGenerator.EnemyType.Boss1SateliteGame:
			attackSystemControl = ship.GetComponent<AttackSystemControl>();
			// This replaces the prefab's attack entries with one looping entry that fires two
			// guide rockets 0.1 s apart every 1 to 2 seconds, aimed at the main player.
			attackSystemControl.attackStyle.attackable = new Attackable[1];
			attackSystemControl.attackStyle.attackable[0] = new Attackable();
			attackSystemControl.attackStyle.attackable[0].attackStyle 				=	Attackable.ATTACK_STYLE.Loop;
			attackSystemControl.attackStyle.attackBulletOptions						=	AttackSystemControl.AttackSystem.ATTACK_BULLET_OPTIONS.LookMainPlayer;
			attackSystemControl.attackStyle.attackable[0].bulletType 	= BulletManager.EnemyBulletType.GuideRocket;
			attackSystemControl.attackStyle.attackable[0].attackInterval 	= new Vector2(1.0f,2.0f);
			attackSystemControl.attackStyle.attackable[0].bulletCount		= 2;
			attackSystemControl.attackStyle.attackable[0].bulletCountTimeInterval= 0.1f;
			break;			
		}
	}
}
