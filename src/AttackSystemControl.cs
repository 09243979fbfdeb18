/*
 * Fires an enemy's bullets on timers. Each Attackable entry in attackStyle holds its own next fire
 * time, and Update checks every entry each frame. Each due entry starts a coroutine that spawns a
 * burst of bullets through BulletManager. SetAttackStyle replaces the setup with a deep copy, so
 * per-enemy timers never write into the wave's shared configuration.
 */
using UnityEngine;
using System.Collections;

public class AttackSystemControl : MonoBehaviour, IAttack {
	
	[System.Serializable]
	public class AttackSystem:System.ICloneable
	{
		public enum ATTACK_BULLET_OPTIONS
		{
			DoNothing = 0,
			LookMainPlayer,
			SetSpecialAngle
		}
		
		public bool isSetableAttackStyle = false;
		public Attackable[] attackable;
		public ATTACK_BULLET_OPTIONS attackBulletOptions; 
		
		object System.ICloneable.Clone() { return this.Clone();}
		public AttackSystem Clone()
		{
			AttackSystem copy = (AttackSystem) this.MemberwiseClone();
			// Copies the array but not its elements, so SetAttackStyle and the wave editor also
			// clone each Attackable.
			copy.attackable = (Attackable[]) this.attackable.Clone();
			
			return copy;
		}
	}
	
	public AttackSystem attackStyle;
	
	public void Start () {
		// With no entries there is nothing to time, so the component turns itself off and Update
		// never runs.
		if(attackStyle.attackable.Length > 0)
		{
			for(int i = 0;i < attackStyle.attackable.Length; i++)
			{
				attackStyle.attackable[i].SetTimeInterval();
			}
		}
		else
		{
			enabled = false;
		}
	}
	
	public void Update () {
		Attack();
	}
	
	public void Attack()
	{
		for(int i = 0; i < attackStyle.attackable.Length; i++)
		{
			// A None bullet type never fires. Each burst runs in its own coroutine, so a Loop
			// entry whose interval is shorter than its burst can have two bursts running at once.
			if(attackStyle.attackable[i].attackTime < Time.time && attackStyle.attackable[i].bulletType != BulletManager.EnemyBulletType.None)
			{
				StartCoroutine(AttackCoroutine(i));
				switch(attackStyle.attackable[i].attackStyle)
				{

					case Attackable.ATTACK_STYLE.Loop:
						attackStyle.attackable[i].SetTimeInterval();
						break;
					case Attackable.ATTACK_STYLE.Once:
						// Infinity keeps the time check false, so a Once entry fires a single
						// burst.
						attackStyle.attackable[i].attackTime = Mathf.Infinity;
						break;
				}
			}	 
		}
	}
	
	public IEnumerator AttackCoroutine(int attakStyleIndex)
	{
		GameObject instgo = null;
		
		for(int j = 0;j < attackStyle.attackable[attakStyleIndex].bulletCount;j++)
		{
			instgo = BulletManager.instance.AIFire(transform.position, attackStyle.attackable[attakStyleIndex].bulletType);
			switch(attackStyle.attackBulletOptions)
			{

				case AttackSystem.ATTACK_BULLET_OPTIONS.LookMainPlayer:
					if(MainPlayerControls.instance != null)
					{
						// Without a main player the bullet keeps the direction it spawned with.
						instgo.GetComponent<Bullet>().direction = Mathematics.BetweenPointsToDirection(MainPlayerControls.instance.transform.position, transform.position, 1);
					}
					break;
				case AttackSystem.ATTACK_BULLET_OPTIONS.SetSpecialAngle:
					// Needs a MoveWayPointSystemControl on the same object. The angle is the
					// entry's angle plus the enemy's z rotation minus that component's
					// angleSensivity. It sets both the spawn point, which keeps the bullet's own
					// z, and the bullet's direction.
					Vector2 pos = Mathematics.DegreeToVector2(attackStyle.attackable[attakStyleIndex].bulletSpecialAngle + transform.eulerAngles.z - GetComponent<MoveWayPointSystemControl>().angleSensivity, 
						attackStyle.attackable[attakStyleIndex].bulletGeneratePosOffset.x, transform.position);
					instgo.transform.position = new Vector3(pos.x, pos.y, instgo.transform.position.z);
					instgo.GetComponent<Bullet>().direction = Mathematics.DegreeToVector2(attackStyle.attackable[attakStyleIndex].bulletSpecialAngle + transform.eulerAngles.z - GetComponent<MoveWayPointSystemControl>().angleSensivity, 
						1, new Vector2(0, 0));
					break;
			}
		
			yield return new WaitForSeconds(attackStyle.attackable[attakStyleIndex].bulletCountTimeInterval);
		}
	}
	
	public void SetAttackStyle(AttackSystem _attackStyle)
	{
		attackStyle = _attackStyle.Clone();
		for(int i = 0; i < _attackStyle.attackable.Length; i ++)
		{
			attackStyle.attackable[i] = _attackStyle.attackable[i].Clone();
		}
	}
	
}
