using UnityEngine;

/// <summary>
/// An on/off slide. A ButtonControls on the same object sends SlideBtnClicked, which flips the state
/// and raises OnStatusChange with the new state; the state shows as onTexture or offTexture.
/// </summary>
public class SlideBtnControls : MonoBehaviour
{
	public Texture2D onTexture, offTexture;
	public bool status;

	public delegate void StatusChange(bool status);
	public event StatusChange OnStatusChange;

	public void SetBtnStartStatus(bool startStatus)
	{
		status = startStatus;
		renderer.material.mainTexture = status ? onTexture : offTexture;
	}

	void SlideBtnClicked()
	{
		SetBtnStartStatus(!status);
		if (OnStatusChange != null)
			OnStatusChange(status);
	}
}
