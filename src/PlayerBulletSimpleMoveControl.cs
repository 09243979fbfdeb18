/*
 * Player bullet that turns once at start to face its direction, then moves straight along it at
 * speed per second.
 */
using UnityEngine;

public class PlayerBulletSimpleMoveControl : Bullet {
	
	public void Start () {
		transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,(float)Mathematics.BetweenPointsToDegree(new Vector2(0,0),new Vector2(direction.x,direction.y)));
	}
	
	public override void Move () {
		transform.position += (speed * direction) * Time.deltaTime;
	}
}
