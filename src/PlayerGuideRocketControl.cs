/*
 * Player rocket that flies straight until a trigger overlap with an Enemy- or Boss-tagged object
 * gives it a target. It then steers by adding 8 percent of the target heading to its direction
 * each frame.
 */
using UnityEngine;

public class PlayerGuideRocketControl : Bullet {
	private double angle;
	public float guideDistance;
	private Vector3 targetDirection;
	public float directionSmoothAmount=0.08f;
	
	public void Start(){
		AudioControls.instance.PlayOneShootAudio("Rocket", 1);
	}
	
	public override void Move(){
		if(target == null){
			transform.position += (direction * Time.deltaTime * speed);
		}else{
			targetDirection = (Vector3)Mathematics.BetweenPointsToDirection((Vector2)target.position,(Vector2)transform.position,1);
			direction = direction + (targetDirection*directionSmoothAmount);
			direction = direction.normalized;
			transform.position += new Vector3(direction.x,direction.y,0) * speed * Time.deltaTime;
			transform.eulerAngles = new Vector3(0,0,((-180)+(float)Mathematics.BetweenPointsToDegree((Vector2)direction,new Vector2(0,0)))%360);
		}
	}
	
	public void OnTriggerEnter(Collider other){
		// A target is only picked while none is held, so the first tagged object is kept.
		if(target == null){
			if(other.tag == "Enemy" || other.tag == "Boss"){
				target = other.transform;
			}
		}
	}
}
