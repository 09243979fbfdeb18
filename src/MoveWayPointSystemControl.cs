/*
 * Moves an enemy through a chain of movement segments held in moveControls: straight lines,
 * multi-point Bezier curves, or straight lines with a sine offset. moveCounter selects the current
 * segment. Each Move call steps the object along it, and when the segment's end condition is met
 * IncreaseMoveCounter selects the next one, while SetStartNewMoveOptions resets that style's start
 * state from the current position. SetMoveStyle fills moveControls with copies of a style from the
 * level's move manager and sets the mirror signs, which otherwise stay at zero. Destruction and
 * leaving the play area update the bonus group given by groupID.
 */
using UnityEngine;

public class MoveWayPointSystemControl : Enemy
{
    public enum MOVE_STYLE
    {
        Normal,
        Curve,
        SinWave
    }

    /// <summary>
    /// One movement segment: Normal uses direction and wayDistance, Curve uses bezierCurveParam as
    /// offsets from the position where the segment starts, and SinWave uses direction, wayDistance
    /// and sinWaveParam.
    /// </summary>
    [System.Serializable]
    public class MoveControls : System.ICloneable
    {
        public MOVE_STYLE moveStyle;
        public float speed;
        public Vector3 direction;
        public float wayDistance;

        public BezierCurve2 bezierCurveParam;
        public SinWave sinWaveParam;

        public bool isMoveRepeatable = true;
        public bool isModifiableRotation = true;

        public MoveControls()
        {
            bezierCurveParam = new BezierCurve2();
            sinWaveParam = new SinWave();
        }

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Deep copy: the curve and wave settings and the control point array are copied too, so a
        /// component's segments do not share these objects with the move manager's style.
        /// </summary>
        public MoveWayPointSystemControl.MoveControls Clone()
        {
            MoveControls temp = (MoveControls)this.MemberwiseClone();
            temp.bezierCurveParam = this.bezierCurveParam.Clone();
            temp.sinWaveParam = this.sinWaveParam.Clone();

            return temp;
        }
    }

    [System.NonSerialized]
    public int groupID = -1;
    public MoveControls[] moveControls; 
    private int moveStyle;
    /// <summary>
    /// Mirror factors of 1 or -1, set by SetMoveStyle, that multiply segment offsets and directions
    /// on that axis.
    /// </summary>
    private int xMirror, yMirror;
    /// <summary>
    /// moveRepeatCount is the total number of passes through the segment list; moveRepeatCounter
    /// counts the passes already restarted.
    /// </summary>
    private int moveRepeatCount, moveRepeatCounter;
    private Vector3 wayPointStartPos;
    public float angleSensivity;
    private int moveCounter;
    private Vector3 prevPos;

    [System.Serializable]
    public class BezierCurve2 : System.ICloneable
    {
        [System.NonSerialized]
        public float bezierTime;
        public Vector2 startPoint, endPoint;
        public Vector2[] controlPoints;
        [System.NonSerialized]
        public Vector2 bezierPos;
        /// <summary>
        /// Distance to the curve's end waypoint at which the segment counts as finished; Move reads
        /// it from the component's own bezierCurveParam, not the segment's.
        /// </summary>
        public float wayPointDistanceSensivity = 5;

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        public MoveWayPointSystemControl.BezierCurve2 Clone()
        {
            MoveWayPointSystemControl.BezierCurve2 temp = (MoveWayPointSystemControl.BezierCurve2)this.MemberwiseClone();
            temp.controlPoints = (Vector2[])this.controlPoints.Clone();

            return temp;
        }
    }

    [System.Serializable]
    public class SinWave : System.ICloneable
    {
        public float sinWaveSpeed;
        public float sinWaveSize;
        public Vector3 sinWaveDirection;
        public bool isModifiableRotation;

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        public MoveWayPointSystemControl.SinWave Clone()
        {
            return (MoveWayPointSystemControl.SinWave)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Runtime curve for the current Curve segment, holding absolute points and the elapsed curve
    /// time.
    /// </summary>
    public BezierCurve2 bezierCurveParam = new BezierCurve2();
    [System.NonSerialized]
    Vector3 waypoint;
    private float sinWaveStartTime;
    private Vector3 sinWaveDirection;

    public void Start()
    {
        // With no segments there is nothing to follow, so the component disables itself.
        if (moveControls.Length == 0)
            this.enabled = false;
        else
        {
            SetStartNewMoveOptions();
            // angleSensivity is added to every rotation set by SetRotation, so it is also applied
            // here to keep the spawn angle consistent where the first segment set no rotation.
            if (moveControls[moveCounter].moveStyle == MOVE_STYLE.Curve || !moveControls[moveCounter].isModifiableRotation)
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + angleSensivity);
        }
    }

