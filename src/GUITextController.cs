using UnityEngine;

/// <summary>
/// Holds the text that the object's text mesh shows.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class GUITextController : MonoBehaviour
{
	// Same order as TextAnchor.
	public enum ANCHOR
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public string text;

	public void SetText(string newText)
	{
		text = newText;
		UpdateText();
	}

	public void UpdateText()
	{
		GetComponent<TextMesh>().text = text;
	}

	public void SetAnchor(ANCHOR anchor)
	{
		GetComponent<TextMesh>().anchor = (TextAnchor)anchor;
	}
}
