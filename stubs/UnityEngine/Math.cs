// Stand-in for the Unity engine's math types (Vector2, Vector3, Quaternion, Rect, Color, Plane, Mathf, Random) for this project.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0f; }
		/// <summary>
		/// This indexer can only be read, unlike Unity's Vector3 indexer, which can also be
		/// assigned.
		/// </summary>
		public float this[int index] { get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return Sub(a, b); }
		internal static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		internal static Vector3 Mul(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		internal static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		/// <summary>
		/// This constructor and identity are internal here, unlike Unity, where both are public.
		/// </summary>
		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		internal static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// As Unity: rotates around z, then x, then y.
		public static Quaternion Euler(Vector3 euler)
		{
			return Mul(Mul(Axis(0, 1, 0, euler.y), Axis(1, 0, 0, euler.x)), Axis(0, 0, 1, euler.z));
		}
		static Quaternion Axis(float ax, float ay, float az, float deg)
		{
			double h = deg * Math.PI / 360.0;
			float s = (float)Math.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
		}
		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		internal Quaternion Inverse() { return new Quaternion(-x, -y, -z, w); }
		internal Quaternion Normalized()
		{
			float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return n < 1e-6f ? identity : new Quaternion(x / n, y / n, z / n, w / n);
		}
		internal Vector3 Rotate(Vector3 v)
		{
			Quaternion r = Mul(Mul(this, new Quaternion(v.x, v.y, v.z, 0)), Inverse());
			return new Vector3(r.x, r.y, r.z);
		}
		// Euler angles in degrees (0..360) in Unity's ZXY order.
		internal Vector3 ToEuler()
		{
			double sx = 2 * (w * x - y * z);
			sx = Math.Max(-1, Math.Min(1, sx));
			double ex = Math.Asin(sx), ey, ez;
			if (Math.Abs(sx) < 0.9999)
			{
				ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
			}
			else
			{
				ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
				ez = 0;
			}
			return new Vector3(Deg(ex), Deg(ey), Deg(ez));
		}
		static float Deg(double r) { float d = (float)(r * 180.0 / Math.PI) % 360f; return d < 0 ? d + 360f : d; }
	}

	/// <summary>
	/// Rect's properties can only be read here, unlike Unity, where x, y, width, height and the min
	/// and max edges can be set.
	/// </summary>
	public struct Rect
	{
		float _x, _y, _w, _h;
		public Rect(float x, float y, float width, float height) { _x = x; _y = y; _w = width; _h = height; }
		public float x { get { return _x; } }
		public float y { get { return _y; } }
		public float width { get { return _w; } }
		public float height { get { return _h; } }
		public float xMin { get { return _x; } }
		public float xMax { get { return _x + _w; } }
		public float yMin { get { return _y; } }
		public float yMax { get { return _y + _h; } }
		public Vector2 center { get { return new Vector2(_x + _w / 2f, _y + _h / 2f); } }
		internal bool Contains(float px, float py) { return px >= xMin && px < xMax && py >= yMin && py < yMax; }
		public override string ToString() { return "(x:" + _x.ToString("0.00") + ", y:" + _y.ToString("0.00") + ", width:" + _w.ToString("0.00") + ", height:" + _h.ToString("0.00") + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public override string ToString() { return "RGBA(" + r.ToString("0.000") + ", " + g.ToString("0.000") + ", " + b.ToString("0.000") + ", " + a.ToString("0.000") + ")"; }
	}

	/// <summary>
	/// Plane has no members in this stub, unlike Unity's Plane, which has a normal, a distance and
	/// methods such as Raycast.
	/// </summary>
	public struct Plane
	{
	}

	public struct Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		// Unity rounds halves to even.
		public static float Round(float f) { return (float)Math.Round(f); }
	}

	public sealed class Random
	{
		internal static System.Random rng = new System.Random();
		// In [0, 1], as Unity's.
		public static float value { get { return (float)rng.Next(0, 16777217) / 16777216f; } }
	}
}
