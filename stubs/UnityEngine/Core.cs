// A plain stand-in of the Unity engine: Object, GameObject, Component, MonoBehaviour, Transform.
// Only what src/ calls (../shared/unity-api.md), doing the plain work Unity does; no engine behind it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool pendingDestroy;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		// Unity's null: a destroyed object compares equal to null.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name; Unity's ToString adds the type in parentheses after it.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Host.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original); }
		public static void Destroy(Object obj) { Host.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.Root().gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool asset;   // a registered prefab: never updates, never found
		[NonSerialized] internal bool keep;    // DontDestroyOnLoad
		bool active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Transform t = rect ? new RectTransform() : new Transform();
			t.go = this;
			this.components.Add(t);
			Host.Created(this);
			foreach (Type c in components) if (c != typeof(RectTransform) && c != typeof(Transform)) Host.Add(this, c);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			// Neither change sends OnEnable or OnDisable here, unlike Unity; turning an object on
			// only lets Host.Activated send Awake to behaviours not yet awoken.
			if (value) Host.Activated(this);
		}

		public T AddComponent<T>() where T : Component { return (T)Host.Add(this, typeof(T)); }
		public Component AddComponent(Type type) { return Host.Add(this, type); }

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(transform, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, List<T> list)
		{
			if (!t.gameObject.activeSelf || t.destroyed) return;
			foreach (Component c in t.gameObject.components) if (c is T && !c.destroyed) list.Add((T)(object)c);
			foreach (Transform ch in t.children.ToArray()) Collect(ch, list);
		}

		// Active objects of the scene only, by name.
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.Scene())
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		/// <summary>
		/// Starts even on an inactive object, where Unity refuses with an error, and runs the
		/// routine up to its first yield at once.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localSc = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localSc; } set { localSc = value; } }

		internal Vector3 lossyScale
		{
			get { return parentT == null ? localSc : Vector3.Scale(parentT.lossyScale, localSc); }
		}

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		/// <summary>
		/// Uses the lossy scale of the whole chain rather than a product of matrices, so under a
		/// rotated parent with uneven scale the point can differ from Unity's.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		internal Transform Root() { return parentT == null ? this : parentT.Root(); }

		public Transform parent { get { return parentT; } set { SetParent(value); } }

		// Keeps the world position, rotation and scale, as Unity does by default.
		public void SetParent(Transform parent)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = parent;
			if (parent != null)
			{
				parent.children.Add(this);
				Vector3 ps = parent.lossyScale;
				localSc = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
			}
			else localSc = ws;
			rotation = wr;
			position = wp;
			if (parent != null && !parent.gameObject.asset && gameObject.activeInHierarchy) Host.Activated(gameObject);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// A child by name (inactive ones too); "a/b" walks down.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Quaternion q = Quaternion.identity;
			q.SetLookRotation(worldPosition - position);
			rotation = q;
		}

		public void Rotate(Vector3 eulerAngles) { localRot = localRot * Quaternion.Euler(eulerAngles); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Vector2 sizeDelta = new Vector2(100, 100);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class MultilineAttribute : Attribute { }
}