    public override bool DamageMySelf(float damage, bool callExplode = true)
    {
        bool isDestroyed = base.DamageMySelf(damage, callExplode);

        // Only a destroyed member of a group lowers that group's count, at the position where it
        // died.
        if (groupID != -1 && isDestroyed)
            BonusManager.instance.DecreaseGroupCount(transform.position, groupID);

        return isDestroyed;
    }

    public override void  CheckRectLimit()
    {
        // Leaving the enemy area removes the whole bonus group and destroys the enemy without an
        // explosion.
        if (!GameControlModel.enemyRectLimits.IsContainsPos(transform.position))
        {
            BonusManager.instance.RemoveBonusGroup(groupID);
            Destroy(gameObject);
        }
    }

    public override void Move()
    {
        if (moveControls.Length > 0)
            switch (moveControls[moveCounter].moveStyle)
            {
                case MOVE_STYLE.Curve:
                    // bezierTime grows by speed per second; the curve point is turned into an
                    // offset from the current position so that z stays unchanged.
                    bezierCurveParam.bezierTime += Time.deltaTime * moveControls[moveCounter].speed;
                    bezierCurveParam.bezierPos = (Vector2)Mathematics.BezierCurveMultiPoint(bezierCurveParam.bezierTime, bezierCurveParam.startPoint, bezierCurveParam.controlPoints, bezierCurveParam.endPoint);
                    bezierCurveParam.bezierPos -= (Vector2)transform.position;

                    prevPos = transform.position;
                     
                    transform.position += new Vector3(bezierCurveParam.bezierPos.x, bezierCurveParam.bezierPos.y, 0);

                    direction = transform.position - prevPos;
                    SetRotation(direction);

                    if (Vector3.Distance(transform.position, waypoint) < bezierCurveParam.wayPointDistanceSensivity)
                        IncreaseMoveCounter();
                    break;

                case MOVE_STYLE.Normal:
                    // With speed 10 and wayDistance 30 the segment ends after about 3 seconds,
                    // measured as distance from where it started.
                    transform.position += direction * moveControls[moveCounter].speed * Time.deltaTime;
                    
                    if (Vector3.Distance(transform.position, wayPointStartPos) > moveControls[moveCounter].wayDistance)
                        IncreaseMoveCounter();

                    break;

                case MOVE_STYLE.SinWave:             
                    transform.position += direction * moveControls[moveCounter].speed * Time.deltaTime;

                    // The sine offset depends on the time since the segment began, sized by
                    // sinWaveSize along sinWaveDirection.
                    sinWaveDirection = Mathf.Sin((Time.time - sinWaveStartTime) * moveControls[moveCounter].sinWaveParam.sinWaveSpeed) * moveControls[moveCounter].sinWaveParam.sinWaveSize * moveControls[moveCounter].sinWaveParam.sinWaveDirection;

                    // This offset is added on top of the straight movement each frame and scaled
                    // by Time.timeScale instead of deltaTime, so it stops while timeScale is 0.
                    transform.position += sinWaveDirection * Time.timeScale;

                    if(moveControls[moveCounter].sinWaveParam.isModifiableRotation)
                        SetRotation(direction + sinWaveDirection);

                    if (Vector3.Distance(transform.position, wayPointStartPos) > moveControls[moveCounter].wayDistance)
                        IncreaseMoveCounter();

                   break;
            }
        else
            this.enabled = false;
    }

    public void SetStartNewMoveOptions()
    {
        switch (moveControls[moveCounter].moveStyle)
        {
            case MOVE_STYLE.Curve:
                SetStartBezierCurveOptions();
                break;

            case MOVE_STYLE.Normal:
                SetStartNormalOptions();
                break;

            case MOVE_STYLE.SinWave:
                SetStartSinWaveOptions();
                break;
        }
    }

