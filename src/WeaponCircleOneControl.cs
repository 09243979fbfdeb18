/*
 * Spins the parent like the multi-shot circle weapon, but fires one bullet per timed Attack. Each
 * shot advances both the spawn slot and the bullet heading by 360/bulletCount.
 */
using UnityEngine;

public class WeaponCircleOneControl : Weapon {
	public float bulletCount;
	Vector2 bulletStartPos;
	double angleOfBullet;
	int counter = 0;
	public override void Move()
	{
		transform.parent.eulerAngles = transform.parent.eulerAngles + new Vector3(0, 0, 1) * Time.deltaTime * speed;
	}
	public override void Attack()
	{
		if(attackable.attackTime < Time.time){
			// With bulletCount 6, counter 0, 1, 2 … picks slots at 0, 60, 120 … 300, then wraps.
			bulletStartPos = Mathematics.DegreeToVector2((float) (counter%bulletCount)*360/bulletCount, attackable.bulletGeneratePosOffset.x, transform.position);
			GameObject bullet = BulletManager.instance.AIFire(new Vector3(bulletStartPos.x, bulletStartPos.y, 20), attackable.bulletType);
			bullet.GetComponent<BulletCurveMove>().angle = angleOfBullet;
			// Every second shot gets a hue shift of 0.6.
			if((counter + 1)%2==0){
				bullet.renderer.material.SetFloat("_HueShift", 0.6f);
			}
			attackable.SetTimeInterval();
			// bulletCount is a float, so the step isn't integer-truncated; % keeps the heading
			// below 360.
			angleOfBullet += 360/bulletCount;
			angleOfBullet = angleOfBullet%360;
			counter += 1;
		}
	}
}
