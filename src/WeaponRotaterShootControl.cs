/*
 * Sweeps the parent back and forth and fires a bullet each time the timer elapses. The bullet is
 * aimed opposite the current sweep angle and spawned 25 units out.
 */
using UnityEngine;

public class WeaponRotaterShootControl : Weapon {
	public float angleOfRotation;
	public override void Attack()
	{
		// Set on every call regardless of the timer; angleOfRotation 60 sweeps between -30 and 30
		// degrees.
		transform.parent.eulerAngles = new Vector3(0,0,Mathf.Sin(Time.time) * angleOfRotation/2);
		if(attackable.attackTime < Time.time){
			Vector2 bulletDirection = Mathematics.DegreeToVector2(transform.parent.eulerAngles.z + 180 ,1 ,new Vector2(0,0));
			GameObject bullet = BulletManager.instance.AIFire(transform.position + new Vector3((bulletDirection * 25).x,(bulletDirection*25).y ,0), attackable.bulletType);
			(bullet.transform.GetComponent (typeof(General)) as General).direction = new Vector3(bulletDirection.x, bulletDirection.y, 0);
			attackable.SetTimeInterval();
		}
	}
}
