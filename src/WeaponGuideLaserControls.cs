/*
 * Turns toward the player when idle. In the last second before the attack time, it plays a warning
 * animation and opens its cover once. At the attack time it fires guideRocketCount guided rockets
 * in a burst along its facing, holding its rotation until the burst ends. It then plays the cover
 * animation backwards to close it. The isAttackOn flag freezes turning, and isAttackStartAnimReady
 * limits the warning to once per cycle.
 */
using UnityEngine;
using System.Collections;

public class WeaponGuideLaserControls : Weapon {
	float rotaterController;
	float targetAngle;
	bool isAttackOn;
	public int guideRocketCount;
	public Transform weaponGuideLaserCover;
	bool isAttackStartAnimReady = true;
	void Start ()
	{
		attackable.target = MainPlayerControls.instance.transform;
		attackable.SetTimeInterval ();
	}
	public override void Move(){
		if(!isAttackOn)
			ChangeRotation();
	}
	/// <summary>
	/// Moves only vertically toward the target's y; the normalized vector is a unit up or down
	/// step, or zero when aligned.
	/// </summary>
	public void MovePos(){
		transform.position += (new Vector3(0, attackable.target.position.y - transform.position.y, 0).normalized) * Time.deltaTime * speed;
	}
	public void ChangeRotation(){
		targetAngle = (float) Mathematics.BetweenPointsToDegree2(transform.position, attackable.target.position) + 360;
		// Direction comes from the plain difference in 0..360, not the shortest way round. For
		// example, a target of 350 with current 10 turns positive.
		if(targetAngle % 360 - transform.eulerAngles.z > 0)
			rotaterController = 1;
		else
			rotaterController = -1;
		// Turning stops within 0.3 degrees of the target.
		if(Mathf.Abs(transform.eulerAngles.z - targetAngle + 360) % 360 > 0.3f)
			transform.eulerAngles += new Vector3(0, 0, rotaterController) * Time.deltaTime * speed;
	}
	public override void Attack(){
		if(attackable.attackTime < Time.time){
			StartCoroutine(Fire ());
			// Pushing attackTime ahead keeps the warning branch idle until near the next attack.
			// The warning flag stays false until Fire finishes.
			attackable.SetTimeInterval();
		}
		else if(attackable.attackTime < Time.time + 1 && isAttackStartAnimReady){
			isAttackStartAnimReady = false;
			transform.animation.Play("animGuideLaserAttackComing");
			weaponGuideLaserCover.animation["animWeaponGuideCover"].speed = 1;
			weaponGuideLaserCover.animation.Play("animWeaponGuideCover");
		}
	}
	public IEnumerator Fire(){
		isAttackOn = true;
		// Unit vector of the current facing, fixed for the whole burst.
		direction = (Vector3) Mathematics.DegreeToVector2(transform.eulerAngles.z, 1, new Vector2(0,0));
		int i = 0;
		while(i < guideRocketCount){
			GameObject bullet = BulletManager.instance.AIFire(new Vector3(transform.position.x, transform.position.y,20.2f), BulletManager.EnemyBulletType.MiniGuideRocket);
			// Each rocket aims 300 units ahead along the facing, scattered by up to 25 on x and y.
			bullet.GetComponent<BulletGuidedControl>().SetTargetIsPosition(direction * 300 + transform.position + new Vector3(Random.Range(-25f, 25f),Random.Range(-25f, 25f),0), 
			                                                               new Vector3(Random.Range(-0.5f, 0f), Random.Range(-1f, 1f)));	
			AudioControls.instance.PlayOneShootAudio("WeaponGuideLaserRocket", 1f);
			// Rockets are spaced 0.1–0.2 s apart.
			yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
			i++;
		}
		yield return new WaitForSeconds(1f);
		isAttackOn = false;
		isAttackStartAnimReady = true;
		weaponGuideLaserCover.animation["animWeaponGuideCover"].speed = -1;
		// A speed of -1 with time set to the clip length plays the cover animation from end to
		// start, closing it.
		weaponGuideLaserCover.animation["animWeaponGuideCover"].time = weaponGuideLaserCover.animation["animWeaponGuideCover"].length;
		weaponGuideLaserCover.animation.Play("animWeaponGuideCover");
	}
}
