// The engine's stand-in: the host's side (frames, input, resources, scenes, device settings, PlayerPrefs file, reset).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static List<string> Log { get; } = new List<string>();
		public static Vector3 MousePosition { get; set; }
		public static Vector3 Acceleration { get; set; }
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsEditor;
		public static int ScreenWidth { get; set; } = 960;
		public static int ScreenHeight { get; set; } = 640;
		public static bool SupportsAccelerometer { get; set; }
		public static bool SupportsGyroscope { get; set; }
		public static string FocusedControl { get; set; }

		/// A fresh engine: no objects, prefabs, resources, scenes or coroutines; time 0; input, settings, PlayerPrefs and log cleared.
		public static void Reset()
		{
			PlayerPrefs.file = null;
			foreach (GameObject go in Engine.objects.ToArray()) if (go.transform.parent == null) Engine.DestroyNow(go);
			Engine.objects.Clear(); Engine.coroutines.Clear(); Engine.destroyQueue.Clear();
			Engine.resources.Clear(); Engine.scenes.Clear(); Engine.pendingLoads.Clear(); Engine.touching.Clear();
			Time.now = Time.real = Time.level = Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
			Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.nextDown.Clear(); Input.nextUp.Clear(); Input.touches = new Touch[0];
			MousePosition = Acceleration = Vector3.zero;
			Platform = RuntimePlatform.WindowsEditor; ScreenWidth = 960; ScreenHeight = 640;
			SupportsAccelerometer = SupportsGyroscope = false; FocusedControl = null;
			PlayerPrefs.values.Clear();
			Application.loadedLevelName = "";
			AndroidJavaObject.Calls.Clear();
			Log.Clear();
		}

		/// Each frame: time, input, pending level loads, Start, Update, coroutines, physics, OnGUI, then what Destroy marked goes.
		public static void Step(int frames = 1, float deltaTime = 0.02f) { for (int i = 0; i < frames; i++) Engine.Frame(deltaTime); }

		public static GameObject CreatePrefab(string name) => new GameObject(name, true);
		public static void RegisterResource(string path, Object asset)
		{
			if (asset is GameObject go) go.transform.root.gameObject.prefab = true;
			Engine.resources[path] = asset;
		}
		public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

		public static void KeyDown(KeyCode key) => Press((int)key);
		public static void KeyUp(KeyCode key) => Release((int)key);
		public static void MouseDown(int button) => Press(Input.Mouse + button);
		public static void MouseUp(int button) => Release(Input.Mouse + button);
		static void Press(int code) { Input.held.Add(code); Input.nextDown.Add(code); }
		static void Release(int code) { Input.held.Remove(code); Input.nextUp.Add(code); }
		public static void SetTouches(params Touch[] touches) => Input.touches = touches;

		public static void SetPlayerPrefsFile(string path) => PlayerPrefs.Load(path);

		public static void SendApplicationFocus(bool focus)
		{
			foreach (GameObject go in Engine.SceneObjects().ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(mb, "OnApplicationFocus", focus);
		}
	}
}
