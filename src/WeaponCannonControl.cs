/*
 * Turns the parent toward a point at height 290, halfway in x between this weapon and the player.
 * It then fires one cannon bullet and turns back to its starting angle. Attack runs only when the
 * timer has elapsed and a bullet type is set.
 */
using UnityEngine;
using System.Collections;

public class WeaponCannonControl : Weapon {
	float startRotation;
	public void Start(){
		attackable.SetTimeInterval ();
		// Captured once, so both turns in DoAttack lerp from and back to the angle the parent had
		// at Start.
		startRotation = transform.parent.eulerAngles.z;
	}
	public override void Attack(){
		if(attackable.attackTime < Time.time && attackable.bulletType != BulletManager.EnemyBulletType.None){
			// The timer is reset before the coroutine starts, so later Attack calls can't start
			// another turn until the next interval.
			attackable.SetTimeInterval();
			StartCoroutine(DoAttack());
		}
	}
	public IEnumerator DoAttack(){
		if(MainPlayerControls.instance == null)
			yield break;
		float smoother = 0;
		double endRotation = Mathematics.BetweenPointsToDegree2(transform.position, new Vector2((transform.position.x+MainPlayerControls.instance.transform.position.x)/2,290)) - 180;
		// eulerAngles.z reads back in 0..360, so subtracting 360 and taking % gives -360..0; for
		// example, 350 becomes -10, compared as an integer with the truncated target.
		while((int)((transform.parent.eulerAngles.z - 360)%360) != ((int) endRotation)){
			smoother += Time.deltaTime*speed;
			transform.parent.eulerAngles = new Vector3(0,0,Mathf.Lerp(startRotation, (float)endRotation, smoother));
			yield return 0;
		}
		yield return new WaitForSeconds(1f);
		AudioControls.instance.PlayOneShootAudio("BulletCannon", 1f);
		GameObject bullet = BulletManager.instance.AIFire(this.transform.position, attackable.bulletType);
		// The bullet's curve begins at the muzzle position at the moment of firing.
		bullet.GetComponent<BulletCannonControl>().bezierCurveParam.startPoint = this.transform.position;
		yield return new WaitForSeconds(1f);
		smoother = 0;
		// Ends when Lerp reaches the start angle; the wrapped angle read back is never positive.
		while(smoother < 1){
			smoother += Time.deltaTime*speed;
			transform.parent.eulerAngles = new Vector3(0,0,Mathf.Lerp((float)endRotation, startRotation, smoother));
			yield return 0;
		}
	}
}
