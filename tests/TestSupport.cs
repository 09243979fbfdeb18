using System;
using System.IO;
using UnityEngine;
using Xunit;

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

	public static void StepUntil(Func<bool> done, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
			EngineHost.Step();
		Assert.True(done());
	}
}

/// <summary>
/// A fresh engine for each test, with a PlayerPrefs file of its own.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string prefsFile = Path.GetTempFileName();

	protected EngineTest()
	{
		EngineHost.Reset();
		File.Delete(prefsFile);
		EngineHost.SetPlayerPrefsFile(prefsFile);
	}

	/// <summary>
	/// A new run of the game: a fresh engine on the same PlayerPrefs file.
	/// </summary>
	protected void Restart()
	{
		EngineHost.Reset();
		EngineHost.SetPlayerPrefsFile(prefsFile);
	}

	public virtual void Dispose()
	{
		File.Delete(prefsFile);
	}
}
