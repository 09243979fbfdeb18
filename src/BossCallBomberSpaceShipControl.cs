/*
 * Calls in a bomber ship while the root boss lives. Every bomberSpaceShipTimeInterval seconds of
 * level time it spawns a SpaceShip5 at y 140 on a random side, gives it the FrontDirect move style
 * and replaces its attacks with one looping Bomber attack.
 */
using UnityEngine;

public class BossCallBomberSpaceShipControl : AddedWeapons
{
	public float bomberSpaceShipTimeInterval;
	private float bomberSpaceShipTime;
	
	void Start()
	{
		bomberSpaceShipTime = bomberSpaceShipTimeInterval + Time.timeSinceLevelLoad;
	}
	
	void Update()
	{
		CallBomberSpaceShip();
	}
	
	private void CallBomberSpaceShip()
	{
		if(bomberSpaceShipTime < Time.timeSinceLevelLoad)
		{
			if(IsRootBossDead())
			{
				enabled = false;
				return;
			}

			bomberSpaceShipTime = Time.timeSinceLevelLoad + bomberSpaceShipTimeInterval;
			
			bool moveTargetIsEnemy = false;
			
			// Random.Range(0,2) gives 0 or 1: 0 spawns at x=-290 with the move-target flag true,
			// and 1 spawns at x=290 with it false.
			int leftOrRightMultiply = Random.Range(0,2);
			
			if(leftOrRightMultiply == 0)
			{
				leftOrRightMultiply = -1;
				moveTargetIsEnemy = true;
			}
			
			GameObject temp = EnemyGenerator.instance.CreateEnemy(new Vector3(290 * leftOrRightMultiply , 140 , 20), EnemyGenerator.EnemyType.SpaceShip5, false);
			temp.GetComponent<MoveWayPointSystemControl>().SetMoveStyle(LevelManager.instance.moveManager.GetMoveStyleIdByName("FrontDirect"), moveTargetIsEnemy, false, 1);
			SetAttackStyle(temp.GetComponent<AttackSystemControl>());
		}
	}
	
	private void SetAttackStyle(AttackSystemControl attackSystemControl)
	{
		// Any existing attackables are replaced by a single looping entry firing one Bomber
		// bullet, with attackInterval set to 1 to 3.
		attackSystemControl.attackStyle.attackable = new Attackable[1];
		
		attackSystemControl.attackStyle.attackable[0] = new Attackable();
		attackSystemControl.attackStyle.attackable[0].attackStyle = Attackable.ATTACK_STYLE.Loop;
		attackSystemControl.attackStyle.attackable[0].bulletType = BulletManager.EnemyBulletType.Bomber;
		attackSystemControl.attackStyle.attackable[0].attackInterval = new Vector2(1,3);
		attackSystemControl.attackStyle.attackable[0].bulletCount = 1;
	}
}
