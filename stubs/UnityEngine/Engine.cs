// Stand-in for the Unity engine's player loop, and the one host-facing class: it holds what the host and the
// tests need and Unity hides (scene builders, frames, mouse, key, screen size, quit flag, the log).
// A frame is 1/60 s of unscaled time; the fixed step is 0.02 s of scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FRAME = 1.0f / 60.0f;
		public const float FIXED_STEP = 0.02f;

		public static TextWriter Out = Console.Out;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();
		public static int ScreenWidth = 600;
		public static int ScreenHeight = 900;
		/// <summary>
		/// In screen pixels.
		/// </summary>
		public static Vector3 MousePosition;
		public static bool MouseDown;
		/// <summary>
		/// Down for the next frame only.
		/// </summary>
		public static KeyCode? Key;
		public static bool Quitting;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static double time;
		internal static bool inFixedStep;
		internal static string pendingScene;

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double resumeAt;
		}

		private static readonly List<Routine> routines = new List<Routine> ();
		private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)> ();
		private static double fixedTime;
		private static int frame;
		private static bool mouseWasDown;
		private static bool mouseExited;
		private static BoxCollider2D pressed;

		/// <summary>
		/// The active objects of the scene, in the order they were made.
		/// </summary>
		public static List<GameObject> Objects
		{
			get { return objects.Where (o => o.live).ToList (); }
		}

		public static void Log (string line)
		{
			Out.WriteLine (line);
		}

		/// <summary>
		/// An object outside the scene, to be cloned by Instantiate.
		/// </summary>
		public static GameObject Prefab (string name)
		{
			return new GameObject (name, false);
		}

		/// <summary>
		/// Removes every object not kept by DontDestroyOnLoad and builds the scene at once.
		/// </summary>
		public static void Load (string scene)
		{
			pendingScene = null;
			foreach (GameObject gameObject in objects.Where (o => !o.kept).ToList ())
				Remove (gameObject);
			Scenes [scene] ();
			Log ("scene " + scene);
		}

		/// <summary>
		/// Forgets the scene, kept objects, time, input and the platforms, and reads PlayerPrefs
		/// afresh: as a restart of the game.
		/// </summary>
		public static void Reset ()
		{
			foreach (GameObject gameObject in objects.ToList ())
				Remove (gameObject);
			routines.Clear ();
			contacts.Clear ();
			pendingScene = null;
			time = fixedTime = 0.0;
			Time.timeScale = 1.0f;
			Key = null;
			MouseDown = mouseWasDown = Quitting = false;
			PlayerPrefs.Forget ();
			Social.Active = null;
			AdMobController.shown = false;
		}

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / FRAME) && !Quitting; i++)
				Frame ();
		}

		public static void Frame ()
		{
			frame++;
			time += FRAME * Time.timeScale;

			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ())
			{
				if (behaviour.started || !behaviour.enabled || !behaviour.gameObject.live)
					continue;
				behaviour.started = true;
				Send (behaviour, "Start");
			}

			fixedTime += FRAME * Time.timeScale;
			while (fixedTime >= FIXED_STEP - 1e-6)
			{
				fixedTime -= FIXED_STEP;
				inFixedStep = true;
				Call ("FixedUpdate");
				Physics ();
				inFixedStep = false;
			}

			Mouse ();
			Call ("Update");

			foreach (Routine routine in routines.ToList ())
			{
				if (routine.owner.gameObject.destroyed || routine.owner.gameObject.gone)
					routines.Remove (routine);
				else if (routine.frame < frame && time >= routine.resumeAt)
					Resume (routine);
			}

			foreach (AudioSource source in Live<AudioSource> ())
				source.Advance (FRAME);

			Key = null;
			foreach (GameObject gameObject in objects.Where (o => time >= o.removeAt).ToList ())
				Remove (gameObject);
			if (pendingScene != null)
				Load (pendingScene);
		}

		/// <summary>
		/// Calls the method of that name, public or private, on the component if it is a script on a
		/// live object. One that returns IEnumerator runs as a coroutine.
		/// </summary>
		internal static void Send (Component component, string methodName, object value = null)
		{
			MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null || !(component is MonoBehaviour) || !component.gameObject.live)
				return;
			object[] arguments = method.GetParameters ().Length == 0 ? null : new[] { value };
			IEnumerator routine = method.Invoke (component, BindingFlags.DoNotWrapExceptions, null, arguments, null) as IEnumerator;
			if (routine != null)
				StartCoroutine ((MonoBehaviour)component, routine);
		}

		/// <summary>
		/// Runs to the first yield at once, as Unity does.
		/// </summary>
		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add (routine);
			Resume (routine);
		}

		internal static List<BoxCollider2D> Colliders ()
		{
			return Live<BoxCollider2D> ().Where (c => c.enabled).ToList ();
		}

		private static List<T> Live<T> ()
		{
			return objects.Where (o => o.live).SelectMany (o => o.components.OfType<T> ()).ToList ();
		}

		private static void Call (string methodName)
		{
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ().Where (b => b.started && b.enabled))
				Send (behaviour, methodName);
		}

		private static void Resume (Routine routine)
		{
			if (!routine.body.MoveNext ())
			{
				routines.Remove (routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.frame = frame;
			routine.resumeAt = time + (wait != null ? wait.seconds : 0.0f);
		}

		private static void Remove (GameObject gameObject)
		{
			gameObject.gone = true;
			objects.Remove (gameObject);
		}

		/// <summary>
		/// Moves the bodies, then tells both sides of each pair of boxes that now overlap and did
		/// not the step before, one at least with a Rigidbody2D. Nothing is pushed apart.
		/// </summary>
		private static void Physics ()
		{
			foreach (Rigidbody2D body in Live<Rigidbody2D> ())
				body.transform.position = (Vector2)body.transform.position + body.velocity * FIXED_STEP;

			List<BoxCollider2D> colliders = Colliders ();
			HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)> ();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider2D a = colliders [i];
					BoxCollider2D b = colliders [j];
					if (a.rigidbody2D == null && b.rigidbody2D == null || !a.Overlaps (b))
						continue;
					touching.Add ((a, b));
					if (contacts.Contains ((a, b)) || !a.gameObject.live || !b.gameObject.live)
						continue;
					a.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
					b.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
				}
			}
			contacts = touching;
		}

		/// <summary>
		/// A press over the topmost (last made) collider sends OnMouseDown; leaving it while held
		/// sends OnMouseExit; a release over it sends OnMouseUpAsButton.
		/// </summary>
		private static void Mouse ()
		{
			Vector2 point = Camera.main.ScreenToWorldPoint (MousePosition);
			if (MouseDown && !mouseWasDown)
			{
				pressed = Colliders ().LastOrDefault (c => c.Contains (point));
				mouseExited = false;
				if (pressed != null)
					pressed.SendMessage ("OnMouseDown");
			}
			else if (MouseDown && pressed != null && !mouseExited && !pressed.Contains (point))
			{
				mouseExited = true;
				pressed.SendMessage ("OnMouseExit");
			}
			else if (!MouseDown && mouseWasDown && pressed != null && pressed.enabled && pressed.Contains (point))
				pressed.SendMessage ("OnMouseUpAsButton");
			mouseWasDown = MouseDown;
		}
	}
}
