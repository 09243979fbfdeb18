/*
 * Boss base that tracks a weapon level. Each change marks the boss NewWeaponLevel and switches on
 * only the children named for that level; CheckRectLimit is left empty.
 */
using UnityEngine;

public class Boss : Enemy
{
	public enum STATUS
	{
		Move,
		Die,
		Run,
		NewWeaponLevel,
		Stop,
	}
	
	[System.NonSerialized]public int weaponLevel;
	public Vector2[] weaponLevelPositions;

	public STATUS currentStatus;
	public Transform damageVisionMainGO;
	
	public virtual void IncreaseWeaponLevel(int increaseAmount)
	{
		weaponLevel += increaseAmount;
		SetMyWeaponLevel();
	}
	
	public virtual void SetMyWeaponLevel()
	{
		currentStatus = STATUS.NewWeaponLevel;
		
		for (int i = 0; i < transform.childCount; i++) 
		{
			// Children whose names lack WeaponLevel keep their active state, and every other
			// WeaponLevel child is switched off.
			if(transform.GetChild(i).name.Contains("WeaponLevel" + weaponLevel))
			{
				transform.GetChild(i).gameObject.SetActiveRecursively(true);
			}
			else if(transform.GetChild(i).name.Contains("WeaponLevel"))
			{
				transform.GetChild(i).gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public override void CheckRectLimit ()
	{
	}
}
