using UnityEngine;

/// <summary>
/// Eases the local y toward targetYPos, a tenth of the way each 0.02 s.
/// </summary>
public class SliderMoveControl : MonoBehaviour
{
	public float targetYPos;

	void Start()
	{
		targetYPos = transform.localPosition.y;
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x, Mathf.Lerp(pos.y, targetYPos, Time.deltaTime * 5), pos.z);
	}
}
