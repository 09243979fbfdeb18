using UnityEngine;

/// <summary>
/// Input the tests give the engine stand-in the way a player would.
/// </summary>
public static class TestSupport
{
	/// <summary>
	/// Mouse button 0 pressed over the button (as Camera.main sees it) for one frame, then released for one frame.
	/// </summary>
	public static void Click(GameObject button)
	{
		EngineHost.MousePosition = Camera.main.WorldToScreenPoint(button.transform.position);
		EngineHost.MouseDown(0);
		EngineHost.Step();
		EngineHost.MouseUp(0);
		EngineHost.Step();
	}
}
