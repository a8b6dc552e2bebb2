// Stand-in for the Unity engine: math types (Mathf, vectors, Quaternion, Color, Rect, Bounds, AnimationCurve, Random).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
	}

	[Serializable]
	public struct Vector2 : IEquatable<Vector2>
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public bool Equals(Vector2 other) { return x.Equals(other.x) && y.Equals(other.y); }
		public override bool Equals(object other) { return other is Vector2 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
	}

	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		/// <summary>Spherical interpolation: the direction turns, the length moves linearly.</summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float la = a.magnitude, lb = b.magnitude;
			if (la < 1e-6f || lb < 1e-6f) return Lerp(a, b, t);
			Vector3 na = a / la, nb = b / lb;
			float dot = Mathf.Clamp(Dot(na, nb), -1f, 1f);
			float theta = (float)Math.Acos(dot) * t;
			Vector3 rel = nb - na * dot;
			if (rel.sqrMagnitude < 1e-12f) return Lerp(a, b, t);
			Vector3 dir = na * Mathf.Cos(theta) + rel.normalized * Mathf.Sin(theta);
			return dir * (la + (lb - la) * t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public bool Equals(Vector3 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z); }
		public override bool Equals(object other) { return other is Vector3 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>Rotation of z degrees around z, then x around x, then y around y (Unity's order).</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1f, 0f, 0f)) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = Mathf.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public bool Equals(Quaternion o) { return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w); }
		public override bool Equals(object other) { return other is Quaternion q && Equals(q); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
		public override string ToString() { return string.Format("({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w); }
	}

	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		/// <summary>
		/// Colors are compared exactly here, while Unity's == compares them approximately, so
		/// nearly equal colors also count as equal there.
		/// </summary>
		public static bool operator ==(Color a, Color b) { return a.Equals(b); }
		public static bool operator !=(Color a, Color b) { return !a.Equals(b); }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

		public bool Equals(Color o) { return r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a); }
		public override bool Equals(object other) { return other is Color c && Equals(c); }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	[Serializable]
	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

		public static implicit operator Color32(Color c) { return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)); }

		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	[Serializable]
	public struct Rect
	{
		[SerializeField] float m_XMin;
		[SerializeField] float m_YMin;
		[SerializeField] float m_Width;
		[SerializeField] float m_Height;

		public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
	}

	[Serializable]
	public struct Bounds
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
	}

	[Serializable]
	public struct Keyframe
	{
		[SerializeField] float m_Time;
		[SerializeField] float m_Value;

		public Keyframe(float time, float value) { m_Time = time; m_Value = value; }

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
	}

	/// <summary>A curve through its keys; Evaluate interpolates linearly between them (no tangents).</summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
				m_Keys.Sort((p, q) => p.time.CompareTo(q.time));
			}
		}

		public float Evaluate(float time)
		{
			if (m_Keys.Count == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			Keyframe last = m_Keys[m_Keys.Count - 1];
			if (time >= last.time) return last.value;
			for (int i = 1; i < m_Keys.Count; i++)
			{
				Keyframe a = m_Keys[i - 1], b = m_Keys[i];
				if (time <= b.time)
				{
					float span = b.time - a.time;
					return span <= 0f ? b.value : a.value + (b.value - a.value) * ((time - a.time) / span);
				}
			}
			return last.value;
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		/// <summary>A float between min and max, both included.</summary>
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		/// <summary>An int from min (included) to max (excluded); min if they are equal.</summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive > minInclusive) return rng.Next(minInclusive, maxExclusive);
			if (maxExclusive == minInclusive) return minInclusive;
			return maxExclusive + 1 + rng.Next(0, minInclusive - maxExclusive);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = insideUnitSphere;
					if (v.sqrMagnitude > 1e-4f) return v.normalized;
				}
			}
		}
	}
}
