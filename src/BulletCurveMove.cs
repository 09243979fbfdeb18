/*
 * Bullet that follows a Bezier curve with two control points, set up at Start from its own
 * position and turned by angle degrees.
 */
using UnityEngine;

public class BulletCurveMove : Bullet {
	public BezierCurve bezierCurveParam;
	public double angle;
	private Vector3 normalizedPos;
	
	public void Start(){
		
		bezierCurveParam.startPoint = (Vector2)transform.position;
		// Every point is placed relative to the start. The end lies 180 units away at 180+angle
		// degrees, and the controls lie 50 units away at 20+angle and 150 units away at 90+angle.
		bezierCurveParam.endPoint = Mathematics.DegreeToVector2((180+angle)%360,180,(Vector2)transform.position);
		bezierCurveParam.controlPoints = new Vector2[2];
		bezierCurveParam.controlPoints[0] = Mathematics.DegreeToVector2((20+angle)%360,50,(Vector2)transform.position);
		bezierCurveParam.controlPoints[1] = Mathematics.DegreeToVector2((90+angle)%360,150,(Vector2)transform.position);
	}
	
	public override void Move(){
		// Dividing by 4 makes curve time reach 1 after 4 seconds.
		bezierCurveParam.bezierTime += Time.deltaTime/4;
		bezierCurveParam.bezierPos = Mathematics.BezierCurveMultiPoint(bezierCurveParam.bezierTime,bezierCurveParam.startPoint,bezierCurveParam.controlPoints,bezierCurveParam.endPoint);
		transform.position = new Vector3(bezierCurveParam.bezierPos.x, bezierCurveParam.bezierPos.y,20);
	}
	
	public void NormalizedMove(){
		bezierCurveParam.bezierTime += Time.deltaTime/4;
		bezierCurveParam.bezierPos = Mathematics.BezierCurveMultiPoint(bezierCurveParam.bezierTime,bezierCurveParam.startPoint,bezierCurveParam.controlPoints,bezierCurveParam.endPoint);
		// Moves a fixed speed per frame toward the curve point instead of snapping onto it.
		normalizedPos = (new Vector3(bezierCurveParam.bezierPos.x,bezierCurveParam.bezierPos.y,transform.position.z) - transform.position).normalized * speed;
		transform.position +=new Vector3(normalizedPos.x,normalizedPos.y,0);
	}
}
