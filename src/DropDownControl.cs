using UnityEngine;

/// <summary>
/// A screen control the player can place (enabled only while the layout is edited): it follows a
/// drag that starts on it. SaveCurrentPos stores its local position under the object's name, and
/// the stored position comes back when the scene starts.
/// </summary>
public class DropDownControl : MonoBehaviour
{
	// Camera.main is used when none is set.
	public Camera viewCamera;

	Vector3 defaultPos;
	Vector3 dragOffset;
	bool isDragging;

	// Awake runs while the control is disabled, so the stored place is taken at scene start.
	void Awake()
	{
		defaultPos = transform.localPosition;
		if (PlayerPrefs.HasKey(name + "X"))
			transform.localPosition = new Vector3(PlayerPrefs.GetFloat(name + "X"), PlayerPrefs.GetFloat(name + "Y"), defaultPos.z);
	}

	void Update()
	{
		Camera cam = viewCamera != null ? viewCamera : Camera.main;
		Vector3 screenPos = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
		bool isPressed = Input.touchCount > 0 ? Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled : Input.GetMouseButton(0);
		Vector3 worldPos = cam.ScreenToWorldPoint(screenPos);
		worldPos.z = transform.position.z;

		if (!isPressed)
			isDragging = false;
		else if (isDragging)
			transform.position = worldPos + dragOffset;
		else if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
		{
			RaycastHit hit;
			isDragging = Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, Mathf.Infinity) && hit.collider == collider;
			dragOffset = transform.position - worldPos;
		}
	}

	public void SaveCurrentPos()
	{
		PlayerPrefs.SetFloat(name + "X", transform.localPosition.x);
		PlayerPrefs.SetFloat(name + "Y", transform.localPosition.y);
	}

	public void SetDefaultPos()
	{
		transform.localPosition = defaultPos;
	}

	/// <summary>
	/// Mirrors the control across the vertical middle of the screen.
	/// </summary>
	public void SetMirrorPos()
	{
		Camera cam = viewCamera != null ? viewCamera : Camera.main;
		Vector3 screenPos = cam.WorldToScreenPoint(transform.position);
		Vector3 worldPos = cam.ScreenToWorldPoint(new Vector3(Screen.width - screenPos.x, screenPos.y, screenPos.z));
		transform.position = new Vector3(worldPos.x, transform.position.y, transform.position.z);
	}
}
