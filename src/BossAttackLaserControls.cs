/*
 * Boss laser weapon. When the attack timer passes, Attack starts a cycle: fade a light out, grow
 * the beam, hold it two seconds, shrink it and fade the light back in. While the beam flag is set,
 * a second coroutine casts rays along it every frame and damages each Ally it hits. Explode also
 * destroys the laser effect object.
 */
using UnityEngine;
using System.Collections;

public class BossAttackLaserControls : Weapon
{
    public GameObject lightEffectGO;
	public float laserDamagePerFrame;
	[System.NonSerialized]public bool isAttackLaserEnable;
	public Transform laserAttackEffect;
	public GameObject laserStartEffect;
	
	void Start()
	{
        attackable.SetTimeInterval();
    }
	
	public override void Attack()
	{
		// Compared against Time.time; SetTimeInterval schedules the next cycle right after this
		// one starts.
		if(attackable.attackTime < Time.time)
		{
			StartCoroutine(AttackCoroutine());
			attackable.SetTimeInterval();
		}
	}
	
	public override void Explode(bool showExplosion)
	{
		base.Explode(showExplosion);
		// The laser effect object is destroyed alongside the weapon's parent.
		Destroy(laserAttackEffect.gameObject);
	}
	
	IEnumerator AttackCoroutine()
	{
		AudioControls.instance.PlayOneShootAudio("Boss7Laser",1);
		
		float smoother = 0;
		Transform laserAttackEffectMain = laserAttackEffect.GetChild(0).GetChild(0);
		
		GameObject instGO = (GameObject)Instantiate(laserStartEffect, laserAttackEffect.position, Quaternion.Euler(0,0,0));
		instGO.transform.localScale = new Vector3(80,80,80);
		instGO.transform.parent = gameObject.transform.parent;
		
		Color startColor = lightEffectGO.renderer.material.color;
		Color endColor = new Color(startColor.r,startColor.g,startColor.b,0);
		
		// smoother grows by deltaTime, so the light reaches alpha 0 after about one second and the
		// loop ends.
		while(lightEffectGO.renderer.material.color.a > endColor.a)
		{
			smoother += Time.deltaTime;
			lightEffectGO.renderer.material.color = Color.Lerp(startColor,endColor,smoother);
			yield return 0;
		}
		
		// The beam starts at zero width, and its pivot child is reset to full width before the
		// rays begin.
		laserAttackEffect.transform.localScale = new Vector3(0,1,1);
		
		Transform pivotEnd = laserAttackEffect.GetChild(0);
		pivotEnd.localScale = new Vector3(1,1,1);
		
		smoother = 0;
		
		// Rays start while the beam is still growing, so the damaged length follows the visible
		// length.
		isAttackLaserEnable = true;
		StartCoroutine(SendRayForAttackCoroutine());
		
		float smotherValue;
		// Width and main alpha ramp from 0 to 1 over about one second.
		while(laserAttackEffect.localScale.x < 1)
		{
			smoother += Time.deltaTime;
			
			smotherValue = Mathf.Lerp(0,1,smoother);
			
			laserAttackEffect.localScale = new Vector3(smotherValue, laserAttackEffect.localScale.y , 1);
			
			laserAttackEffectMain.renderer.material.color = new Color(1,1,1,smotherValue);
			
			yield return 0;
		}
		
		yield return new WaitForSeconds(2);
		
		pivotEnd.localScale = new Vector3(1,1,1);
		smoother = 0;
		// Shrinks the pivot child, not the parent, from 1 to 0 over about a second; the rays stop
		// only after it reaches 0.
		while(pivotEnd.localScale.x > 0)
		{
			smoother += Time.deltaTime;
			
			smotherValue = Mathf.Lerp(1, 0, smoother);
			
			pivotEnd.localScale = new Vector3(smotherValue , pivotEnd.localScale.y , 1);
			
			laserAttackEffectMain.renderer.material.color = new Color(1,1,1,smotherValue);
			
			yield return 0;
		}
		
		isAttackLaserEnable = false;
		
		smoother = 0;
		
		// Fades the light back in to its starting alpha.
		while(lightEffectGO.renderer.material.color.a < startColor.a)
		{
			smoother += Time.deltaTime;
			lightEffectGO.renderer.material.color = Color.Lerp(endColor,startColor,smoother);
			yield return 0;
		}
	}
	
	IEnumerator SendRayForAttackCoroutine()
	{
		Transform laserAttackEffectMain = laserAttackEffect.GetChild(0).GetChild(0);
		Vector3 rayFrom;
		
		while(isAttackLaserEnable)
		{
			// The origin is the main beam's centre x plus half its world width, at z 20, and the
			// ray is cast leftward for that width.
			rayFrom.x = laserAttackEffectMain.position.x + laserAttackEffectMain.lossyScale.x / 2;
			rayFrom = new Vector3( rayFrom.x , laserAttackEffectMain.position.y , 20);
			// Zero or negative width skips the cast for this frame.
			if(laserAttackEffectMain.lossyScale.x <= 0)
			{
				yield return 0;
			}
			else
			{
				// Every Ally-tagged hit takes laserDamagePerFrame through its Unit once per frame,
				// so total damage grows with frame count.
				foreach(RaycastHit h in Physics.RaycastAll(rayFrom, new Vector3(-1,0,0),laserAttackEffectMain.lossyScale.x))
				{
					if(h.collider.gameObject.tag == "Ally")
					{
						h.collider.gameObject.GetComponent<Unit>().DamageMySelf(laserDamagePerFrame);
					}
				}
				yield return 0;
			}
		}
	}
}
