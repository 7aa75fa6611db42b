// Stands in for the Unity engine: vectors, rotations, matrices, colours and Mathf, as src/ uses them.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public static readonly Vector3 zero = new Vector3 (0f, 0f, 0f);
		public static readonly Vector3 one = new Vector3 (1f, 1f, 1f);

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// The point the fraction t, clamped to 0..1, of the way from a to b.
		/// </summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp (t, 0f, 1f);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		/// <summary>
		/// Prints each float in full, unlike Unity, which rounds each component to a fixed number
		/// of decimals.
		/// </summary>
		public override string ToString () {
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Vector4 {
		public float x, y, z, w;

		public Vector4 (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public static readonly Quaternion identity = new Quaternion (0f, 0f, 0f, 1f);

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>
		/// Rotation by the given degrees about z, then x, then y.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z) {
			return Axis (0f, 1f, 0f, y) * Axis (1f, 0f, 0f, x) * Axis (0f, 0f, 1f, z);
		}

		private static Quaternion Axis (float ax, float ay, float az, float degrees) {
			float half = degrees * (float) Math.PI / 360f;
			float sin = (float) Math.Sin (half);
			return new Quaternion (ax * sin, ay * sin, az * sin, (float) Math.Cos (half));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public struct Matrix4x4 {
		private float[] values;

		public static Matrix4x4 identity {
			get { return TRS (Vector3.zero, Quaternion.identity, Vector3.one); }
		}

		/// <summary>
		/// A default Matrix4x4 has no values array here, so indexing it throws, unlike Unity, where
		/// it reads zero. There is also no setter.
		/// </summary>
		public float this [int row, int column] {
			get { return values[row * 4 + column]; }
		}

		/// <summary>
		/// Scales, then rotates, then moves.
		/// </summary>
		public static Matrix4x4 TRS (Vector3 position, Quaternion q, Vector3 scale) {
			Matrix4x4 m = new Matrix4x4 ();
			m.values = new float[] {
				(1f - 2f * (q.y * q.y + q.z * q.z)) * scale.x, 2f * (q.x * q.y - q.z * q.w) * scale.y, 2f * (q.x * q.z + q.y * q.w) * scale.z, position.x,
				2f * (q.x * q.y + q.z * q.w) * scale.x, (1f - 2f * (q.x * q.x + q.z * q.z)) * scale.y, 2f * (q.y * q.z - q.x * q.w) * scale.z, position.y,
				2f * (q.x * q.z - q.y * q.w) * scale.x, 2f * (q.y * q.z + q.x * q.w) * scale.y, (1f - 2f * (q.x * q.x + q.y * q.y)) * scale.z, position.z,
				0f, 0f, 0f, 1f
			};
			return m;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public static readonly Color white = new Color (1f, 1f, 1f);
		public static readonly Color green = new Color (0f, 1f, 0f);

		public Color (float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString () {
			return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
		}
	}

	/// <summary>
	/// Rounding takes halves to the even neighbour, as the engine does.
	/// </summary>
	public static class Mathf {
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static int Min (int a, int b) { return Math.Min (a, b); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
		public static int Max (int a, int b) { return Math.Max (a, b); }
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp (int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Round (float value) { return (float) Math.Round (value); }
		public static int RoundToInt (float value) { return (int) Math.Round (value); }
		public static float Pow (float value, float power) { return (float) Math.Pow (value, power); }
	}
}
