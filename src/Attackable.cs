/*
 * Holds one firing pattern of an enemy: its bullet type, burst size and spacing, and the delay
 * range that SetTimeInterval draws the next fire time from.
 */
using UnityEngine;

[System.Serializable]
public class Attackable:System.ICloneable
{
	public enum ATTACK_STYLE
	{
		Loop = 0, 
		Once,
	}

	public ATTACK_STYLE attackStyle;
	public BulletManager.EnemyBulletType bulletType;

	public int bulletCount=1;
	public float bulletCountTimeInterval;
	public Vector3 bulletGeneratePosOffset;
	
	public string bulletAudioName = string.Empty;
	
	public Vector2 attackInterval;
	[System.NonSerialized]
	public float attackTime;
	public float bulletSpecialAngle;

	[System.NonSerialized]
	public Transform target;

	
	object System.ICloneable.Clone() {return this.Clone();}
	
	public void SetTimeInterval()
	{
		// E.g. attackInterval (1, 3) at time 10 gives a next fire time between 11 and 13.
		attackTime = Random.Range(attackInterval.x, attackInterval.y) + Time.time;
	}
	
	public Attackable Clone() { return (Attackable) this.MemberwiseClone(); }
}
