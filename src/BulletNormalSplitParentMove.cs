/*
 * Bullet that flies straight for half a second, then replaces itself with
 * bulletCountSplitExplosion child bullets fanned around its heading.
 */
using UnityEngine;
using System.Collections;

public class BulletNormalSplitParentMove : Bullet {
	public int bulletCountSplitExplosion;
	public float angleInterval;
	
	public IEnumerator Start () {
		yield return new WaitForSeconds(0.5f);
		SplitChild();
		Destroy(this.gameObject);
	}

	public override void Move () {
		transform.position += (direction * speed) * Time.deltaTime;
	}
	
	public void SplitChild(){
		float multiplier = 1;
		GameObject bullet;
		BulletNormalSplitChildMove bulletSplit;
		Vector3 spawnStartPos = transform.position;
		for(int i = 0; i < bulletCountSplitExplosion ; ++i){
			bullet = BulletManager.instance.AIFire(transform.position, BulletManager.EnemyBulletType.NormalSplitChild);
			bulletSplit = bullet.GetComponent<BulletNormalSplitChildMove>();
			bulletSplit.direction = direction*1.0f;
			bulletSplit.bezierCurveParam.startPoint = (Vector2)spawnStartPos;
			// Offsets alternate sides: i = 0, 1, 2, 3 give 0, -1, +1 and -2 times angleInterval.
			// The end point lies 100 units out, and the one control point lies 75 units out at
			// twice that offset, so each child's path bends outward.
			bulletSplit.bezierCurveParam.endPoint = Mathematics.DegreeToVector2(Mathematics.BetweenPointsToDegree(Vector2.zero, (Vector2)direction) + angleInterval*multiplier*((i+1)/2),100,(Vector2)spawnStartPos);
			bulletSplit.bezierCurveParam.controlPoints = new Vector2[1];
			bulletSplit.bezierCurveParam.controlPoints[0] = Mathematics.DegreeToVector2(Mathematics.BetweenPointsToDegree(Vector2.zero, (Vector2)direction) + angleInterval*2*multiplier*((i+1)/2),75,(Vector2)spawnStartPos);
			bulletSplit.isDirectMove = false;
			multiplier *= -1;
		}
	}
}
