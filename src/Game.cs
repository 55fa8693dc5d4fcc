/*
 * Runs one play session. It loads the saved record, spawns enemies from a coroutine whose interval
 * shrinks as speed grows, and keeps a shared downward velocity that FixedUpdate ramps toward a
 * cap. Other components call SlowDown, SpeedUp, WinPoints and LosePoints, and WinPoints raises
 * GameData's high score at once. Update handles the pause popup, and EndGame saves GameData before
 * loading the menu scene.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour
{
	public GameObject[] enemies;
	public TextMesh textMeshScore;
	public TextMesh textMeshHighScore;
	public GameObject spriteGameOver;
	public AudioClip audioGameOver;
	public const float VELOCITY_MIN = 1.0f;
	public const float VELOCITY_MAX = 8.0f;
	private const float DEFAULT_ACCELERATION = 0.1f;
	public SpriteButton buttonMenu;
	public GameObject popupBackToMenu;
	public SpriteButton buttonYes;
	public SpriteButton buttonNo;
	public GameObject achievement100Points;
	public GameObject achievement500Points;
	public GameObject achievement1000Points;
	public GameObject achievementCombo;
	public GameObject achievementMystery100Points;
	public AudioClip audioClick;
	public GameMusic gameMusic;
	public AudioClip audioStart;

	private int score;
	private int highScore;
	/// <summary>
	/// Kept negative. FixedUpdate moves it between -VELOCITY_MIN and -VELOCITY_MAX and clamps it
	/// once a step passes either bound.
	/// </summary>
	public static float velocity;
	private bool accelerating;
	private float acceleration;
	private bool dead;
	private int iForceSequence = 0;
	/// <summary>
	/// Starts at -1 so that the first ForceCombo call returns 0.
	/// </summary>
	private int iForceCombo = -1;

	private void Start ()
	{
		AdMobController.HideBanner ();

		MenuMusicLoop.GetInstance().Stop ();
		audio.PlayOneShot(audioStart);
		score = 0;
		textMeshScore.text = "" + score;
		GameData.Load ();
		highScore = GameData.highScore;
		textMeshHighScore.text = highScore.ToString ();
		accelerating = true;
		acceleration = DEFAULT_ACCELERATION;
		velocity = -VELOCITY_MIN;

		StartCoroutine (SpawnEnemies ());
	}

	private void Update ()
	{
		if (dead)
			return;

		textMeshScore.text = "" + Mathf.RoundToInt (score);

		if (buttonMenu.IsPressed () || Input.GetKeyDown (KeyCode.Escape)) 
		{
			audio.PlayOneShot(audioClick);
			// A time scale of zero halts FixedUpdate and the spawn waits, while Update still polls
			// the popup buttons.
			Time.timeScale = 0.0f;
			gameMusic.Pause();
			buttonMenu.Enable (false);
			popupBackToMenu.SetActive (true);
		}

		if (buttonYes.IsPressed ()) 
		{
			audio.PlayOneShot(audioClick);
			// Restored before EndGame so that the next scene does not start frozen.
			Time.timeScale = 1.0f;
			EndGame();
		}

		if (buttonNo.IsPressed ()) 
		{
			audio.PlayOneShot(audioClick);
			Time.timeScale = 1.0f;
			gameMusic.Resume();
			buttonMenu.Enable (true);
			popupBackToMenu.SetActive (false);
		}
	}

	/// <summary>
	/// At the default 0.1 per second, going from -1 to -8 takes 70 seconds; at the 3.0 set by
	/// SpeedUp it takes about 2.3 seconds. Acceleration falls back to 0.1 at the cap. When not
	/// accelerating, velocity climbs back to -1 and acceleration then resumes by itself.
	/// </summary>
	private void FixedUpdate ()
	{
		if (accelerating) 
		{
			if (velocity > -VELOCITY_MAX)
				velocity -= Time.deltaTime * acceleration;
			else
			{
				velocity = -VELOCITY_MAX;
				acceleration = DEFAULT_ACCELERATION;
			}
		}
		 
		else if (velocity < -VELOCITY_MIN)
				velocity += Time.deltaTime * acceleration;
		else
		{
			velocity = -VELOCITY_MIN;
			acceleration = DEFAULT_ACCELERATION;
			accelerating = true;			
		}
	}

	public void SlowDown ()
	{
		acceleration = 3.0f;
		accelerating = false;

		// Sounds
		gameMusic.PlaySlow();
	}

	public void SpeedUp ()
	{
		acceleration = 3.0f;
		accelerating = true;

		// Sounds
		gameMusic.PlayFast();
	}
	
	public void WinPoints (int amount)
	{
		score += amount;

		// The stored high score is raised during play, so the save in EndGame keeps it even when
		// the run is quit from the popup.
		if (score > GameData.highScore)
			GameData.highScore = score;

		OnAchievementScore ();
	}

	/// <summary>
	/// An achievement slot of 0 means locked. Unlocking writes 100, spawns the popup at the origin
	/// and saves at once, so each popup appears only once across sessions.
	/// </summary>
	public void OnAchievementScore ()
	{
		if (score >= 100 && GameData.achievements [0] == 0) 
		{
			Instantiate(achievement100Points, Vector3.zero, Quaternion.identity);
			GameData.achievements [0] = 100;
			GameData.Save();
		}

		if (score >= 500 && GameData.achievements [1] == 0) 
		{
			Instantiate(achievement500Points, Vector3.zero, Quaternion.identity);
			GameData.achievements [1] = 100;
			GameData.Save();
		}

		if (score >= 1000 && GameData.achievements [2] == 0) 
		{
			Instantiate(achievement1000Points, Vector3.zero, Quaternion.identity);
			GameData.achievements [2] = 100;
			GameData.Save();
		}
	}

	public void OnAchievementCombo ()
	{
		if (GameData.achievements [3] == 0) 
		{
			Instantiate(achievementCombo, Vector3.zero, Quaternion.identity);
			GameData.achievements [3] = 100;
			GameData.Save();
		}
	}

	public void OnAchievementMystery100 ()
	{
		if (GameData.achievements [4] == 0) 
		{
			Instantiate(achievementMystery100Points, Vector3.zero, Quaternion.identity);
			GameData.achievements [4] = 100;
			GameData.Save();
		}
	}

	public void LosePoints (int amount)
	{
		score -= amount;
		
		if (score < 0)
			score = 0;
	}

	/// <summary>
	/// A linear map clamped to the output ends. For example, -4.5 over -8..-1 gives a ratio of 0.5,
	/// which maps to 0.55 on 0.1..1.0.
	/// </summary>
	private float Remap (float inValue, float inMin, float inMax, float outMin, float outMax) 
	{
		if (inValue < inMin)
			return outMin;

		if (inValue > inMax)
			return outMax;

		float inDiff = inMax - inMin;
		float outDiff = outMax - outMin;
		float inRatio = (inValue - inMin) / inDiff;
		float outValue = inRatio * outDiff + outMin;

		return outValue;
	}

	private IEnumerator SpawnEnemies ()
	{
		int startWait = 1;
		yield return new WaitForSeconds(startWait);
		while (true)
		{
			Vector3 spawnPosition = new Vector3(Random.Range(-2.5f, 2.5f), 6.0f, 0.0f);
			Quaternion spawnRotation = Quaternion.identity;

			int iRandomEnemy = RandomEnemyIndex();
			Instantiate(enemies[iRandomEnemy], spawnPosition, spawnRotation);

			// At -1 the wait is 1.0-3.0 s; at -8 it is 0.1-0.4 s.
			float spawnMinWait = Remap(velocity, -VELOCITY_MAX, -VELOCITY_MIN, 0.1f, 1.0f);
			float spawnMaxWait = Remap(velocity, -VELOCITY_MAX, -VELOCITY_MIN, 0.4f, 3.0f);
			float spawnWait = Random.Range(spawnMinWait, spawnMaxWait);

			yield return new WaitForSeconds(spawnWait);
		}
	}

	/// <summary>
	/// Picks by weight from seven entries that sum to 75, and Random.Range excludes 75. A draw of
	/// 62 passes the running totals 20, 40 and 60, stops at 70 and returns 3. The enemies array
	/// needs at least seven elements.
	/// </summary>
	private int RandomEnemyIndex ()
	{
		int[] enemyProbability = new int[] { 20, 20, 20, 10, 2, 2, 1 };
		
		int iTotal = 0;
		for (int i = 0; i < enemyProbability.Length; i++) 
		{
			iTotal += enemyProbability [i];
		}
		
		int iChoice = Random.Range (0, iTotal);
		
		iTotal = 0;
		for (int i = 0; i < enemyProbability.Length; i++) 
		{
			iTotal += enemyProbability [i];
			if (iChoice < iTotal) 
			{
				return i;
			}
		}
		
		return 0;
	}

	private int ForceSlowIcon()
	{
		return 4;
	}

	private int ForceFastIcon()
	{
		return 5;
	}

	/// <summary>
	/// Returns 0, 1, 2, 0, and so on.
	/// </summary>
	private int ForceCombo()
	{
		iForceCombo++;

		if (iForceCombo > 2) {
			iForceCombo = 0;
		}
		return iForceCombo;
	}

	private int ForceMysteryBox()
	{
		return 6;
	}

	/// <summary>
	/// Increments before reading, so calls return 1, 2, 0, 1, and so on.
	/// </summary>
	private int ForceSequence ()
	{
		int[] tab = { 0, 1, 2 };
		iForceSequence ++;
		if (iForceSequence >= tab.Length) {
			iForceSequence = 0;
		}
		return tab [iForceSequence];
	}

	private IEnumerator Die ()
	{
		// Set first so that Update ignores pause input during the three-second game-over wait.
		dead = true;
		buttonMenu.Enable (false);

		Instantiate (spriteGameOver, Vector3.zero, Quaternion.identity);
		gameMusic.Stop ();
		audio.PlayOneShot (audioGameOver);

		yield return new WaitForSeconds (3.0f);
		EndGame ();
	}

	private void EndGame ()
	{
		GameData.Save ();
		Application.LoadLevel ("Menu");
		MenuMusicLoop.GetInstance().Play ();
	}
}
