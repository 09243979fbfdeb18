/*
 * Weapon that, each time its attack timer passes, turns its parent toward a point near the main
 * player's x at a height of about 110. It then waits a second, fires an air-explosion shell and
 * hands it that point, then turns back.
 */
using UnityEngine;
using System.Collections;

public class WeaponAirExplosionControl : Weapon {
	private float startRotation;
	
	public void Start(){
		startRotation = transform.parent.eulerAngles.z;
		attackable.SetTimeInterval();
	}
	
	public override void Attack(){
		if(attackable.attackTime < Time.time){
			StartCoroutine(DoAttack());
			attackable.SetTimeInterval();
		}
	}
	
	public IEnumerator DoAttack(){
		if(MainPlayerControls.instance == null){
			yield break;
		}
		
		float smoother = 0.0f;
		Vector2 targetMovePos = new Vector2(MainPlayerControls.instance.transform.position.x + Random.Range(-20.0f,20.0f), 110.0f + Random.Range(-20.0f,20.0f));
		double endRotation = Mathematics.BetweenPointsToDegree2(transform.position, targetMovePos) -180;
		
		// The parent's z reads back in 0 to 360, so subtracting 360 and taking % gives a value
		// from -360 to 0. For example, 300 reads as -60, and the turn stops when this value,
		// truncated to int, equals the truncated endRotation.
		while(((int)((transform.parent.eulerAngles.z - 360.0f) % 360.0f) -(int)endRotation) != 0){
			smoother += Time.deltaTime*speed;
			transform.parent.eulerAngles = new Vector3(0.0f,0.0f,Mathf.Lerp(startRotation,(float)endRotation,smoother));
			yield return 0;
		}
		
		yield return new WaitForSeconds(1.0f);
		AudioControls.instance.PlayOneShootAudio("WeaponAirExplosion", 1.0f);
		
		// Adding back the 180 taken off endRotation places the shell 30 units from the weapon on
		// the target's side.
		Vector2 bulletStartPos = Mathematics.DegreeToVector2(transform.parent.eulerAngles.z+180,30,(Vector2)transform.position);
		GameObject bullet = BulletManager.instance.AIFire(new Vector3(bulletStartPos.x,bulletStartPos.y,20.0f), attackable.bulletType);
		bullet.GetComponent<BulletAirExplosionParentControl>().targetMovePos = targetMovePos;
		
		yield return new WaitForSeconds(1.0f);
		
		smoother = 0.0f;
		// Turns back from endRotation to the rotation captured in Start, not to where the turn
		// began. It ends when Lerp reaches that rotation; the wrapped angle read back is never positive.
		while(smoother < 1.0f){
			smoother += Time.deltaTime*speed;
			transform.parent.eulerAngles = new Vector3(0.0f,0.0f,Mathf.Lerp((float)endRotation,startRotation,smoother));
			yield return 0;
		}
	}
}
