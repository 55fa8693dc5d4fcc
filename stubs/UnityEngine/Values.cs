// Stand-in for the Unity engine's value types, Mathf and Random: only the members that src/, the host and
// the tests call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt (x * x + y * y); }
		}

		public static Vector2 operator + (Vector2 a, Vector2 b)
		{
			return new Vector2 (a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator - (Vector2 a, Vector2 b)
		{
			return new Vector2 (a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator * (Vector2 a, float d)
		{
			return new Vector2 (a.x * d, a.y * d);
		}

		public static implicit operator Vector2 (Vector3 v)
		{
			return new Vector2 (v.x, v.y);
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0.0f);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static readonly Vector3 zero = new Vector3 ();

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
		public static readonly Quaternion identity = new Quaternion ();
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public static readonly Color black = new Color (0.0f, 0.0f, 0.0f, 1.0f);

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	/// <summary>
	/// Only the size is kept.
	/// </summary>
	public struct Rect
	{
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public enum KeyCode
	{
		/// <summary>
		/// Escape is 0 here, whereas Unity gives KeyCode.Escape the value 27.
		/// </summary>
		Escape
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static int RoundToInt (float f)
		{
			return (int)Math.Round (f, MidpointRounding.ToEven);
		}

		public static float Abs (float f)
		{
			return Math.Abs (f);
		}

		public static int Max (int a, int b)
		{
			return Math.Max (a, b);
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random ();

		public static int seed
		{
			// Unity also lets seed be read; here it is set only, and each set starts a new
			// System.Random with that seed.
			set { random = new System.Random (value); }
		}

		/// <summary>
		/// Both ends included.
		/// </summary>
		public static float Range (float min, float max)
		{
			return min + (float)random.NextDouble () * (max - min);
		}

		/// <summary>
		/// max excluded.
		/// </summary>
		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	/// <summary>
	/// Waits on scaled time: it does not end while Time.timeScale is 0.
	/// </summary>
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}
}
