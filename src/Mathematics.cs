/*
 * Math helpers for floats, angles and curves: tolerance comparison, Bernstein-form Bézier points
 * built on factorial binomials, degree and radian conversion, vectors from angles and between
 * points, signed turn direction, even angle splits and start-plus-distance easing curves.
 */
using UnityEngine;

public class Mathematics
{	
	public static bool FloatNearlyEqual(float f1, float f2, float sensivity = 0.00001f)
	{
		// Strict compare: a difference equal to sensivity counts as unequal.
		return Mathf.Abs(f1 - f2) < sensivity;
	}
	
	public static Vector3 BezierCurveMultiPoint(float t, Vector2 startPoint, Vector2 []controlPoints, Vector2 endPoint)
	{
		// n control points give a curve of degree n+1, each term C(n+1, i+1)(1-t)^(n-i) t^(i+1).
		// With one control point this is (1-t)²·start + 2(1-t)t·control + t²·end; the Vector2
		// result gains z = 0 on return.
		Vector2 point = Mathf.Pow(1 - t, controlPoints.Length + 1) * startPoint;				
		for (int i = 0; i < controlPoints.Length; i++)
		{
			point += Mathematics.BinomialParametre((controlPoints.Length + 1), (i+1)) * Mathf.Pow(1 - t, controlPoints.Length - i)*Mathf.Pow(t, i+1) * controlPoints[i];
		}
		
		point += Mathf.Pow(t, controlPoints.Length + 1) * endPoint;
		
		return point;
	}
	
	public static int BinomialParametre(int expNumber, int rowNumber)
	{
		//Binomial Table Degree Number
		return Combination(expNumber, rowNumber);
	}
	
	public static int Factorial(int value)
	{
		int result = 1;
		for(int i = 1; i <= value; i++)
		{
			// int arithmetic is exact up to 12!, and larger values wrap; a value of 0 or less
			// gives 1.
			result = result * i;
		}
		
		return result;	
	}
	
	public static int Combination(int topValue, int bottomValue)
	{
		return Factorial(topValue)/(Factorial(bottomValue)*Factorial(topValue - bottomValue));
	}
	
	public static Color GenerateGradienColor(Color colorA, Color colorB, float gradientVal)
	{
		return colorA + gradientVal * (colorB - colorA);
	}
	
	public static Vector2 DegreeToVector2(double degrees, float radius, Vector2 origin)
	{
		//DereceyiRadyana cevirip Cos Sinlerini aliyoruz
		Vector2 cikti = new Vector2();
		double radians = (degrees * System.Math.PI / 180);   
		cikti.x = (float)System.Math.Cos(radians) * radius + origin.x;
		cikti.y = (float)System.Math.Sin(radians) * radius + origin.y;
		return cikti;
	} 
	
	public static Vector2 BetweenPointsToDirection(Vector2 point1, Vector2 point2, float radius)
	{
		// Adding 180 reverses the point1-to-point2 angle, so the vector points from point2 back
		// toward point1; % 360 maps 360 to 0.
		return DegreeToVector2((BetweenPointsToDegree2(point1, point2) + 180) % 360, radius, new Vector2(0,0));
	}
	
	public static Vector2 DirectionToPoint(Vector2 startPoint, Vector2 direction, float distance)
	{
		Vector2 point;
		// Atan2 with x and y swapped pairs with Sin for x and Cos for y, so the result moves
		// distance along direction's unit vector: (3,4) gives sin 0.6 and cos 0.8. A zero
		// direction moves along +y.
		float angle = Mathf.Atan2(direction.x, direction.y);
		
		point.x = distance * Mathf.Sin(angle) + startPoint.x;
		point.y = distance * Mathf.Cos(angle) + startPoint.y;
		
		return point;
	}
	
