// The engine's stand-in: its runtime (frame loop, messages, coroutines, Instantiate, destroy, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<(string level, AsyncOperation op)> pendingLoads = new List<(string, AsyncOperation)>();
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static IEnumerable<GameObject> SceneObjects() => objects.ToArray().Where(go => go.inScene && go.activeInHierarchy);

		// ---- messages ----
		/// The method of that name on the most derived class declaring it, whatever its access.
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		/// Calls the message if the object has it; an exception is logged, as the engine does, and the frame goes on.
		internal static object Send(Object target, string name, object arg = null)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return null;
			try
			{
				object r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
				return r;
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException); return null; }
		}
		internal static void LogException(Exception ex) => EngineHost.Log.Add(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);

		// ---- activation ----
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) RefreshBehaviour(mb);
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		/// Awake when its object first becomes active in the scene; OnEnable/OnDisable as it goes live or not.
		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			GameObject go = mb.gameObject;
			bool act = go.inScene && go.activeInHierarchy;
			if (act && !mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
			bool live = act && mb.enabled && mb.awoken && !mb.destroyed;
			if (live != mb.live) { mb.live = live; Send(mb, live ? "OnEnable" : "OnDisable"); }
			if (!act) StopAll(mb);
		}
		static void StopAll(MonoBehaviour mb) { foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true; }

		/// As in the engine, a component is given its object only after its constructor has run.
		internal static Component Construct(Type type, GameObject owner)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = owner;
			return c;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception ex) { LogException(ex); c.done = true; return; }
			c.wait = c.routine.Current;
			c.resumeFrame = Time.frameCount + 1;
			if (c.wait is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
		}

		/// <summary>
		/// WaitForEndOfFrame and WaitForFixedUpdate fall to the last case and resume on the next
		/// frame after Update, unlike Unity, which resumes them at the end of the same frame or
		/// after its physics step.
		/// </summary>
		static bool Ready(Coroutine c) => Time.frameCount >= c.resumeFrame && c.wait switch
		{
			WaitForSeconds _ => Time.time >= c.resumeTime,
			WWW w => w.isDone,
			AsyncOperation op => op.isDone,
			Coroutine other => other.done,
			_ => true
		};

		// ---- frames ----
		internal static void Frame(float dt)
		{
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.level += Time.deltaTime;
			Time.real += dt;
			Input.NextFrame();
			// A pending load finishes in one go here, with isDone set straight after; Unity's
			// LoadLevelAsync loads in the background over several frames.
			foreach (var (level, op) in pendingLoads.ToArray()) { pendingLoads.Remove((level, op)); LoadLevel(level); op.isDone = true; }

			List<MonoBehaviour> Live() => SceneObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(mb => mb.live).ToList();
			foreach (MonoBehaviour mb in Live()) if (mb.live && !mb.started) { mb.started = true; Send(mb, "Start"); }
			foreach (MonoBehaviour mb in Live()) if (mb.live && mb.started) Send(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && Ready(c)) Advance(c);
			coroutines.RemoveAll(c => c.done);
			// Physics runs after Update and the coroutines here, and no FixedUpdate or LateUpdate
			// is sent; Unity calls FixedUpdate and steps physics before Update, then calls
			// LateUpdate after it.
			Physics.Step();
			foreach (MonoBehaviour mb in Live()) if (mb.live) Send(mb, "OnGUI");

			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0]; destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				go.transform.Detach();
				DestroyTree(go);
				return;
			}
			if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				Kill(c);
			}
			o.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Kill(c);
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			go.destroyed = true;
			objects.Remove(go);
		}
		static void Kill(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
				if (mb.awoken) Send(mb, "OnDestroy");
				StopAll(mb);
			}
			c.destroyed = true;
		}

		// ---- levels ----
		internal static void LoadLevel(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.prefab && !go.keepOnLoad) DestroyNow(go);
			Time.level = 0;
			Application.loadedLevelName = name;
			if (scenes.TryGetValue(name, out Action build)) build();
		}

		// ---- Instantiate ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject srcGO = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<Object, Object>();
			if (srcGO == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject) { Send(copy, "Awake"); Send(copy, "OnEnable"); }
				return copy;
			}
			var pairs = new List<(Component, Component)>();
			GameObject root = CloneTree(srcGO, map, pairs);
			foreach (var (from, to) in pairs) CopyFields(from, to, map);
			root.name = srcGO.name + "(Clone)";
			root.transform.localPosition = position ?? srcGO.transform.position;
			root.transform.localRotation = rotation ?? srcGO.transform.rotation;
			root.prefab = false;
			Refresh(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			// Built as a prefab so that nothing wakes before every field is copied.
			var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
			map[src] = go; map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = Construct(c.GetType(), go);
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map, pairs);
				cc.prefab = false;
				cc.transform.AttachLocal(go.transform);
			}
			return go;
		}

		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		/// Copies what the engine serializes: public or [SerializeField] instance fields that are not [NonSerialized]
		/// (every field of the engine's own components). Objects inside the copy are remapped to their copies.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
				&& t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == engineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || !engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
					if (Copy(f.GetValue(from), f.FieldType, map, depth, engine, out object v)) f.SetValue(to, v);
				}
			}
		}

		static bool Copy(object value, Type type, Dictionary<Object, Object> map, int depth, bool engine, out object result)
		{
			result = value;
			if (value is Object o) { if (map.TryGetValue(o, out Object c)) result = c; return true; }
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || (type.IsValueType && (engine || type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == engineAssembly))) return true;
			if (typeof(Object).IsAssignableFrom(type)) return true;
			if (value == null) return engine;
			if (depth > 7) return false;
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				var src = (Array)value; var dst = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
					if (Copy(src.GetValue(i), type.GetElementType(), map, depth + 1, engine, out object e)) dst.SetValue(e, i); else return false;
				result = dst; return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var dst = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					if (Copy(item, type.GetGenericArguments()[0], map, depth + 1, engine, out object e)) dst.Add(e); else return false;
				result = dst; return true;
			}
			if (type.IsClass && (type.Assembly == engineAssembly || type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System")))
			{
				// The copy takes the runtime type of the value, so a derived object stays derived;
				// Unity's serializer goes by the field's declared type and would keep only the
				// fields of that type.
				Type vt = value.GetType();
				object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
				CopyFields(value, copy, map, depth + 1);
				result = copy; return true;
			}
			return engine;
		}
	}
}
