using UnityEngine;

/// <summary>
/// Shell that flies to a point about 110 units high near the player's x, then bursts into a fan of
/// split shots.
/// </summary>
public class BulletAirExplosionParentControl : Bullet {
	public Vector3 targetMovePos;
	private Vector3 startPos;
	private float smoother;
	
	public int bulletCountAirExplosion;
	public float openingDegree;
	private Vector2 airExplosinbulletDirection;
	
	public void Start(){
		startPos = transform.position;
		targetMovePos = new Vector3(MainPlayerControls.instance.transform.position.x + Random.Range(-20.0f,20.0f), 110.0f+Random.Range(-20.0f,20.0f));
		direction = (Vector3)Mathematics.BetweenPointsToDirection((Vector2)targetMovePos,(Vector2)startPos,1.0f);
	}
	
	public override void Move(){
		// The step is not scaled by deltaTime, so the distance covered depends on frame rate.
		transform.position += (direction * speed);
		
		// The distance is truncated to int, so the burst fires when the shell is under 2 units
		// from the target, or once a longer step has carried it past the target.
		if((int)Vector2.Distance(transform.position,targetMovePos) <= 1 || Vector3.Dot(targetMovePos - transform.position, direction) < 0){
			SplitAirExplosion();
			Destroy(this.gameObject);
		}
	}
	
	private void SplitAirExplosion(){
		GameObject bullet;
		float multiplier = 1;
		
		
		for(int i = 0; i < bulletCountAirExplosion ; ++i){
			bullet = BulletManager.instance.AIFire(transform.position, BulletManager.EnemyBulletType.AirExplosionSplit);
			// Shots fan out around 90° in alternating sides: i=0,1,2 give offsets 0, -1, +1 steps
			// of openingDegree/(count-1). A count of 1 fires its one shot straight up.
			airExplosinbulletDirection = Mathematics.DegreeToVector2(90.0f + (openingDegree/Mathf.Max(bulletCountAirExplosion-1,1))*multiplier*((i+1)/2),50.0f,new Vector2(0.0f,0.0f));
			
			bullet.rigidbody.velocity = new Vector3(airExplosinbulletDirection.x,airExplosinbulletDirection.y,0.0f);
			
			multiplier *= -1;
		}
	}
}
