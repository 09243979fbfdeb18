using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Applies a player bullet's damage to what it hits on layers 10 and 11, ignoring contacts right of
/// x 245. A multi-laser shot damages each object at most once and is not exploded here, while other
/// shots explode on every such hit.
/// </summary>
public class PlayerBulletCollisionControls : MonoBehaviour {
	public BulletManager.PlayerBulletType playerBulletType;
	public List<Transform> damagedGameObjects = new List<Transform>();
	
	private void OnCollisionEnter(Collision collision){
		if(collision.gameObject.layer==10 || collision.gameObject.layer==11){
			if(collision.contacts[0].point.x >245){
				return;
			}
			Bullet bullet = this.GetComponent<Bullet>();
			bool isDamageEnd = false;
			switch(playerBulletType){
			case BulletManager.PlayerBulletType.MultiLaser:
				if(!damagedGameObjects.Contains(collision.transform)){
					damagedGameObjects.Add(collision.transform);
					isDamageEnd = DamageToEnemy(collision);
				}
				break;
			default:
				isDamageEnd = DamageToEnemy(collision);
				bullet.Explode(!isDamageEnd);
				break;
			}
		}
	}
	
	private bool DamageToEnemy(Collision collision){
		bool isDamageEnd = false;
		switch(collision.transform.tag){
		case "Meteor":
			// A meteor is passed the contact point as well as the damage.
			isDamageEnd = collision.transform.GetComponent<MeteorControl>().DamageMySelf(this.GetComponent<Bullet>().damage,collision.contacts[0].point);
			break;
		default:
			isDamageEnd = collision.transform.GetComponent<General>().DamageMySelf(this.GetComponent<Bullet>().damage,true);
			if(isDamageEnd == false){
				// When DamageMySelf returns false and the object has a Weapon or Boss component,
				// the boss-weapon sound plays.
				if(collision.transform.GetComponent<Weapon>() || collision.transform.GetComponent<Boss>()){
					AudioControls.instance.PlayOneShootAudio("BossWeapon", 1.0f);
				}
			}
			break;
		}
		
		return isDamageEnd;
	}
}
