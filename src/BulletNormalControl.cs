/*
 * Straight-line bullet that turns once at start to face its direction and then moves along it at
 * speed per second.
 */
using UnityEngine;

public class BulletNormalControl : Bullet {

	public void Start () {
		transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,(float)Mathematics.BetweenPointsToDegree(new Vector2(0,0),new Vector2(direction.x,direction.y)));
	}
	
	public override void Move () {
		transform.position += direction * speed * Time.deltaTime;
	}
}
