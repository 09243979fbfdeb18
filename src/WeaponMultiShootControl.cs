/*
 * Overrides Update to run its own attack timer. Each attack opens two jaw transforms over about
 * 1/speed seconds, waits, and fires a fan of bulletAmount bullets. It then waits again and closes
 * the jaws.
 */
using UnityEngine;
using System.Collections;

public class WeaponMultiShootControl : Weapon {
	public float openAngle = 0f;
	public int bulletAmount = 0; 
	public float attackAngleOffset = 0;
	public Transform upperMouth;
	public Transform lowerMouth;
	public void Start(){
		attackable.SetTimeInterval ();
	}
	/// <summary>
	/// Drives only CheckAttackTime; the coroutine Attack below is a separate method, not the Weapon
	/// override.
	/// </summary>
	public override void Update(){
		CheckAttackTime();
	}
	public void CheckAttackTime(){
		if(attackable.attackTime < Time.time){
			StartCoroutine(Attack());
			// The timer resets right after the coroutine starts, so a long open-fire-close cycle
			// can overlap the next one.
			attackable.SetTimeInterval();
		}
	}
	public IEnumerator Attack(){
		AudioControls.instance.PlayOneShootAudio("WeaponMultiShoot", 1f);
		float smoother = 0;
		// The jaws open mirrored, lower to +openAngle and upper to -openAngle. The loop ends when
		// Lerp reaches openAngle; the angle read back can come out just below it.
		while(smoother < 1){
			smoother += Time.deltaTime*speed;
			lowerMouth.eulerAngles = new Vector3(lowerMouth.eulerAngles.x ,lowerMouth.eulerAngles.y,Mathf.Lerp(0,openAngle,smoother));
			upperMouth.eulerAngles = new Vector3(upperMouth.eulerAngles.x ,upperMouth.eulerAngles.y,Mathf.Lerp(0,openAngle * -1,smoother));
			yield return 0;
		}
		yield return new WaitForSeconds (1f);
		Fire ();
		yield return new WaitForSeconds (1f);
		smoother = 0;
		// Closing ends once the lower jaw's angle reads back as 0.
		while(lowerMouth.eulerAngles.z > 0){
			smoother += Time.deltaTime*speed;
			lowerMouth.eulerAngles = new Vector3(lowerMouth.eulerAngles.x ,lowerMouth.eulerAngles.y,Mathf.Lerp(openAngle,0,smoother));
			upperMouth.eulerAngles = new Vector3(upperMouth.eulerAngles.x ,upperMouth.eulerAngles.y,Mathf.Lerp(openAngle * -1,0,smoother));
			yield return 0;
		}
	}
	public void Fire(){
		Vector2 bulletDirection;
		GameObject bullet;
		// The spread covers both jaw angles plus attackAngleOffset.
		float totalOpenAngle = openAngle * 2 + attackAngleOffset;
		float upDown = 1;
		for (int i = 0; i < bulletAmount; i++) {
			if(i % 2 == 0)
				upDown = upDown * -1 ;
			// Bullets alternate around 180. With bulletAmount 5, openAngle 20 and offset 0, the
			// step is 40/4 = 10 and the angles come out 180, 170, 190, 200, 160. Max avoids
			// dividing by zero when bulletAmount is 1.
			bulletDirection = Mathematics.DegreeToVector2(((i + 1)/2) * totalOpenAngle / Mathf.Max(bulletAmount - 1, 1) * upDown + 180,1 ,new Vector2(0,0));
			// Spawned 25 units out along its direction.
			bullet = BulletManager.instance.AIFire(transform.position + new Vector3((bulletDirection * 25).x,(bulletDirection*25).y,0), attackable.bulletType);
			(bullet.transform.GetComponent (typeof(General)) as General).direction = new Vector3(bulletDirection.x, bulletDirection.y, 0);
		}
	}
}
