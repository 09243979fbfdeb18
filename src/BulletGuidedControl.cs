/*
 * Homing bullet that steers toward the main player's transform, or toward a fixed point set by
 * SetTargetIsPosition. Once it is within guideDistance horizontally it flies straight. It explodes
 * when it has neither a live transform target nor a fixed point.
 */
using UnityEngine;

public class BulletGuidedControl : Bullet {

	private double angle;
	public float guideDistance;
	private Vector3 targetDirection;
	private bool guideControl=true;
	public float directionSmoothAmount=0.6f;
	public Vector3 targetPos;
	public bool isTargetPos;
	
	private void Start(){
		if(!isTargetPos && MainPlayerControls.instance != null){
			target = MainPlayerControls.instance.transform;
		}
	}
	
	public override void Move(){
		if(target != null || isTargetPos){
			if(!isTargetPos){
				targetPos = target.position;
			}
			GuideControlSmooth();
		}else{
			Explode(true);
		}
	}
	
	private void GuideControl(){
		if(guideControl){
			angle = Mathematics.BetweenPointsToDegree2((Vector2)transform.position, (Vector2)targetPos);
			direction = (Vector3)Mathematics.DegreeToVector2(angle,1,new Vector2(0.0f,0.0f));
		}
		
		if(Mathf.Abs(transform.position.x-targetPos.x)<guideDistance){
			guideControl = false;
		}
		
		transform.position += new Vector3(direction.x,direction.y,0.0f) * speed * Time.deltaTime;
		transform.eulerAngles = Vector3.Lerp(transform.eulerAngles,new Vector3(0.0f,0.0f,(180+(float)Mathematics.BetweenPointsToDegree((Vector2)direction,new Vector2(0.0f,0.0f)))%360),Time.deltaTime*2);
	}
	
	private void GuideControlSmooth(){
		if(guideControl){
			targetDirection = (Vector3)Mathematics.BetweenPointsToDirection((Vector2)targetPos,(Vector2)transform.position,1);
			// The current heading is blended with the target heading. With direction (1,0), target
			// direction (0,1) and amount 0.6, the sum (1,0.6) normalizes to about (0.86,0.51).
			direction = direction + (targetDirection*directionSmoothAmount);
			direction = direction.normalized;
			transform.eulerAngles = new Vector3(0,0,((-180)+(float)Mathematics.BetweenPointsToDegree((Vector2)direction,new Vector2(0,0)))%360);
		}
		
		transform.position += new Vector3(direction.x,direction.y,0) * speed * Time.deltaTime;
		// Once this is cleared, steering never resumes, so the last heading is kept for the rest
		// of the flight.
		if(Mathf.Abs(transform.position.x-targetPos.x)<guideDistance){
			guideControl = false;
		}
	}
	
	/// <summary>
	/// Move checks isTargetPos first, so a point set here takes precedence over a player target set
	/// in Start.
	/// </summary>
	public void SetTargetIsPosition(Vector3 targetPos, Vector3 direction){
		this.isTargetPos = true;
		this.targetPos = targetPos;
		this.direction = direction;
	}
}
