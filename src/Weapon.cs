/*
 * Boss weapon part that marks itself as Weapon type at Awake. When it explodes it tells a
 * WeaponGrupControls two levels up to decrease its count, only once. It also adds a damage decal
 * to a BossControl three levels up, then destroys its parent object.
 */
using UnityEngine;

public class Weapon : Enemy
{
	private bool isWeaponCountDecreased;
	public Attackable attackable = new Attackable();

	public void Awake()
	{
		enemyType = EnemyGenerator.EnemyType.Weapon;
	}
	
	public override void Explode (bool showExplosion)
	{
		if(transform.parent.parent.GetComponent<WeaponGrupControls>() && !isWeaponCountDecreased)
		{
			isWeaponCountDecreased = true;
			transform.parent.parent.GetComponent<WeaponGrupControls>().DecreaseWeaponCount();
		}
		
		if(transform.parent.parent.parent.GetComponent<BossControl>())
		{
			transform.parent.parent.parent.GetComponent<BossControl>().InstantiateDamageVision(new Vector3(transform.position.x, transform.position.y, 20.49f));
		}
		
		base.Explode (showExplosion);
		Destroy(transform.parent.gameObject);
	}
	
	public override void CheckRectLimit ()
	{
	}
}
