// A plain stand-in of the Unity engine: vectors, quaternions, colours, rects and Mathf.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float math over System.Math stands in for Unity's value types. Quaternion rotation, Euler
	/// conversion and look rotation are built from AngleAxis and the quaternion product. Several
	/// members that are public in Unity are internal here and cannot be called from other
	/// assemblies: Vector3.magnitude, Dot and Scale, Quaternion's constructor, identity, Inverse,
	/// AngleAxis and Angle, and the Bounds constructor.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static bool operator ==(Vector2 lhs, Vector2 rhs) { Vector2 d = lhs - rhs; return d.x * d.x + d.y * d.y < 1e-10f; }
		public static bool operator !=(Vector2 lhs, Vector2 rhs) { return !(lhs == rhs); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		internal float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized
		{
			get { float m = magnitude; return m > 1e-5f ? this / m : zero; }
		}

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static bool operator ==(Vector3 lhs, Vector3 rhs) { return (lhs - rhs).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);
		}
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m == 0) return target;
			return current + d / m * maxDistanceDelta;
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		internal static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		internal static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		// Unity's order: z, then x, then y.
		public static Quaternion Euler(Vector3 euler)
		{
			return AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, new Vector3(1, 0, 0)) * AngleAxis(euler.z, new Vector3(0, 0, 1));
		}

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * new Vector3(0, 0, 1), u = this * Vector3.up, r = this * new Vector3(1, 0, 0);
				double ex = Math.Asin(Math.Max(-1, Math.Min(1, -f.y)));
				double ey = Math.Atan2(f.x, f.z);
				double ez = Math.Atan2(r.y, u.y);
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
		}
		static float Deg(double r) { float d = (float)(r * 180 / Math.PI); return d < 0 ? d + 360 : d; }

		internal static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Math.Min(1, Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w));
			return (float)(Math.Acos(dot) * 2 * 180 / Math.PI);
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			if (angle <= maxDegreesDelta || angle == 0) return to;
			float t = maxDegreesDelta / angle;
			float dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
			if (dot < 0) { to = new Quaternion(-to.x, -to.y, -to.z, -to.w); dot = -dot; }
			double th = Math.Acos(Math.Min(1, dot)), sn = Math.Sin(th);
			float a = (float)(Math.Sin((1 - t) * th) / sn), b = (float)(Math.Sin(t * th) / sn);
			return new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
		}

		// Looks along view with the world's up as up.
		public void SetLookRotation(Vector3 view)
		{
			Vector3 f = view.normalized;
			if (f == Vector3.zero) { this = identity; return; }
			double yaw = Math.Atan2(f.x, f.z) * 180 / Math.PI;
			double pitch = -Math.Asin(Math.Max(-1, Math.Min(1, f.y))) * 180 / Math.PI;
			this = Euler(new Vector3((float)pitch, (float)yaw, 0));
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		/// <summary>
		/// Every channel is compared exactly here. Unity compares colours approximately, as Vector4
		/// values within a small tolerance, so two colours that differ only by rounding compare
		/// unequal in this stub.
		/// </summary>
		public static bool operator ==(Color lhs, Color rhs) { return lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b && lhs.a == rhs.a; }
		public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }
		public override bool Equals(object o) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
	}

	public struct Rect
	{
		float xMin, yMin, w, h;
		public Rect(float x, float y, float width, float height) { xMin = x; yMin = y; w = width; h = height; }
		public float x { get { return xMin; } set { xMin = value; } }
		public float y { get { return yMin; } set { yMin = value; } }
		public float width { get { return w; } set { w = value; } }
		public float height { get { return h; } set { h = value; } }
		public override string ToString() { return string.Format("({0}, {1}, {2}, {3})", x, y, width, height); }
	}

	public struct Bounds
	{
		internal Vector3 center;
		Vector3 sz;
		internal Bounds(Vector3 center, Vector3 size) { this.center = center; sz = size; }
		public Vector3 size { get { return sz; } }
	}

	public struct Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	}
}
