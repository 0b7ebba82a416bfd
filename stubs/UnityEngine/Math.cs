// A stand-in for Unity's engine: vectors, rotations, colours and random numbers.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 up = new Vector3(0, 1, 0);

		public float magnitude
		{
			get { return MathF.Sqrt(Dot(this, this)); }
		}

		public Vector3 normalized
		{
			get { return magnitude > 1e-5f ? this * (1f / magnitude) : zero; }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		/// <summary>
		/// Internal here, while Unity's Vector3.Dot and Vector3.Cross are public; Mesh and Physics
		/// in these stubs still reach them.
		/// </summary>
		internal static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		internal static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized * MathF.Sin(angle * MathF.PI / 360f);
			return new Quaternion(n.x, n.y, n.z, MathF.Cos(angle * MathF.PI / 360f));
		}

		// Unity's order: about z, then x, then y
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 zAxis = forward.normalized;
			Vector3 xAxis = Vector3.Cross(up, zAxis).normalized;
			if (zAxis.magnitude == 0 || xAxis.magnitude == 0)
				return identity;
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);

			// the quaternion of the rotation matrix whose columns are the three axes
			float trace = xAxis.x + yAxis.y + zAxis.z;
			if (trace > 0)
			{
				float s = MathF.Sqrt(trace + 1f) * 2f;
				return new Quaternion((yAxis.z - zAxis.y) / s, (zAxis.x - xAxis.z) / s, (xAxis.y - yAxis.x) / s, s / 4f);
			}
			if (xAxis.x > yAxis.y && xAxis.x > zAxis.z)
			{
				float s = MathF.Sqrt(1f + xAxis.x - yAxis.y - zAxis.z) * 2f;
				return new Quaternion(s / 4f, (yAxis.x + xAxis.y) / s, (zAxis.x + xAxis.z) / s, (yAxis.z - zAxis.y) / s);
			}
			if (yAxis.y > zAxis.z)
			{
				float s = MathF.Sqrt(1f + yAxis.y - xAxis.x - zAxis.z) * 2f;
				return new Quaternion((yAxis.x + xAxis.y) / s, s / 4f, (zAxis.y + yAxis.z) / s, (zAxis.x - xAxis.z) / s);
			}
			float t = MathF.Sqrt(1f + zAxis.z - xAxis.x - yAxis.y) * 2f;
			return new Quaternion((zAxis.x + xAxis.z) / t, (zAxis.y + yAxis.z) / t, t / 4f, (xAxis.y - yAxis.x) / t);
		}

		/// <summary>
		/// An instance method giving the conjugate, where Unity offers the static
		/// Quaternion.Inverse(rotation).
		/// </summary>
		internal Quaternion Inverse()
		{
			return new Quaternion(-x, -y, -z, w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		// read back from the rotation matrix, in degrees from 0 to 360
		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * (y * z - w * x);
				float m02 = 2f * (x * z + w * y), m22 = 1f - 2f * (x * x + y * y);
				float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z);
				Vector3 radians = new Vector3(MathF.Asin(Math.Clamp(-m12, -1f, 1f)), MathF.Atan2(m02, m22), MathF.Atan2(m10, m11));
				return new Vector3(Degrees(radians.x), Degrees(radians.y), Degrees(radians.z));
			}
		}

		static float Degrees(float radians)
		{
			return (radians * 180f / MathF.PI + 360f) % 360f;
		}

		public override string ToString()
		{
			return eulerAngles.ToString();
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static readonly Color green = new Color(0, 1, 0, 1);
		public static readonly Color magenta = new Color(1, 0, 1, 1);

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}
}
