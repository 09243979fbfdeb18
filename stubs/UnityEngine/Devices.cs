// The engine's stand-in: Time, Input, Screen, Application, SystemInfo, Handheld, Debug, GUI and AndroidJavaObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, real, level;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup => (float)real;
		public static float timeSinceLevelLoad => (float)level;
		internal static int frameCount;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		internal static HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>(),
			nextDown = new HashSet<int>(), nextUp = new HashSet<int>();
		internal static Touch[] touches = new Touch[0];
		internal const int Mouse = 1000;
		internal static void NextFrame() { down = nextDown; up = nextUp; nextDown = new HashSet<int>(); nextUp = new HashSet<int>(); }

		public static bool GetKey(KeyCode key) => held.Contains((int)key);
		public static bool GetKeyDown(KeyCode key) => down.Contains((int)key);
		public static bool GetKeyUp(KeyCode key) => up.Contains((int)key);
		public static bool GetMouseButton(int button) => held.Contains(Mouse + button);
		public static bool GetMouseButtonDown(int button) => down.Contains(Mouse + button);
		public static bool GetMouseButtonUp(int button) => up.Contains(Mouse + button);
		public static bool anyKey => held.Count > 0;
		public static Vector3 mousePosition => EngineHost.MousePosition;
		public static Vector3 acceleration => EngineHost.Acceleration;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class Screen
	{
		public static int width => EngineHost.ScreenWidth;
		public static int height => EngineHost.ScreenHeight;
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15,
		MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 20, WP8Player = 21, BB10Player = 22, TizenPlayer = 23
	}

	public static class Application
	{
		public static RuntimePlatform platform => EngineHost.Platform;
		public static string loadedLevelName { get; internal set; } = "";
		/// Destroys the scene but what DontDestroyOnLoad kept, then builds the level the host registered.
		public static void LoadLevel(string name) => Engine.LoadLevel(name);
		/// Loads on the next frame.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.pendingLoads.Add((name, op));
			return op;
		}
		/// <summary>
		/// Only logged here; Unity opens the URL, and Quit closes the player (it does nothing in
		/// the editor).
		/// </summary>
		public static void OpenURL(string url) => EngineHost.Log.Add("OpenURL " + url);
		public static void Quit() => EngineHost.Log.Add("Quit");
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string in this stub, the same on every run, unlike Unity, which gives an
		/// identifier of the device.
		/// </summary>
		public static string deviceUniqueIdentifier => "0f1e2d3c4b5a69788796a5b4c3d2e1f0";
		public static bool supportsAccelerometer => EngineHost.SupportsAccelerometer;
		public static bool supportsGyroscope => EngineHost.SupportsGyroscope;
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			EngineHost.Log.Add("PlayFullScreenMovie " + path);
			// No movie is played: the stub logs the path and returns at once.
			return true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => EngineHost.Log.Add(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Log(message);
	}

	public class GUIStyle { }

	public static class GUI
	{
		/// <summary>
		/// Empty in this stub; Unity names the next GUI control, which GetNameOfFocusedControl can
		/// then report.
		/// </summary>
		public static void SetNextControlName(string name) { }
		public static string GetNameOfFocusedControl() => EngineHost.FocusedControl ?? "";
		/// Nothing is typed here: the text comes back cut to maxLength.
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) =>
			text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text;
	}

	public class AndroidJavaObject : IDisposable
	{
		/// Every construction and call, as "new Class(args)" and "Class.method(args)".
		public static readonly List<string> Calls = new List<string>();
		readonly string className;
		static string Args(object[] args) => string.Join(", ", args.Select(a => a?.ToString() ?? "null"));
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Calls.Add($"new {className}({Args(args)})"); }
		public void Call(string methodName, params object[] args) => Calls.Add($"{className}.{methodName}({Args(args)})");
		public void Dispose() { }
	}
}
