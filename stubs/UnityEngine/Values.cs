// Stand-in for the game engine's value types and small helpers (UnityEngine): vectors, colours,
// maths, random numbers and attributes, as far as the game's scripts call them.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 (float x, float y) : this (x, y, 0f)
		{
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 Scale (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		/// <summary>t is clamped to 0..1.</summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = t < 0f ? 0f : (t > 1f ? 1f : t);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion
	{
		public static Quaternion Euler (float x, float y, float z)
		{
			// Ignores its three angles and returns the default all-zero value, unlike Unity, whose
			// Euler builds the rotation the angles describe.
			return new Quaternion ();
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c)
		{
			return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32 (byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static float Floor (float f)
		{
			return (float)System.Math.Floor (f);
		}

		public static float Max (float a, float b)
		{
			return System.Math.Max (a, b);
		}
	}

	public static class Random
	{
		static System.Random source = new System.Random ();

		/// <summary>Setting it makes the numbers that follow repeatable.</summary>
		public static int seed {
			set { source = new System.Random (value); }
		}

		/// <summary>min to max - 1.</summary>
		public static int Range (int min, int max)
		{
			return source.Next (min, max);
		}

		public static float Range (float min, float max)
		{
			// NextDouble stays below 1, so this never returns max, unlike Unity's float Range,
			// which can return max.
			return min + (float)source.NextDouble () * (max - min);
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	[System.AttributeUsage (System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute
	{
	}
}