    public void IncreaseMoveCounter()
    {
        // With 3 segments and moveRepeatCount 2, the list restarts at index 0 after index 2 and
        // moveRepeatCounter becomes 1. After index 2 again nothing changes, and the last segment
        // keeps running.
        if (moveControls.Length > moveCounter + 1)
        {
            moveCounter++;
            SetStartNewMoveOptions();
        }
        else if (moveRepeatCount > moveRepeatCounter + 1)
        {
            moveCounter = 0;
            SetStartNewMoveOptions();
            ++moveRepeatCounter;
        }
        else return;

        // On repeated passes, segments marked not repeatable are skipped by advancing again; their
        // start options have already been applied by then.
        if (moveRepeatCounter > 0 && ! moveControls[moveCounter].isMoveRepeatable)
            IncreaseMoveCounter();
    }

    public void SetStartBezierCurveOptions()
    {
        Vector3 currentPos = transform.position;

        bezierCurveParam.controlPoints = new Vector2[moveControls[moveCounter].bezierCurveParam.controlPoints.Length];
        // Segment points are offsets from the current position, mirrored per axis; with position
        // (10, 5), offset (4, -2) and xMirror -1 the point becomes (6, 3).
        bezierCurveParam.startPoint = new Vector2(currentPos.x, currentPos.y) 
            + new Vector2(moveControls[moveCounter].bezierCurveParam.startPoint.x * xMirror, moveControls[moveCounter].bezierCurveParam.startPoint.y * yMirror);

        for (int i = 0; i < moveControls[moveCounter].bezierCurveParam.controlPoints.Length; ++i)
            bezierCurveParam.controlPoints[i] = new Vector2(currentPos.x, currentPos.y)
                + new Vector2(moveControls[moveCounter].bezierCurveParam.controlPoints[i].x * xMirror, moveControls[moveCounter].bezierCurveParam.controlPoints[i].y * yMirror);

        bezierCurveParam.endPoint = new Vector2(currentPos.x, currentPos.y) 
            + new Vector2(moveControls[moveCounter].bezierCurveParam.endPoint.x * xMirror, moveControls[moveCounter].bezierCurveParam.endPoint.y * yMirror);

        // The end point is also the waypoint Move measures against to finish the segment.
        waypoint = new Vector3(bezierCurveParam.endPoint.x, bezierCurveParam.endPoint.y, 20);
        bezierCurveParam.bezierTime = 0;
    }

    public void SetStartNormalOptions()
    {
        direction.x = moveControls[moveCounter].direction.x * xMirror;
        direction.y = moveControls[moveCounter].direction.y * yMirror;

        SetRotation(direction);

        wayPointStartPos = transform.position;
    }

    public void SetStartSinWaveOptions()
    {
        // Unlike the Normal style, the direction is taken without the mirror factors.
        direction = moveControls[moveCounter].direction;
        SetRotation(direction);

        sinWaveStartTime = Time.time;
        wayPointStartPos = transform.position;
    }

    public void SetRotation(Vector3 _direction)
    {
        // The angle of the direction from the origin, plus angleSensivity, becomes the z rotation,
        // but only when the current segment allows rotation changes.
        if (moveControls[moveCounter].isModifiableRotation)
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, (float)Mathematics.BetweenPointsToDegree2(new Vector2(0, 0), _direction) + angleSensivity);
    }

    public void SetMoveStyle(int moveStyle, bool moveXMirror, bool moveYMirror, int moveRepeatCount)
    {
        MoveManager moveManager = LevelManager.instance.moveManager;

        moveControls = new MoveControls[moveManager.moveControlStyleses[moveStyle].moveControls.Length];

        for (int i = 0; i < moveManager.moveControlStyleses[moveStyle].moveControls.Length; i++)
            moveControls[i] = moveManager.moveControlStyleses[moveStyle].moveControls[i].Clone();

        xMirror = moveXMirror ? -1 : 1;
        yMirror = moveYMirror ? -1 : 1;
        this.moveRepeatCount = moveRepeatCount;

        SomerSaultControls somerSaultControls = GetComponent<SomerSaultControls>();
        // A SomerSaultControls component on the same object receives its own copy of the style's
        // time intervals.
        if (somerSaultControls)
            somerSaultControls.somerSaultTimeIntervals = (float[])moveManager.moveControlStyleses[moveStyle].somerSaultTimeIntervals.Clone();

        this.moveStyle = moveStyle;
    }
}
