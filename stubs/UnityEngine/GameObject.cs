// The engine's stand-in: GameObject and Transform (hierarchy, activation, world and local TRS).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, prefab, keepOnLoad;
		/// <summary>
		/// Any string is taken as a tag in this stub; Unity throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept as the layer in this stub; Unity reports an error for a layer outside 0
		/// to 31.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; }

		public GameObject(string name) : this(name, false) { }
		public GameObject() : this("New Game Object", false) { }
		internal GameObject(string name, bool prefab)
		{
			this.name = name; this.prefab = prefab;
			transform = new Transform { owner = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		internal bool inScene => !destroyed && !transform.root.gameObject.prefab;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			Engine.Refresh(this);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in transform.children.ToArray()) t.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T GetComponent<T>() { foreach (Component c in components) if (c is T t && c) return t; return default; }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c) && c) return c; return null; }
		public T[] GetComponentsInChildren<T>() { var list = new List<T>(); Collect(list); return list.ToArray(); }
		void Collect<T>(List<T> list)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components) if (c is T t && c) list.Add(t);
			foreach (Transform child in transform.children) child.gameObject.Collect(list);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			// Only the first type named by each RequireComponent is added in this stub; Unity also
			// adds the second and third types the attribute can carry.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = Engine.Construct(type, this);
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.RefreshBehaviour(mb);
			return c;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour mb) Engine.Send(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split('/', 2);
				foreach (GameObject go in Engine.SceneObjects())
					if (go.transform.parent == null && go.name == parts[0]) { Transform t = go.transform.Find(parts[1]); if (t && t.gameObject.activeInHierarchy) return t.gameObject; }
				return null;
			}
			return Engine.SceneObjects().FirstOrDefault(go => go.name == name);
		}
		/// <summary>
		/// A tag that matches nothing gives an empty array in this stub, unlike Unity, which throws
		/// when the tag is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(go => go.tag == tag).ToArray();
	}

	public sealed class Transform : Component, System.Collections.IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
			set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

		public Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; t != null; t = t._parent) p = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
			return p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null) p = _parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		/// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get => _parent;
			set
			{
				Vector3 p = position, s = lossyScale; Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				Engine.Refresh(gameObject);
			}
		}
		internal void AttachLocal(Transform parent) { _parent = parent; parent.children.Add(this); }
		internal void Detach() { _parent?.children.Remove(this); _parent = null; }

		public Transform root => _parent == null ? this : _parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// A child by name, or a descendant by a "a/b" path.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public System.Collections.IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}
}
