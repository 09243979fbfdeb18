/*
 * Shell that flies a Bezier arc from its start point to where the main player stood when it
 * started, with its control points raised to y 290. It is removed once it drops below the bottom
 * edge of the bullet area.
 */
using UnityEngine;

public class BulletCannonControl : Bullet {
	public BezierCurve bezierCurveParam;
	
	private void Start(){
		bezierCurveParam.controlPoints = new Vector2[3];
		bezierCurveParam.endPoint = MainPlayerControls.instance.transform.position;
		bezierCurveParam.controlPoints[0] = new Vector2(bezierCurveParam.startPoint.x - 20.0f,290);
		bezierCurveParam.controlPoints[1] = new Vector2((bezierCurveParam.endPoint.x+bezierCurveParam.startPoint.x)/2.0f,290);
		bezierCurveParam.controlPoints[2] = new Vector2(bezierCurveParam.endPoint.x + 20.0f,290);
	}
	
	public override void Move(){
		bezierCurveParam.bezierTime += Time.deltaTime * speed;
		bezierCurveParam.bezierPos = Mathematics.BezierCurveMultiPoint(bezierCurveParam.bezierTime,bezierCurveParam.startPoint,bezierCurveParam.controlPoints,bezierCurveParam.endPoint);
		transform.position = new Vector3(bezierCurveParam.bezierPos.x, bezierCurveParam.bezierPos.y,20);
	}
	
	public override void CheckRectLimit(){
		// Only the bottom edge is checked, so the arc can rise past the top without being removed.
		if(this.transform.position.y < GameControlModel.bulletRectLimits.nY){
			Destroy(this.gameObject);
		}
	}
}
