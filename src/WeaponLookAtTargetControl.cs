/*
 * Aims at the player. When canMove is set, Move rotates the parent toward the target. Each timed
 * Attack starts a burst of bulletCount bullets fired from this position, spaced by
 * bulletCountTimeInterval. Each bullet gets a hue shift and, if canChangeBulletDirection is set,
 * is pointed at the target.
 */
using UnityEngine;
using System.Collections;

public class WeaponLookAtTargetControl : Weapon {
	public bool canMove;
	public float hsvColorValue;
	public bool canChangeBulletDirection = true;
	void Start(){
		// Target is left unset if no player exists; Move and bullet steering both skip a null
		// target.
		if(MainPlayerControls.instance != null)
			attackable.target = MainPlayerControls.instance.transform;
		attackable.SetTimeInterval ();
	}
	public override void Move()
	{
		if(canMove && attackable.target != null)
			transform.parent.eulerAngles = new Vector3(transform.parent.eulerAngles.x, transform.parent.eulerAngles.y, (float) Mathematics.BetweenPointsToDegree2(attackable.target.position, transform.parent.position));
	}
	public override void Attack()
	{
		if(attackable.attackTime < Time.time && attackable.bulletType != BulletManager.EnemyBulletType.None){
			// The timer resets before the burst starts, so a burst longer than the interval can
			// overlap the next one.
			attackable.SetTimeInterval();
			StartCoroutine(StartAttack());
		}
	}
	public IEnumerator StartAttack(){
		// A count of 0 is rewritten to 1 permanently, so every burst fires at least once.
		if(attackable.bulletCount == 0)
			attackable.bulletCount = 1;
		for (int i = 0; i < attackable.bulletCount; i++) {
			GameObject bullet = BulletManager.instance.AIFire(this.transform.position, attackable.bulletType);
			// A missing bullet or target skips only the styling; the sound and wait still happen.
			if(bullet != null && attackable.target != null){
				bullet.renderer.material.SetFloat("_HueShift", hsvColorValue);
				Vector2 bulletDirection = Mathematics.BetweenPointsToDirection(attackable.target.position, this.transform.position, 1);
				if(canChangeBulletDirection){
					(bullet.transform.GetComponent (typeof(General)) as General).direction = new Vector3(bulletDirection.x, bulletDirection.y, 0);
					// Bullet sprite rotated to match its new direction, offset by 180.
					bullet.transform.eulerAngles = new Vector3(bullet.transform.eulerAngles.x, bullet.transform.eulerAngles.y, (float) Mathematics.BetweenPointsToDegree2(bulletDirection, new Vector2(0, 0)) + 180);
				}
			}
			if(!string.IsNullOrEmpty(attackable.bulletAudioName))
				AudioControls.instance.PlayOneShootAudio(attackable.bulletAudioName, 1f);
			yield return new WaitForSeconds(attackable.bulletCountTimeInterval);		
		}
	}
}
