// Stand-in for the Unity engine's objects and components: only the members that src/, the host and the
// tests call. Nothing is drawn; Engine.cs runs the frames, physics and mouse events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// True once the object has left the scene: it then compares equal to null, as in Unity.
		/// </summary>
		internal virtual bool removed
		{
			get { return false; }
		}

		public static bool operator == (Object a, Object b)
		{
			bool aNull = ReferenceEquals (a, null) || a.removed;
			bool bNull = ReferenceEquals (b, null) || b.removed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Clones a GameObject with its tag, layer and each component's field values into the scene.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject may be passed here, and the rotation is ignored. Unity also clones
			// from a component and applies the rotation.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject (source.name + "(Clone)");
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.transform.position = position;
			// Only the object's own components are copied, each by a shallow MemberwiseClone.
			// Child objects are not cloned, and fields that point at the original's components
			// still point there, whereas Unity clones the hierarchy and remaps such references.
			foreach (Component component in source.components.Where (c => !(c is Transform)))
			{
				Component clone = (Component)component.MemberwiseClone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			Engine.Log (FormattableString.Invariant ($"spawn {copy.name} {position.x:0.00},{position.y:0.00}"));
			foreach (Component clone in copy.components.ToList ())
				Engine.Send (clone, "Awake");
			return copy;
		}

		/// <summary>
		/// The object gets no more calls at once and leaves the scene at the end of the frame, or
		/// after t scaled seconds, when it goes on until then.
		/// </summary>
		public static void Destroy (Object obj, float t = 0.0f)
		{
			// A component passed in throws InvalidCastException here, where Unity destroys just
			// that component.
			GameObject gameObject = (GameObject)obj;
			if (t <= 0.0f)
				gameObject.destroyed = true;
			gameObject.removeAt = Math.Min (gameObject.removeAt, Time.time + t);
		}

		public static void DestroyObject (Object obj, float t = 0.0f)
		{
			Destroy (obj, t);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true;
		internal bool kept;
		internal bool inScene;
		internal bool destroyed;
		internal bool gone;
		internal float removeAt = float.PositiveInfinity;

		public GameObject (string name) : this (name, true)
		{
		}

		internal GameObject (string name, bool inScene)
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			this.inScene = inScene;
			if (inScene)
				Engine.objects.Add (this);
		}

		internal override bool removed
		{
			get { return gone; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// In the scene, active in the hierarchy and not destroyed: such an object gets calls.
		/// </summary>
		internal bool live
		{
			get { return inScene && !destroyed && !gone && activeInHierarchy; }
		}

		public void SetActive (bool value)
		{
			// Only the flag changes: no OnEnable or OnDisable is sent, as Unity would send.
			active = value;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (string className)
		{
			return AddComponent (Type.GetType ("UnityEngine." + className));
		}

		private Component AddComponent (Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent> (true))
				if (components.All (c => !require.type.IsInstanceOfType (c)))
					AddComponent (require.type);

			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			if (inScene && !gone)
				Engine.Send (component, "Awake");
			return component;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Active objects only.
		/// </summary>
		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (o => o.name == name && o.live);
		}

		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component component in components.ToList ())
				Engine.Send (component, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool removed
		{
			get { return gameObject.removed; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource> (); }
		}

		public Rigidbody2D rigidbody2D
		{
			get { return GetComponent<Rigidbody2D> (); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer> (); }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public void SendMessage (string methodName, object value = null)
		{
			gameObject.SendMessage (methodName, value);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		/// <summary>
		/// Only for the active state: a child of an inactive parent is inactive.
		/// </summary>
		public Transform parent;

		/// <summary>
		/// Always world forward, as no rotation is kept. In Unity it follows the transform's
		/// rotation.
		/// </summary>
		public Vector3 forward
		{
			get { return new Vector3 (0.0f, 0.0f, 1.0f); }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.StartCoroutine (this, routine);
		}
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent (Type type)
		{
			this.type = type;
		}
	}

	public class BoxCollider2D : Behaviour
	{
		public Vector2 size = new Vector2 (1.0f, 1.0f);
		public Vector2 center;

		internal bool Contains (Vector2 point)
		{
			Vector2 middle = (Vector2)transform.position + center;
			return Math.Abs (point.x - middle.x) <= size.x / 2 && Math.Abs (point.y - middle.y) <= size.y / 2;
		}

		internal bool Overlaps (BoxCollider2D other)
		{
			Vector2 distance = (Vector2)transform.position + center - ((Vector2)other.transform.position + other.center);
			return Math.Abs (distance.x) < (size.x + other.size.x) / 2 && Math.Abs (distance.y) < (size.y + other.size.y) / 2;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public class Renderer : Component
	{
		public int sortingLayerID;
		public int sortingOrder;

		/// <summary>
		/// The sprite's pixel size at 100 pixels a unit.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				SpriteRenderer spriteRenderer = this as SpriteRenderer;
				Rect rect = spriteRenderer != null && spriteRenderer.sprite != null ? spriteRenderer.sprite.rect : new Rect ();
				// Only the size is set and the center stays at zero, while Unity's bounds are
				// centered on the renderer in world space.
				return new Bounds { size = new Vector3 (rect.width / 100.0f, rect.height / 100.0f, 0.0f) };
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Animator : Behaviour
	{
		public float speed = 1.0f;
		internal readonly Dictionary<string, int> integers = new Dictionary<string, int> ();
		internal string state;
		internal float normalizedTime;

		public void SetInteger (string name, int value)
		{
			integers [name] = value;
		}

		public int GetInteger (string name)
		{
			int value;
			integers.TryGetValue (name, out value);
			return value;
		}

		public void Play (string stateName, int layer, float normalizedTime)
		{
			// The state is only recorded and normalizedTime never advances. A Unity Animator plays
			// the state and moves its time on each frame.
			state = stateName;
			this.normalizedTime = normalizedTime;
		}
	}

	public class AudioClip : Object
	{
		public readonly float length;

		public AudioClip (string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>
	/// Plays nothing: it logs what it would do and keeps the clip's time on unscaled frame time.
	/// </summary>
	public class AudioSource : Behaviour
	{
		private AudioClip playing;
		public bool loop;
		public float time;
		private bool isPlayingNow;

		public AudioClip clip
		{
			get { return playing; }
			set
			{
				// A different clip stops the source.
				if (value != playing)
					Stop ();
				playing = value;
			}
		}

		public bool isPlaying
		{
			get { return isPlayingNow; }
		}

		public void Play ()
		{
			Engine.Log ("play " + playing.name);
			isPlayingNow = true;
			time = 0.0f;
		}

		public void Pause ()
		{
			Engine.Log ("pause " + playing.name);
			isPlayingNow = false;
		}

		public void Stop ()
		{
			if (isPlayingNow || time > 0.0f)
				Engine.Log ("stop " + playing.name);
			isPlayingNow = false;
			time = 0.0f;
		}

		public void PlayOneShot (AudioClip oneShot)
		{
			Engine.Log ("sound " + oneShot.name);
		}

		internal void Advance (float seconds)
		{
			if (!isPlayingNow)
				return;
			time += seconds;
			if (time < playing.length)
				return;
			if (loop)
				time -= playing.length;
			else
			{
				isPlayingNow = false;
				time = 0.0f;
			}
		}
	}

	public class Texture2D : Object
	{
		internal readonly int width;
		internal readonly int height;

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Empty here, unlike Unity, where SetPixels stores the colors and Apply uploads them.
		/// </summary>
		public void SetPixels (Color[] colors)
		{
		}

		public void Apply ()
		{
		}
	}

	public class Sprite : Object
	{
		public Rect rect;

		/// <summary>
		/// Null, with an error, when the rect is empty or exceeds the texture.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (rect.width <= 0 || rect.height <= 0 || rect.width > texture.width || rect.height > texture.height)
			{
				Engine.Log ("could not create sprite " + rect.width + "x" + rect.height + " from a " + texture.width + "x" + texture.height + " texture");
				return null;
			}
			return new Sprite { rect = rect };
		}
	}
}
