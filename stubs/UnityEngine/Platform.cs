// Stand-in for the Unity engine's time, input, screen, camera, application, PlayerPrefs and 2D physics
// queries: only the members that src/, the host and the tests call. Engine.cs drives them.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// 0 stops FixedUpdate, physics and WaitForSeconds.
		/// </summary>
		public static float timeScale = 1.0f;

		/// <summary>
		/// Scaled seconds since the start.
		/// </summary>
		public static float time
		{
			get { return (float)Engine.time; }
		}

		public static float deltaTime
		{
			get { return Engine.inFixedStep ? Engine.FIXED_STEP : Engine.FRAME * timeScale; }
		}
	}

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key)
		{
			return Engine.Key == key;
		}

		public static bool GetMouseButton (int button)
		{
			return button == 0 && Engine.MouseDown;
		}

		/// <summary>
		/// In screen pixels.
		/// </summary>
		public static Vector3 mousePosition
		{
			get { return Engine.MousePosition; }
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return Engine.ScreenWidth; }
		}

		public static int height
		{
			get { return Engine.ScreenHeight; }
		}
	}

	/// <summary>
	/// Orthographic, 4.5 units half height, centred on the origin.
	/// </summary>
	public class Camera
	{
		private const float HALF_HEIGHT = 4.5f;

		public static readonly Camera main = new Camera ();

		private static float UnitsPerPixel
		{
			get { return 2.0f * HALF_HEIGHT / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			return new Vector3 ((position.x - Screen.width / 2.0f) * UnitsPerPixel, (position.y - Screen.height / 2.0f) * UnitsPerPixel, position.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			return new Vector3 (position.x / UnitsPerPixel + Screen.width / 2.0f, position.y / UnitsPerPixel + Screen.height / 2.0f, position.z);
		}
	}

	public static class Application
	{
		/// <summary>
		/// The scene changes at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name)
		{
			Engine.pendingScene = name;
		}

		public static void Quit ()
		{
			Engine.Log ("quit");
			Engine.Quitting = true;
		}

		public static void OpenURL (string url)
		{
			Engine.Log ("open " + url);
		}
	}

	/// <summary>
	/// Kept as key=value lines in PlayerPrefs.txt in the working folder, read at first use.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FILE = "PlayerPrefs.txt";
		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string> ();
					if (File.Exists (FILE))
						foreach (string line in File.ReadAllLines (FILE))
							values [line.Substring (0, line.IndexOf ('='))] = line.Substring (line.IndexOf ('=') + 1);
				}
				return values;
			}
		}

		public static void SetString (string key, string value)
		{
			Values [key] = value;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			string value;
			return Values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void Save ()
		{
			File.WriteAllLines (FILE, Values.Select (pair => pair.Key + "=" + pair.Value));
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
		}

		/// <summary>
		/// The next use reads the file again, as after a restart.
		/// </summary>
		internal static void Forget ()
		{
			values = null;
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer (string layerName)
		{
			return layerName == "UI" ? 5 : 0;
		}
	}

	public struct RaycastHit2D
	{
		public BoxCollider2D collider;

		public static implicit operator bool (RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// Only a zero direction is met here: it hits an enabled collider on the mask that holds the
		/// origin.
		/// </summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return new RaycastHit2D { collider = Engine.Colliders ().LastOrDefault (c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Contains (origin)) };
		}
	}
}
