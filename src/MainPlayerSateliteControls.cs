/*
 * A satellite that orbits the main player at angleOfFollowedObj and distanceOfFollowedObj. It
 * fires simple bullets on its attack timer and tells BonusManager when it is destroyed, so the
 * remaining satellites can be spaced again.
 */
using UnityEngine;

public class MainPlayerSateliteControls : UnitAttackable {

	public float angleOfFollowedObj;
	private float changeAngleTime=0;
	private Transform followedObj;
	
	public Transform healthBar;
	public float startHealth;
	
	private Vector3 moveTargetPoint;
	
	
	public float distanceOfFollowedObj;
	
	void Start(){
		startHealth=health;
		attackable.SetTimeInterval();
		changeAngleTime=Time.timeSinceLevelLoad;
		
		followedObj=MainPlayerControls.instance.transform;
	}
	
	public override void Move(){
		
		if(followedObj!=null){
			
			moveTargetPoint=(Vector3)Mathematics.DegreeToVector2(angleOfFollowedObj,distanceOfFollowedObj,(Vector2)followedObj.position);
			moveTargetPoint.z=20;
			
			// The angle advances one degree for each 0.01 s of level time, which is 100 degrees
			// per second. A 0.05 s frame, for example, adds five degrees in one pass.
			while(changeAngleTime<Time.timeSinceLevelLoad){
				angleOfFollowedObj++;
				angleOfFollowedObj%=360;
				changeAngleTime+=0.01f;
			}
			
			transform.position=Vector3.Lerp(transform.position,moveTargetPoint,Time.deltaTime*speed);
		}
		else{
			
			// Once the player is gone, the satellite destroys itself.
			Explode(true);
		}
	}
	
	public override void Attack(){
		if(attackable.attackTime<Time.time){

			BulletManager.instance.PlayerFire(transform.position,BulletManager.PlayerBulletType.Simple);
			attackable.SetTimeInterval();
		}
	}
	
	public override bool DamageMySelf(float damage, bool callExplode=true){
		
		// Explosion is always requested, whatever callExplode holds.
		bool isExploded=base.DamageMySelf(damage,true);
		
		GUIManager.instance.SetHealthBar(healthBar,health,startHealth);
		
		if(isExploded){
			BonusManager.instance.IncOrDecCurrentOnSateliteCount(-1,this);
		}
		
		return isExploded;
	}
	
	public override void CheckRectLimit(){
		
	}
}
