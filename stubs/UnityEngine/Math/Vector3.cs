// Stand-in for Unity's API (not Unity): Vector3, left-handed (X right, Y up, Z forward).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unity converts implicitly between Vector3 and Vector2; this stub has no such conversion.
	/// </summary>
	public struct Vector3
	{
		const float Tolerance = 1E-05f;
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public float this[int index]
		{
			get { return index switch { 0 => x, 1 => y, 2 => z, _ => throw new IndexOutOfRangeException() }; }
			set { switch (index) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; default: throw new IndexOutOfRangeException(); } }
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { return Normalize(this); } }
		public void Normalize() { this = Normalize(this); }

		public static Vector3 Normalize(Vector3 value)
		{
			float m = value.magnitude;
			return m > Tolerance ? value / m : zero;
		}
		public static float Dot(Vector3 lhs, Vector3 rhs) { return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z; }
		public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);
		}
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		// Angle in degrees between two directions, 0..180.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = Mathf.Clamp(Dot(from.normalized, to.normalized), -1f, 1f);
			return MathF.Acos(d) * Mathf.Rad2Deg;
		}
		public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
		}
		// Turns the direction through the arc and lerps the length.
		public static Vector3 Slerp(Vector3 from, Vector3 to, float t)
		{
			t = Mathf.Clamp01(t);
			float len = Mathf.Lerp(from.magnitude, to.magnitude, t);
			Vector3 a = from.normalized, b = to.normalized;
			if (a == zero || b == zero)
				return Lerp(from, to, t);
			float angle = Angle(a, b);
			Vector3 axis = Cross(a, b);
			if (axis.sqrMagnitude < 1E-12f)
			{
				if (Dot(a, b) > 0f)
					return a * len;
				axis = Cross(a, Mathf.Abs(a.x) < 0.9f ? right : up);
			}
			return Quaternion.AngleAxis(angle * t, axis) * a * len;
		}
		public static Vector3 Project(Vector3 vector, Vector3 onNormal)
		{
			float n = Dot(onNormal, onNormal);
			return n < Mathf.Epsilon ? zero : onNormal * (Dot(vector, onNormal) / n);
		}
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z)); }
		public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z)); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		// Approximate, as Unity: equal when closer than 1e-5.
		public static bool operator ==(Vector3 lhs, Vector3 rhs) { return (lhs - rhs).sqrMagnitude < Tolerance * Tolerance; }
		public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }

		public override bool Equals(object other) { return other is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return ToString("F1"); }
		public string ToString(string format)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(" + x.ToString(format, c) + ", " + y.ToString(format, c) + ", " + z.ToString(format, c) + ")";
		}
	}
}
