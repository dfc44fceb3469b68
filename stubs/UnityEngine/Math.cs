// Stand-in for the Unity engine, not Unity's code: the vectors and Mathf calls that the scripts use.
using System;

namespace UnityEngine {

	public struct Vector2 {

		public float x, y;
		public static readonly Vector2 zero = new Vector2 (0.0f, 0.0f), right = new Vector2 (1.0f, 0.0f), up = new Vector2 (0.0f, 1.0f);

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator * (Vector2 v, float d) { return new Vector2 (v.x * d, v.y * d); }
	}

	public struct Vector3 {

		public float x, y, z;
		public static readonly Vector3 zero = new Vector3 (0.0f, 0.0f, 0.0f);

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator * (Vector3 v, float d) { return new Vector3 (v.x * d, v.y * d, v.z * d); }

		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public static class Mathf {

		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp (t, 0.0f, 1.0f); }

		public static float Abs (float f) { return Math.Abs (f); }

		/// <summary>
		/// 1 for zero too, as in Unity.
		/// </summary>
		public static float Sign (float f) { return f >= 0.0f ? 1.0f : -1.0f; }

		public static int CeilToInt (float f) { return (int)Math.Ceiling (f); }
	}
}
