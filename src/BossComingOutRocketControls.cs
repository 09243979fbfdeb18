/*
 * While the root boss lives, fires one ComingOutRocket from x=295 at a random y every
 * comingOutRocketTimeInterval seconds of level time.
 */
using UnityEngine;

public class BossComingOutRocketControls : AddedWeapons
{
	private float comingOutRocketTime;
	public float comingOutRocketTimeInterval;
	
	void Start()
	{
		comingOutRocketTime = comingOutRocketTimeInterval + Time.timeSinceLevelLoad;
	}
	
	void Update()
	{
		DoComingOutRocket();
	}
	
	private void DoComingOutRocket()
	{
		if(comingOutRocketTime < Time.timeSinceLevelLoad)
		{
			if(IsRootBossDead())
			{
				enabled = false;
				return;
			}
			comingOutRocketTime = Time.timeSinceLevelLoad + comingOutRocketTimeInterval;
			
			// The integer Random.Range gives y from -100 to 99.
			BulletManager.instance.AIFire(new Vector3(295, Random.Range(-100,100), 20), BulletManager.EnemyBulletType.ComingOutRocket);
		}
	}
}
