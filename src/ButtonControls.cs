using UnityEngine;

/// <summary>
/// A button: a press (mouse button 0 or a touch) whose ray from viewCamera hits this collider sends
/// message (with argument when isArgumentSent) to target, on the press (Down) or on a release over
/// the button (Up). A disabled button does nothing.
/// </summary>
public class ButtonControls : MonoBehaviour
{
	public enum INPUT_PHASE
	{
		Down,
		Up
	}

	public GameObject target;
	public string message;
	public bool isArgumentSent;
	public int argument;
	public INPUT_PHASE inputPhase;
	// Camera.main is used when none is set.
	public Camera viewCamera;

	public delegate void MouseEvent();
	public event MouseEvent OnMouseOverEvent;
	public event MouseEvent OnMouseAnimNormal;

	// Finger of the press that began on the button; -1 for the mouse, -2 for none.
	int pressId = -2;

	void Update()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began)
					Press(touch.fingerId, touch.position);
				else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touch.fingerId == pressId)
					Release(touch.position);
			}
		}
		else if (Input.GetMouseButtonDown(0))
			Press(-1, Input.mousePosition);
		else if (Input.GetMouseButtonUp(0) && pressId == -1)
			Release(Input.mousePosition);
	}

	void Press(int id, Vector3 screenPos)
	{
		if (!IsOver(screenPos))
			return;
		pressId = id;
		if (OnMouseOverEvent != null)
			OnMouseOverEvent();
		if (inputPhase == INPUT_PHASE.Down)
			Send();
	}

	void Release(Vector3 screenPos)
	{
		pressId = -2;
		if (OnMouseAnimNormal != null)
			OnMouseAnimNormal();
		if (inputPhase == INPUT_PHASE.Up && IsOver(screenPos))
			Send();
	}

	bool IsOver(Vector3 screenPos)
	{
		RaycastHit hit;
		return Physics.Raycast((viewCamera != null ? viewCamera : Camera.main).ScreenPointToRay(screenPos), out hit, Mathf.Infinity) && hit.collider == collider;
	}

	void Send()
	{
		if (isArgumentSent)
			target.SendMessage(message, argument);
		else
			target.SendMessage(message);
	}
}
