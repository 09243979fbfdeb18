using UnityEngine;

/// <summary>
/// Orbits its followed object by one degree every 0.01 s of level time and explodes if the object
/// is gone.
/// </summary>
public class Boss1SateliteControl : Enemy
{
	private Transform followedObj;
	public double angleOfFollowedObj;
	public float distanceOfFollowedObj;
	private Vector3 moveTargetPoint;
	private float changeAngleTime;
	
	public override void Move()
	{
		if(followedObj != null)
		{
			moveTargetPoint = (Vector3)Mathematics.DegreeToVector2(angleOfFollowedObj,distanceOfFollowedObj, followedObj.position);
			moveTargetPoint.z = 20;
			
			// One step for each 0.01 s of level time since the last frame, however long the frame.
			while(changeAngleTime < Time.timeSinceLevelLoad)
			{
				angleOfFollowedObj++;
				angleOfFollowedObj %= 360;
				changeAngleTime+=0.01f;
			}
			
			transform.position = Vector3.Lerp(transform.position,moveTargetPoint, Time.deltaTime * speed);
		}
		else
		{
			Explode(true);
		}
	}

	public override bool DamageMySelf (float damage, bool callExplode = true)
	{
		// Later hits on a dead satellite still report death; its loss is reported only once.
		bool wasDead = this.isDead;
		bool isDead = base.DamageMySelf(damage, callExplode);
		if(isDead && !wasDead)
		{
			// Assumes the followed object has a Boss1Control, since it reports its loss to that to
			// re-space the rest.
			followedObj.GetComponent<Boss1Control>().IncOrDecCurrentOnSateliteCount(-1,this);
		}
		return isDead;
	}
	
	public override void CheckRectLimit ()
	{
	}
	
	public void SetFollowedObject(Transform _followedObj)
	{
		followedObj = _followedObj;
		changeAngleTime = Time.timeSinceLevelLoad;
	}
}
