// Stand-in of the Unity engine's value types and maths: only the members that the game's scripts
// call, written from those callers.
using System;

namespace UnityEngine {

	public record struct Vector2(float x, float y);

	/// <summary>
	/// Equality here is exact, field by field, while Unity's == counts vectors within a tiny
	/// distance of each other as equal.
	/// </summary>
	public record struct Vector3(float x, float y, float z) {
		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 one = new Vector3(1, 1, 1);
		public static readonly Vector3 up = new Vector3(0, 1, 0);
		public static readonly Vector3 left = new Vector3(-1, 0, 0);
		public static readonly Vector3 right = new Vector3(1, 0, 0);
		public static readonly Vector3 forward = new Vector3(0, 0, 1);

		public float this[int axis] {
			// Any index other than 0 or 1 reaches z here, while Unity throws for an index outside
			// 0 to 2.
			get { return axis == 0 ? x : axis == 1 ? y : z; }
			set { if (axis == 0) x = value; else if (axis == 1) y = value; else z = value; }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	public struct Quaternion {
		float x, y, z, w;
		Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

		internal static Quaternion AngleAxis(float degrees, Vector3 axis) {
			float half = degrees * MathF.PI / 360, length = MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			Vector3 v = axis * (MathF.Sin(half) / length);
			return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		// Rotates v: v + 2w(u x v) + 2u x (u x v), with u the vector part.
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 t = new Vector3(2 * (q.y * v.z - q.z * v.y), 2 * (q.z * v.x - q.x * v.z), 2 * (q.x * v.y - q.y * v.x));
			return v + t * q.w + new Vector3(q.y * t.z - q.z * t.y, q.z * t.x - q.x * t.z, q.x * t.y - q.y * t.x);
		}
	}

	public record struct Color(float r, float g, float b, float a = 1) {
		public static readonly Color white = new Color(1, 1, 1);
		public static readonly Color black = new Color(0, 0, 0);
		public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f);
		public static readonly Color red = new Color(1, 0, 0);
		public static readonly Color green = new Color(0, 1, 0);
		public static readonly Color blue = new Color(0, 0, 1);
		public static readonly Color yellow = new Color(1, 0.92f, 0.016f);
		public static readonly Color magenta = new Color(1, 0, 1);

		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public record struct Color32(byte r, byte g, byte b, byte a) {
		public static implicit operator Color32(Color c) { return new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a)); }
		static byte Byte(float f) { return (byte)MathF.Round(Math.Clamp(f, 0, 1) * 255); }
	}

	public static class ColorUtility {
		public static string ToHtmlStringRGBA(Color color) {
			Color32 c = color;
			return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
		}
	}

	public static class Mathf {
		public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Abs(float f) { return MathF.Abs(f); }
		public static float Pow(float f, float p) { return MathF.Pow(f, p); }
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }
		// The top is left out for ints and included for floats.
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + value * (max - min); }
		public static float value { get { return (float)(random.Next() / (double)(int.MaxValue - 1)); } }
	}

	public static class Time {
		/// <summary>
		/// Every frame counts as 0.02 seconds here, however long it took, while Unity measures each
		/// frame.
		/// </summary>
		public const float deltaTime = 0.02f;
	}
}
