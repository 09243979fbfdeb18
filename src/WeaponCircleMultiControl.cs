/*
 * Move spins the parent at a steady rate. Each timed Attack fires a ring of bulletCount bullets,
 * spawned on a circle of radius bulletGeneratePosOffset.x, with every second bullet tinted green.
 */
using UnityEngine;

public class WeaponCircleMultiControl : Weapon {
	public float bulletCount;
	Vector2 bulletStartPos;
	public override void Move()
	{
		transform.parent.eulerAngles = transform.parent.eulerAngles + new Vector3(0, 0, 1) * Time.deltaTime * speed;
	}
	public override void Attack()
	{
		if(attackable.attackTime < Time.time){
			AudioControls.instance.PlayOneShootAudio("WeaponCircleFire", 1f);
			for(int i = 0; i < bulletCount; i++){
				// Evenly spaced slots; with bulletCount 8 the angles are 0, 45, 90 … 315.
				bulletStartPos = Mathematics.DegreeToVector2((float) i*360/bulletCount, attackable.bulletGeneratePosOffset.x, transform.position);
				GameObject bullet = BulletManager.instance.AIFire(new Vector3(bulletStartPos.x, bulletStartPos.y, 20), attackable.bulletType);
				bullet.GetComponent<BulletCurveMove>().angle = i*360.0/bulletCount;
				// Marks odd indices 1, 3, 5 …
				if((i+1)%2==0){
					bullet.renderer.material.color = Color.green;
				}
			}
			attackable.SetTimeInterval();
		}
	}
}
