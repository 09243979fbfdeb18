using UnityEngine;

public class BulletNormalSplitChildMove : Bullet {
	public BezierCurve bezierCurveParam;
	public bool isDirectMove;
	
	public override void Move(){
		
		// The shot leaves the curve once it is within 1 unit of the end point, or the curve's time
		// has run out, and then keeps going along direction for good.
		if((Vector2.Distance(transform.position, bezierCurveParam.endPoint) < 1 || bezierCurveParam.bezierTime >= 1) && !isDirectMove){
			isDirectMove = true;
		}
		
		if(isDirectMove){
			DirectMove();
		}else{
			CurveMove();
		}
	}
	
	private void CurveMove(){
		// bezierTime goes up by deltaTime, so the curve takes about one second.
		bezierCurveParam.bezierTime += Time.deltaTime* 1;
		bezierCurveParam.bezierPos = Mathematics.BezierCurveMultiPoint(bezierCurveParam.bezierTime,bezierCurveParam.startPoint,bezierCurveParam.controlPoints,bezierCurveParam.endPoint);
		transform.position = new Vector3(bezierCurveParam.bezierPos.x, bezierCurveParam.bezierPos.y,20);
	}
	
	private void DirectMove(){
		transform.position += (direction * speed) * Time.deltaTime;
	}
}
