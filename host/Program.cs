// The start: plays Unity's part for the game's scripts in src/ and no more. It builds the six scenes in code,
// with blank placeholder sprites (the art is not rebuilt) and named clips of a few seconds, loads Splash and
// runs frames from commands typed one a line on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the game's scripts from text commands: Start builds Splash, and each Do call runs one
/// command as a number of frames.
/// </summary>
public static class Program
{
	/// <summary>
	/// Engine.Quitting is checked before each read. A quit ends the loop without waiting for more
	/// input, and end of input ends it too.
	/// </summary>
	public static void Main (string[] args)
	{
		Start (args);
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine ()) != null)
			Do (line);
	}

	/// <summary>
	/// Arguments: [WIDTHxHEIGHT] [SEED]. Registers the scene builders and loads Splash.
	/// </summary>
	public static void Start (params string[] args)
	{
		// Makes float.Parse accept "0.5" and makes Describe print positions such as "1.50" with a
		// dot, whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		foreach (string arg in args)
		{
			// Only an argument with exactly one 'x' is a size: "480x800" sets 480 by 800. Any
			// other argument is parsed as the seed, so "800" becomes the seed and a non-number
			// throws FormatException. Arguments may come in any order, and the last one of each
			// kind wins.
			string[] size = arg.Split ('x');
			if (size.Length == 2)
			{
				Engine.ScreenWidth = int.Parse (size [0]);
				Engine.ScreenHeight = int.Parse (size [1]);
			}
			else
				UnityEngine.Random.seed = int.Parse (arg);
		}

		// Every builder must be registered before Load, because Load calls the builder at once and
		// a missing name throws KeyNotFoundException.
		Engine.Scenes ["Splash"] = BuildSplash;
		Engine.Scenes ["Intro"] = BuildIntro;
		Engine.Scenes ["Menu"] = BuildMenu;
		Engine.Scenes ["Game"] = BuildGame;
		Engine.Scenes ["Help"] = BuildHelp;
		Engine.Scenes ["Credits"] = BuildCredits;
		Engine.Load ("Splash");
	}

	/// <summary>
	/// One command: wait S, click NAME, hold X Y S, key KEY or look. '#' starts a comment.
	/// </summary>
	public static void Do (string line)
	{
		// Text after the first '#' is dropped and runs of spaces collapse, so "  wait 1.5  #
		// pause" gives "wait" and "1.5". A blank or comment-only line does nothing. A command
		// missing its arguments throws IndexOutOfRangeException out of Do.
		string[] words = line.Split ('#') [0].Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;

		switch (words [0])
		{
		case "wait":
			// Runs Math.Round(S / FRAME) frames: "wait 1" runs 60 frames, and "wait 0.005" runs
			// none.
			Engine.Run (float.Parse (words [1]));
			break;
		case "click":
			// Find sees only live objects, so an inactive or destroyed target, or one without a
			// BoxCollider2D, is only logged.
			GameObject target = GameObject.Find (words [1]);
			BoxCollider2D collider = target == null ? null : target.GetComponent<BoxCollider2D> ();
			if (collider == null)
				Engine.Log ("no " + words [1] + " to click");
			else
				Press ((Vector2)target.transform.position + collider.center, Engine.FRAME);
			break;
		case "hold":
			Press (new Vector2 (float.Parse (words [1]), float.Parse (words [2])), float.Parse (words [3]));
			break;
		case "key":
			// An unknown key name throws ArgumentException. Engine clears Key at the end of the
			// frame, so the key is down for this one frame only.
			Engine.Key = Enum.Parse<KeyCode> (words [1]);
			Engine.Frame ();
			break;
		case "look":
			foreach (GameObject gameObject in Engine.Objects)
				Engine.Log (Describe (gameObject));
			break;
		default:
			Engine.Log ("commands: wait S, click NAME, hold X Y S, key Escape, look");
			break;
		}
	}

	/// <summary>
	/// Holds the mouse at a world point for some seconds, then releases it for one frame.
	/// </summary>
	private static void Press (Vector2 point, float seconds)
	{
		// MousePosition is in screen pixels, so the world point goes through the main camera here
		// and back again in Engine.Mouse.
		Engine.MousePosition = Camera.main.WorldToScreenPoint (point);
		Engine.MouseDown = true;
		// The first of these frames sees the new press and sends OnMouseDown. With seconds =
		// FRAME, as for click, exactly one frame runs held.
		Engine.Run (seconds);
		Engine.MouseDown = false;
		// This extra frame lets Engine see the release (down before, up now) and send
		// OnMouseUpAsButton if the pointer is still over an enabled collider. Without it, the
		// release would wait for the next command's frames.
		Engine.Frame ();
	}

	private static string Describe (GameObject gameObject)
	{
		// Gives lines such as "EnemyRock(Clone) EnemyRock 0.00,5.20": the tag is left out when it
		// is "Untagged".
		string line = gameObject.name + (gameObject.tag == "Untagged" ? "" : " " + gameObject.tag);
		line += $" {gameObject.transform.position.x:0.00},{gameObject.transform.position.y:0.00}";
		TextMesh textMesh = gameObject.GetComponent<TextMesh> ();
		if (textMesh != null)
			line += " \"" + textMesh.text + "\"";
		SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
		// Alpha is printed only when below 1, so only faded sprites show it.
		if (spriteRenderer != null && spriteRenderer.color.a < 1.0f)
			line += $" alpha {spriteRenderer.color.a:0.00}";
		Animator animator = gameObject.GetComponent<Animator> ();
		if (animator != null)
		{
			foreach (var integer in animator.integers)
				line += " " + integer.Key + "=" + integer.Value;
			// State and time are whatever Animator.Play last recorded, and they stay null and 0
			// until a script calls it.
			if (animator.state != null)
				line += $" {animator.state} {animator.normalizedTime:0.00}";
		}
		return line;
	}

	// Scene parts ---------------------------------------------------------------

	private static Sprite Blank (int width, int height)
	{
		// The texture matches the rect exactly, so Sprite.Create's size check passes for any
		// positive size. A zero or negative size gives a null sprite and a logged line.
		return Sprite.Create (new Texture2D (width, height), new Rect (0, 0, width, height), new Vector2 (0.5f, 0.5f));
	}

	/// <summary>
	/// Moves an existing object, such as a prefab or the player, to the point and adds a blank
	/// sprite. The transform parent only ties it to the parent's active state.
	/// </summary>
	private static GameObject Placeholder (GameObject gameObject, float x, float y, int width, int height, GameObject parent = null)
	{
		gameObject.transform.position = new Vector3 (x, y, 0.0f);
		gameObject.transform.parent = parent == null ? null : parent.transform;
		gameObject.AddComponent<SpriteRenderer> ().sprite = Blank (width, height);
		return gameObject;
	}

	private static GameObject Placeholder (string name, float x, float y, int width = 100, int height = 100, GameObject parent = null)
	{
		return Placeholder (new GameObject (name), x, y, width, height, parent);
	}

	private static GameObject Prefab (string name)
	{
		// Engine.Prefab objects are outside the scene: they get no Awake, Start or Update, Find
		// never returns them, and only their Instantiate clones enter the scene.
		return Placeholder (Engine.Prefab (name), 0.0f, 0.0f, 100, 100);
	}

	private static GameObject Inactive (GameObject gameObject)
	{
		// An inactive parent also makes its children not live, so buttons parented to it can't be
		// clicked or found until a script activates it.
		gameObject.SetActive (false);
		return gameObject;
	}

	private static SpriteButton Button (string name, float x, float y, GameObject parent = null)
	{
		GameObject gameObject = Placeholder (name, x, y, 200, 60, parent);
		gameObject.layer = 5;
		// 2 by 0.6 units matches the 200 by 60 px sprite at the 100 pixels a unit that
		// Renderer.bounds uses.
		gameObject.AddComponent<BoxCollider2D> ().size = new Vector2 (2.0f, 0.6f);
		SpriteButton button = gameObject.AddComponent<SpriteButton> ();
		button.spriteNormal = Blank (200, 60);
		button.spriteActive = Blank (200, 60);
		return button;
	}

	private static AudioClip Clip (string name, float length = 0.5f)
	{
		// Clips last 0.5 s unless given a length. AudioSource.Advance ends a non-looping play once
		// that much unscaled time has passed.
		return new AudioClip (name, length);
	}

	private static TextMesh Text (string name, float x, float y)
	{
		GameObject gameObject = new GameObject (name);
		gameObject.transform.position = new Vector3 (x, y, 0.0f);
		return gameObject.AddComponent<TextMesh> ();
	}

	/// <summary>
	/// A script on its own object with an AudioSource.
	/// </summary>
	private static T Script<T> (string name) where T : Component
	{
		// The AudioSource is added first, so any Awake of T, sent inside AddComponent, can already
		// find it. Any Awake runs before the builder sets the script's fields; Start, on the first
		// frame, sees them.
		GameObject gameObject = new GameObject (name);
		gameObject.AddComponent<AudioSource> ();
		return gameObject.AddComponent<T> ();
	}

	/// <summary>
	/// Every scene: the 600 x 900 px background with the screen edge bars.
	/// </summary>
	private static SpriteRenderer Background ()
	{
		// 600 by 900 px is 6 by 9 units, the same shape as the default 600 by 900 screen.
		GameObject background = Placeholder ("Background", 0.0f, 0.0f, 600, 900);
		background.AddComponent<ScreenEdgeBars> ();
		return background.GetComponent<SpriteRenderer> ();
	}

	// Scenes --------------------------------------------------------------------

	private static void BuildSplash ()
	{
		// The Splash object and its Awake come before Background is built, because C# evaluates
		// the left side of this assignment first. The field is set before the first frame runs
		// Start.
		new GameObject ("Splash").AddComponent<Splash> ().backgroundSpriteRenderer = Background ();
	}

	private static void BuildIntro ()
	{
		Background ();
		Intro intro = Script<Intro> ("Intro");
		intro.buttonStart = Button ("buttonStart", 0.0f, -1.0f);
		intro.buttonFacebook = Button ("buttonFacebook", -1.5f, -3.0f);
		intro.buttonTwitter = Button ("buttonTwitter", 1.5f, -3.0f);
		intro.audioClick = Clip ("click");
	}

	private static void BuildMenu ()
	{
		Background ();
		Menu menu = Script<Menu> ("Menu");
		menu.buttonNewGame = Button ("buttonNewGame", 0.0f, 3.0f);
		menu.buttonLeaderboard = Button ("buttonLeaderboard", 0.0f, 2.0f);
		menu.buttonAchievements = Button ("buttonAchievements", 0.0f, 1.0f);
		menu.buttonHelp = Button ("buttonHelp", 0.0f, 0.0f);
		menu.buttonCredits = Button ("buttonCredits", 0.0f, -1.0f);
		menu.buttonQuitGame = Button ("buttonQuitGame", 0.0f, -2.0f);
		menu.buttonFacebook = Button ("buttonFacebook", -1.5f, -3.5f);
		menu.buttonTwitter = Button ("buttonTwitter", 1.5f, -3.5f);
		// buttonYes and buttonNo below are parented to this inactive popup, so they stay
		// unclickable while it is hidden.
		menu.popupQuitGame = Inactive (Placeholder ("popupQuitGame", 0.0f, 0.0f, 600, 200));
		menu.buttonYes = Button ("buttonYes", -2.0f, 0.0f, menu.popupQuitGame);
		menu.buttonNo = Button ("buttonNo", 2.0f, 0.0f, menu.popupQuitGame);
		menu.imageLoading = Inactive (Placeholder ("imageLoading", 0.0f, 0.0f, 600, 900));
		menu.audioClick = Clip ("click");
		Script<MenuMusicLoop> ("MenuMusicLoop").audioMusicLoop = Clip ("menuMusic", 4.0f);
	}

	private static void BuildGame ()
	{
		Background ();
		new GameObject ("GameSetup").AddComponent<GameSetup> ();

		Game game = Script<Game> ("Game");
		// 0-2 the symbols, 3 an obstacle whose tag no script handles, then the pick-ups.
		game.enemies = new string[] { "EnemyRock", "EnemyPaper", "EnemyScissors", "Obstacle", "EnemySlow", "EnemyFast", "EnemyMystery" }.Select (Enemy).ToArray ();
		game.textMeshScore = Text ("textMeshScore", -2.0f, 4.0f);
		game.textMeshHighScore = Text ("textMeshHighScore", 0.0f, 4.0f);
		game.spriteGameOver = Prefab ("spriteGameOver");
		// Added to the prefab, so it gets no Awake here. Each clone gets one from Instantiate.
		game.spriteGameOver.AddComponent<RendererSorting> ();
		game.buttonMenu = Button ("buttonMenu", 2.0f, 4.0f);
		game.popupBackToMenu = Inactive (Placeholder ("popupBackToMenu", 0.0f, 0.0f, 600, 200));
		game.buttonYes = Button ("buttonYes", -2.0f, 0.0f, game.popupBackToMenu);
		game.buttonNo = Button ("buttonNo", 2.0f, 0.0f, game.popupBackToMenu);
		game.achievement100Points = Prefab ("achievement100Points");
		game.achievement500Points = Prefab ("achievement500Points");
		game.achievement1000Points = Prefab ("achievement1000Points");
		game.achievementCombo = Prefab ("achievementCombo");
		game.achievementMystery100Points = Prefab ("achievementMystery100Points");
		game.audioGameOver = Clip ("gameOver");
		game.audioClick = Clip ("click");
		game.audioStart = Clip ("start");
		game.gameMusic = Script<GameMusic> ("gameMusic");
		game.gameMusic.audioMusic1 = Clip ("music1", 3.0f);
		game.gameMusic.audioMusic2 = Clip ("music2", 4.0f);

		PlayerController player = Script<PlayerController> ("Player");
		// Reuses the object Script made, which has the AudioSource, and places it at the bottom
		// with an 80 px sprite matching its 0.8-unit collider.
		Placeholder (player.gameObject, 0.0f, -3.0f, 80, 80);
		player.gameObject.AddComponent<Animator> ();
		player.gameObject.AddComponent<Rigidbody2D> ();
		player.gameObject.AddComponent<BoxCollider2D> ().size = new Vector2 (0.8f, 0.8f);
		player.gm = game;
		player.losePointsTooltip = Prefab ("losePointsTooltip");
		player.gainPointsTooltip = Prefab ("gainPointsTooltip");
		player.boxPop = Prefab ("boxPop");
		player.combo = Prefab ("combo");
		player.spriteChangePoof = Prefab ("spriteChangePoof");
		player.SkullAndBones = Prefab ("SkullAndBones");
		player.audioPositive = Clip ("positive");
		player.audioNegative = Clip ("negative");
		player.audioSlow = Clip ("slow");
		player.audioFast = Clip ("fast");
		player.audioCombo = Clip ("combo");
		player.audioMysteryPoints = Clip ("mysteryPoints");
		// Builds prefabs named "mysteryPoints25", "mysteryPoints50", "mysteryPoints75" and
		// "mysteryPoints100", in that order.
		player.mysteryPoints = new int[] { 25, 50, 75, 100 }.Select (points => Prefab ("mysteryPoints" + points)).ToArray ();
		foreach (GameObject popup in player.mysteryPoints)
			popup.AddComponent<MysteryPointsController> ();

		GameObject speedo = new GameObject ("Speedo");
		speedo.transform.position = new Vector3 (-2.0f, 3.4f, 0.0f);
		speedo.AddComponent<Animator> ();
		speedo.AddComponent<GameSpeedoController> ();
	}

	private static GameObject Enemy (string name)
	{
		// The tag equals the prefab name, e.g. "EnemyRock", and Instantiate copies it to each
		// clone. The Rigidbody2D lets Engine move the enemy and report its overlaps with the
		// player.
		GameObject enemy = Prefab (name);
		enemy.tag = name;
		enemy.AddComponent<BoxCollider2D> ().size = new Vector2 (0.8f, 0.8f);
		enemy.AddComponent<Rigidbody2D> ();
		enemy.AddComponent<EnemyController> ();
		return enemy;
	}

	private static void BuildHelp ()
	{
		Background ();
		Help help = Script<Help> ("Help");
		// The three pages share one position, so which one shows depends only on which are active.
		help.pages = new GameObject[] { Placeholder ("page1", 0.0f, 0.5f, 500, 700), Placeholder ("page2", 0.0f, 0.5f, 500, 700), Placeholder ("page3", 0.0f, 0.5f, 500, 700) };
		help.buttonBack = Button ("buttonBack", -2.1f, -4.0f);
		help.buttonMenu = Button ("buttonMenu", 0.0f, -4.0f);
		help.buttonNext = Button ("buttonNext", 2.1f, -4.0f);
		help.audioClick = Clip ("click");
	}

	private static void BuildCredits ()
	{
		Background ();
		Placeholder ("credits", 0.0f, 0.0f, 600, 900);
		new GameObject ("Outro").AddComponent<Outro> ();
	}
}
