/*
 * Gives score bonuses an arcing entry. Start picks an end point and one control point relative to
 * the spawn position, and Move follows the Bezier curve from Mathematics while the state is Curve.
 * Within 10 units of the end point, it hands over to the base drift and homing behaviour.
 */
using UnityEngine;

public class BonusScoreControls : BonusControl
{
    public BezierCurve bezierCurveParam;

    /// <summary>
    /// The curve is set up before base.Start records the homing speed.
    /// </summary>
    public void Start()
    {
        SetStartMoveOptions();
        base.Start();
    }

    public override void Move()
    {
        switch (currentMoveStatus)
        {
            case MOVE_STYLE.Curve:
                {
                    bezierCurveParam.bezierTime += Time.deltaTime * 1.0f;
                    bezierCurveParam.bezierPos = Mathematics.BezierCurveMultiPoint(bezierCurveParam.bezierTime, bezierCurveParam.startPoint, bezierCurveParam.controlPoints, bezierCurveParam.endPoint);
                    // The curve point becomes an offset from the current position, so adding it
                    // puts x and y exactly on the curve while z stays unchanged.
                    bezierCurveParam.bezierPos = bezierCurveParam.bezierPos - (Vector2)transform.position;
                    transform.position += new Vector3(bezierCurveParam.bezierPos.x, bezierCurveParam.bezierPos.y, 0);

                    if (Vector2.Distance(transform.position, bezierCurveParam.endPoint) < 10.0f)
                    {
                        currentMoveStatus = MOVE_STYLE.Normal;
                    }
                }
                break;
            default:
                base.Move();
                break;
        }
    }

    private void SetStartMoveOptions()
    {
        bezierCurveParam.startPoint = transform.position;
        Vector2 endPoint;
        // The end x range depends on the start x band. For example, a start x of 150 gives an end
        // x between 0 and 220.
        if (bezierCurveParam.startPoint.x > 120.0f)
        {
            endPoint.x = Random.Range(0.0f, 220.0f);
        }
        else if (bezierCurveParam.startPoint.x > 0.0f)
        {
            endPoint.x = Random.Range(-100.0f, 200.0f);
        }
        else if (bezierCurveParam.startPoint.x > -120.0f)
        {
            endPoint.x = Random.Range(-100.0f, 150.0f);
        }
        else
        {
            endPoint.x = Random.Range(-100.0f, 100.0f);
        }

        // End y is a random offset from start y, then clamped to an absolute range of -145 to 150.
        // For example, a start y of -120 with an offset of -40 gives -160, which becomes -145.
        endPoint.y = Random.Range(-50.0f, 10.0f);

        if ((endPoint.y + bezierCurveParam.startPoint.y) < -145.0f)
        {
            endPoint.y = -145.0f;
        }
        else if ((endPoint.y + bezierCurveParam.startPoint.y) > 150.0f)
        {
            endPoint.y = 150.0f;
        }
        else
        {
            endPoint.y += bezierCurveParam.startPoint.y;
        }

        bezierCurveParam.endPoint = endPoint;

        // Control y is an absolute value from 70 to 160. If it plus the start y exceeds 150, it
        // becomes 150. For example, a start y of 100 with 80 becomes 150.
        float controlPointsY = Random.Range(70.0f, 160.0f);
        if ((controlPointsY + bezierCurveParam.startPoint.y) > 150.0f)
        {
            controlPointsY = 150.0f;
        }

        // The single control point sits midway between the start x and the end x.
        bezierCurveParam.controlPoints = new Vector2[1] { new Vector2((bezierCurveParam.endPoint.x + bezierCurveParam.startPoint.x) / 2, controlPointsY) };
    }
}
