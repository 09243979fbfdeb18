// The engine's stand-in: plain physics (axis-aligned boxes, rays, trigger/collision enter) and the orthographic Camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
		internal virtual Vector3 Extents => Vector3.zero;
		internal virtual Vector3 Center => transform.position;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		internal override Vector3 Center => transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale);
		/// <summary>
		/// The box never turns with the transform, because only its center is rotated, so a rotated
		/// object keeps an axis-aligned box, unlike Unity, whose box collider is oriented with its
		/// transform.
		/// </summary>
		internal override Vector3 Extents { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		internal float distance;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		static IEnumerable<Collider> Active() => Engine.SceneObjects().SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled);

		static bool Hit(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default;
			Vector3 min = c.Center - c.Extents, max = c.Center + c.Extents;
			// With near starting at 0, a ray whose origin lies inside a box hits it at distance 0,
			// whereas Unity's raycasts do not report a collider that contains their origin.
			float near = 0, far = maxDistance;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			hit = new RaycastHit { collider = c, distance = near };
			return true;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			var ray = new Ray(origin, direction);
			var hits = new List<RaycastHit>();
			foreach (Collider c in Active()) if (Hit(c, ray, distance, out RaycastHit h)) hits.Add(h);
			return hits.ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, distance);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}

		static bool Overlap(Collider a, Collider b, out Vector3 point)
		{
			Vector3 ac = a.Center, ae = a.Extents, bc = b.Center, be = b.Extents;
			Vector3 lo = new Vector3(Math.Max(ac.x - ae.x, bc.x - be.x), Math.Max(ac.y - ae.y, bc.y - be.y), Math.Max(ac.z - ae.z, bc.z - be.z));
			Vector3 hi = new Vector3(Math.Min(ac.x + ae.x, bc.x + be.x), Math.Min(ac.y + ae.y, bc.y + be.y), Math.Min(ac.z + ae.z, bc.z + be.z));
			point = (lo + hi) / 2;
			return lo.x <= hi.x && lo.y <= hi.y && lo.z <= hi.z;
		}

		/// Moves rigidbodies by their velocity, then sends the enter messages of pairs that began to overlap.
		internal static void Step()
		{
			// Velocity only moves the transform, with no gravity and no push-back between bodies,
			// unlike a Unity rigidbody, which falls under gravity by default and is stopped by
			// other colliders.
			foreach (Rigidbody r in Engine.SceneObjects().SelectMany(go => go.components.OfType<Rigidbody>()).ToArray())
				r.transform.position += r.velocity * Time.deltaTime;
			Collider[] all = Active().ToArray();
			var now = new HashSet<(Collider, Collider)>();
			var enter = new List<(Collider, Collider, Vector3)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					if ((a.attachedRigidbody == null && b.attachedRigidbody == null) || !Overlap(a, b, out Vector3 p)) continue;
					now.Add((a, b));
					if (!Engine.touching.Contains((a, b))) enter.Add((a, b, p));
				}
			Engine.touching = now;
			// Only enter messages are sent here, while Unity also sends the matching Stay and Exit
			// messages.
			foreach (var (a, b, p) in enter)
			{
				bool trigger = a.isTrigger || b.isTrigger;
				Tell(a, b, p, trigger); Tell(b, a, p, trigger);
			}
		}
		static void Tell(Collider self, Collider other, Vector3 point, bool trigger)
		{
			object arg = trigger ? other : new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
			var targets = new List<GameObject> { self.gameObject };
			Rigidbody r = self.attachedRigidbody;
			if (r && r.gameObject != self.gameObject) targets.Add(r.gameObject);
			foreach (GameObject go in targets)
				if (go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
						Engine.Send(mb, trigger ? "OnTriggerEnter" : "OnCollisionEnter", arg);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// The first active, enabled camera tagged "MainCamera".
		public static Camera main => Engine.SceneObjects().Where(go => go.tag == "MainCamera")
			.SelectMany(go => go.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

		float HalfWidth => orthographicSize * Screen.width / Screen.height;
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((l.x / HalfWidth + 1) / 2 * Screen.width, (l.y / orthographicSize + 1) / 2 * Screen.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var l = new Vector3((position.x / Screen.width * 2 - 1) * HalfWidth, (position.y / Screen.height * 2 - 1) * orthographicSize, position.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 position) =>
			new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0.3f)), transform.rotation * Vector3.forward);
	}
}