	public static double BetweenPointsToDegree(Vector2 point1, Vector2 point2)
	{        
		double dLat = DegreeToRadian(point2.y - point1.y);
		// Rhumb-line bearing form with x as latitude and y as longitude, both in degrees; the y
		// difference is wrapped into ±π, and the result lies in 0..360.
		double dLon = System.Math.Log(System.Math.Tan(DegreeToRadian(point2.x) / 2.0 + (System.Math.PI / 4.0)) / System.Math.Tan(DegreeToRadian(point1.x) / 2.0 + (System.Math.PI / 4.0)));
		
		if (System.Math.Abs(dLat) > System.Math.PI) 
		{
			dLat = dLat > 0 ? -(2.0 * System.Math.PI - dLat) : (2.0 * System.Math.PI + dLat);
		}
		
		return RadianToDegreeBear(System.Math.Atan2(dLat, dLon));
	}
	
	public static double BetweenPointsToDegree2(Vector2 point1, Vector2 point2)
    {
        return System.Math.Atan2(point2.y - point1.y, point2.x - point1.x) * 180 / System.Math.PI;
    }
	
	public static double DegreeToRadian(double degree)
	{
		return degree * (System.Math.PI / 180);
	}
	
	public static double RadianToDegree(double radians)
	{
		return (radians * 180 / System.Math.PI);
	}
	
	public static double RadianToDegreeBear(double radians)
	{
		return (RadianToDegree(radians) + 360) % 360;
	}
	
	public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		
		if (dir > 0f) {
			// In Unity's left-handed axes, a target to the right of fwd around up gives 1, one to
			// the left gives -1, and a collinear one gives 0.
			return 1f;
		} else if (dir < 0f) {
			return -1f;
		} else {
			return 0f;
		}
	}
	
	public static float ContAngle(Vector3 fwd, Vector3 targetDir, Vector3 upDir)
	{
		float angle = Vector3.Angle(fwd, targetDir);
		
		// Turns Angle's 0..180 into 0..360: 90° to the left becomes 270.
		return Mathematics.AngleDir(fwd, targetDir, upDir) == -1 ? 360 - angle : angle;
	}
	
	public static float[] Divide360DegreeEqualAngles(int count)
	{
		float[] angles = new float[count];
		
		for (int i = 0; i < count; i++) 
		{
			// 360 / count is integer division: count 7 gives 51, so the angles are 0, 51, … 306;
			// count 0 returns an empty array.
			angles[i] = ((360 / count) * i) % 360;
		}
		
		return angles;
	}
	
	float EaseOutSine(float start, float distance, float elapsedTime, float duration)
	{
		if (elapsedTime > duration) 
		{
			elapsedTime = duration;
		}
		
		return distance * Mathf.Sin(elapsedTime / duration * (Mathf.PI / 2)) + start;
	}

	float EaseInExpo(float start, float distance, float elapsedTime, float duration)
	{
		// Time runs over two halves of duration, and past duration it jumps to 2, landing at about
		// start plus distance; the first half rises exponentially and the second settles.
		elapsedTime = elapsedTime > duration ? 2f : elapsedTime / (duration / 2);
		if (elapsedTime < 1)
		{
			return distance / 2 * Mathf.Pow(2, 10 * (elapsedTime - 1)) + start;
		}
		
		elapsedTime--;		
		return distance / 2 * (-Mathf.Pow(2, -10 * elapsedTime) + 2) + start;
	}
	
	float EaseOutCirc(float start, float distance, float elapsedTime, float duration)
	{
		// Uses the same halves: a circular rise in the first, a circular settle in the second,
		// ending at start plus distance.
		elapsedTime = elapsedTime > duration ? 2f : elapsedTime / (duration / 2);
		if (elapsedTime < 1) 
		{
			return -distance / 2 * (Mathf.Sqrt(1 - elapsedTime * elapsedTime) - 1) + start;
		}
		
		elapsedTime -= 2;
		return distance / 2 * (Mathf.Sqrt(1 - elapsedTime * elapsedTime) + 1) + start;
	}
}
