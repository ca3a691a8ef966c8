// A stand-in for the Unity engine: vectors, rotations, matrices, colours, rectangles and random numbers.
using System;
using Numerics = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		/// <summary>
		/// Any index other than 0 or 1 reads and writes z in this stub, whereas Unity throws
		/// IndexOutOfRangeException for an index outside 0 to 2.
		/// </summary>
		public float this[int index] {
			get { return index == 0 ? x : index == 1 ? y : z; }
			set { if (index == 0) x = value; else if (index == 1) y = value; else z = value; }
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }

		public float magnitude { get { return Mathf.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { float length = magnitude; return length > 1e-5f ? this / length : zero; } }
		public void Normalize() { this = normalized; }

		public static Vector3 Cross(Vector3 lhs, Vector3 rhs) {
			return new Vector3(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);
		}
		public static float Dot(Vector3 lhs, Vector3 rhs) { return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 lhs, Vector3 rhs) { var difference = lhs - rhs; return Dot(difference, difference) < 1e-10f; }
		public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }
		public override bool Equals(object other) { return other is Vector3 && ((Vector3)other).x == x && ((Vector3)other).y == y && ((Vector3)other).z == z; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }

		internal Numerics.Vector3 numerics { get { return new Numerics.Vector3(x, y, z); } }
		internal Vector3(Numerics.Vector3 v) : this(v.X, v.Y, v.Z) { }
	}

	public struct Quaternion {
		internal Numerics.Quaternion value;

		internal Quaternion(Numerics.Quaternion value) { this.value = value; }

		public static Quaternion identity { get { return new Quaternion(Numerics.Quaternion.Identity); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			return new Quaternion(Numerics.Quaternion.CreateFromAxisAngle(axis.normalized.numerics, angle * Mathf.Deg2Rad));
		}

		/// <summary>
		/// Rotates z degrees around z, then x degrees around x, then y degrees around y.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}

		/// <summary>
		/// The rotation whose forward (z) axis points along forward, its up axis as near to upwards as it can be.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 z = forward.normalized;
			Vector3 x = Vector3.Cross(upwards, z).normalized;
			if (x == Vector3.zero) x = Vector3.Cross(new Vector3(1, 0, 0), z).normalized;
			Vector3 y = Vector3.Cross(z, x);
			var rotation = new Numerics.Matrix4x4(x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, 0, 0, 0, 1);
			return new Quaternion(Numerics.Quaternion.Normalize(Numerics.Quaternion.CreateFromRotationMatrix(rotation)));
		}

		public static Quaternion Inverse(Quaternion rotation) { return new Quaternion(Numerics.Quaternion.Inverse(rotation.value)); }

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs) { return new Quaternion(lhs.value * rhs.value); }
		public static Vector3 operator *(Quaternion rotation, Vector3 point) { return new Vector3(Numerics.Vector3.Transform(point.numerics, rotation.value)); }
	}

	public struct Matrix4x4 {
		internal Numerics.Matrix4x4 value;

		internal Matrix4x4(Numerics.Matrix4x4 value) { this.value = value; }

		public Vector3 MultiplyPoint3x4(Vector3 point) { return new Vector3(Numerics.Vector3.Transform(point.numerics, value)); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color cyan { get { return new Color(0, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }

		public static Color Lerp(Color a, Color b, float t) {
			t = Math.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float left, float top, float width, float height) { x = left; y = top; this.width = width; this.height = height; }

		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Tan(float f) { return MathF.Tan(f); }
		public static float Atan(float f) { return MathF.Atan(f); }
		public static float Exp(float power) { return MathF.Exp(power); }
		public static float Log(float f) { return MathF.Log(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random {
		static readonly System.Random generator = new System.Random();

		/// <summary>
		/// NextDouble gives 0 up to but below 1, so this stub never returns 1, which Unity's
		/// Random.value can.
		/// </summary>
		public static float value { get { return (float)generator.NextDouble(); } }

		/// <summary>
		/// Because value stays below 1, this gives min up to but not including max when min is
		/// below max, whereas Unity's float Range can also return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static Vector3 insideUnitSphere {
			get {
				Vector3 point;
				do {
					point = new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1));
				} while (Vector3.Dot(point, point) > 1);
				return point;
			}
		}
	}
}
