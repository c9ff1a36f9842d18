// A plain stand-in of the Unity engine: colliders, the character controller, the camera and ray casts.
// Boxes are axis-aligned; there is no rigid-body simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Colliders report axis-aligned boxes built from position and lossy scale, and rotation is
	/// ignored, unlike Unity. Physics.Raycast tests these boxes with a slab test, and
	/// CharacterController.Move checks them against every trigger in the scene.
	/// </summary>
	public class Collider : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public bool isTrigger;

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		internal bool Takes() { return on && !destroyed && !gameObject.pendingDestroy && gameObject.activeInHierarchy && !gameObject.asset; }

		internal static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center, s = (a.size + b.size) * 0.5f;
			return Math.Abs(d.x) <= s.x && Math.Abs(d.y) <= s.y && Math.Abs(d.z) <= s.z;
		}

		// Slab test: the distance along the ray to the box, or -1.
		internal float Hit(Ray ray)
		{
			Bounds b = WorldBounds();
			Vector3 min = b.center - b.size * 0.5f, max = b.center + b.size * 0.5f;
			float t0 = 0, t1 = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1; continue; }
				float a = (lo[i] - o[i]) / d[i], c = (hi[i] - o[i]) / d[i];
				if (a > c) { float tmp = a; a = c; c = tmp; }
				t0 = Math.Max(t0, a); t1 = Math.Min(t1, c);
				if (t0 > t1) return -1;
			}
			return t0;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
		}
	}

	public enum CollisionFlags { None = 0 }

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		[NonSerialized] readonly HashSet<Collider> touching = new HashSet<Collider>();

		internal override Bounds WorldBounds()
		{
			return new Bounds(transform.position, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
		}

		// Moves the transform; coming to overlap a trigger sends OnTriggerEnter to both objects.
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			Bounds me = WorldBounds();
			foreach (GameObject g in Host.Scene())
				foreach (Component c in g.components.ToArray())
				{
					Collider col = c as Collider;
					if (col == null || col == this || !col.isTrigger) continue;
					bool over = col.Takes() && Takes() && Overlap(me, col.WorldBounds());
					if (over && touching.Add(col))
					{
						Host.SendToObject(col.gameObject, "OnTriggerEnter", this);
						Host.SendToObject(gameObject, "OnTriggerEnter", col);
					}
					else if (!over) touching.Remove(col);
				}
			return CollisionFlags.None;
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin { get; private set; }
		public Vector3 direction { get; private set; }
		internal Ray(Vector3 origin, Vector3 direction) : this() { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.Scene())
					if (g.tag == "MainCamera" && g.activeInHierarchy)
					{
						Camera c = g.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		Vector3 Axis(float px, float py)
		{
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360), aspect = (float)Screen.width / Screen.height;
			return new Vector3((2 * px / Screen.width - 1) * t * aspect, (2 * py / Screen.height - 1) * t, 1);
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.rotation * Axis(position.x, position.y)); }

		internal Vector3 WorldToScreen(Vector3 world)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360), aspect = (float)Screen.width / Screen.height;
			if (v.z <= 0) return new Vector3(-1, -1, v.z);
			return new Vector3((v.x / v.z / (t * aspect) + 1) * Screen.width / 2, (v.y / v.z / t + 1) * Screen.height / 2, v.z);
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject g in Host.Scene())
			{
				if ((layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.components)
				{
					Collider col = c as Collider;
					if (col == null || !col.Takes()) continue;
					// A ray that starts inside a box hits it at distance 0 here, whereas Unity's
					// Physics.Raycast does not report colliders the ray starts inside.
					float d = col.Hit(ray);
					if (d < 0 || d > maxDistance || d >= best) continue;
					best = d;
					hitInfo = new RaycastHit { transform = col.transform, point = ray.origin + ray.direction * d };
				}
			}
			return best != float.MaxValue;
		}
	}

	// A fixed layer table: Unity's built-in layers and the names the code asks for.
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Enemy", "Event", "Player" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
	}
}
