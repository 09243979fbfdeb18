/*
 * Periodically slows the player. On each slow it saves the player's speed and attack interval and
 * attaches an effect object to the player. It applies mainPlayerSlowSpeed and a 0.4 s attack
 * interval, waits mainPLayerSlowTime seconds, then restores the saved values and removes the
 * effect.
 */
using UnityEngine;
using System.Collections;

public class WeaponElectricSlowDownControl : Weapon {
	public float mainPlayerSlowSpeed;
	public float mainPLayerSlowTime;
	public GameObject slowDownElectric;
	public void Start(){
		// Timer set here so the first slow waits a full interval.
		attackable.SetTimeInterval ();
	}
	public override void Attack(){
		if(attackable.attackTime < Time.time){
			// Run on the player, so the slow still ends if this weapon is destroyed meanwhile.
			if(MainPlayerControls.instance != null)
				MainPlayerControls.instance.StartCoroutine(StartAttack());
			attackable.SetTimeInterval();
		}
	}
	public IEnumerator StartAttack(){
		if(MainPlayerControls.instance == null)
			yield break;
		// Read when each slow begins; these are the values that slow restores at its end.
		float mainPlayerStartSpeed = MainPlayerControls.instance.speed;
		Vector2 mainPlayerStartAttackInterval = MainPlayerControls.instance.attackable.attackInterval; 
		GameObject instGO = (GameObject)Instantiate(slowDownElectric);
		instGO.transform.parent = MainPlayerControls.instance.transform;
		// Centred on the player, offset slightly on z.
		instGO.transform.localPosition = new Vector3(0, 0, -0.01f);
		MainPlayerControls.instance.speed = mainPlayerSlowSpeed;
		MainPlayerControls.instance.attackable.attackInterval = new Vector2(0.4f, 0.4f);
		yield return new WaitForSeconds(mainPLayerSlowTime);
		// If the player was destroyed during the wait, nothing is restored, but the effect object
		// is still destroyed.
		if(MainPlayerControls.instance != null){
			MainPlayerControls.instance.speed = mainPlayerStartSpeed;
			MainPlayerControls.instance.attackable.attackInterval = mainPlayerStartAttackInterval;
		}
		Destroy(instGO);
	}
}
