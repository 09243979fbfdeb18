/*
 * Boss add-on weapon base: caches a BossControl at Awake, and IsRootBossDead treats a missing one
 * as dead and disables itself.
 */
using UnityEngine;

public class AddedWeapons : Inheritances
{
	private BossControl rootBossControl;
	
	void Awake()
	{
		rootBossControl = EnemyGenerator.instance.FindRootOfBossControl(transform);
	}
	
	public bool IsRootBossDead()
	{
		if(rootBossControl == null)
		{
			enabled = false;
			return true;
		}
		
		return rootBossControl.isDead;
	}
}
