/*
 * Plays shieldAnimName on this object every shieldTimeInterval seconds of Time.time while the root
 * boss lives. The matching sound plays twice, 2.2 s apart, starting at once for animLaserShield
 * and after one second for animBossShield; other names play no sound.
 */
using UnityEngine;
using System.Collections;

public class BossShieldControls : AddedWeapons
{
	public float shieldTimeInterval;
	private float shieldTime;
	private BossControl bossControl;
	public string shieldAnimName;
	
	void Start () 
	{
		shieldTime = shieldTimeInterval + Time.time;
	}
	
	void Update () 
	{
		DoShield();
	}
	
	private void DoShield()
	{
		if(shieldTime < Time.time)
		{
			if(IsRootBossDead())
			{
				enabled = false;
				return;
			}
			
			switch(shieldAnimName)
			{
				case "animLaserShield":
					StartCoroutine(PlayAnimationAfterTime(0,"BossShield"));
					break;
				case "animBossShield":
					StartCoroutine(PlayAnimationAfterTime(1,"BossShield"));
					break;
			}
			shieldTime = shieldTimeInterval + Time.time;
			animation.Play(shieldAnimName);
		}
	}

	public IEnumerator PlayAnimationAfterTime(float waitTime, string animationName)
	{                                       
		yield return new WaitForSeconds(waitTime);
		AudioControls.instance.PlayOneShootAudio(animationName,1);
		
		yield return new WaitForSeconds(2.2f);
		
		AudioControls.instance.PlayOneShootAudio(animationName,1);
	}
}
