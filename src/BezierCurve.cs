/*
 * Value type grouping Bezier curve fields; it stores data and computes nothing.
 */
using UnityEngine;

public struct BezierCurve
{
    public float bezierTime;
    public Vector2 startPoint;
    public Vector2 endPoint;
    public Vector2[] controlPoints;
    public Vector2 bezierPos; 
    
}
