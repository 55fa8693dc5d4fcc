using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves the player symbol toward the touch point and settles each collision by
/// rock-paper-scissors. Score, death and achievements reach gm by message name only.
/// </summary>
public class PlayerController : MonoBehaviour {

	// enums -------------------------------------------------------------------
	enum PLAYERSYMBOL
	{
		ROCK,
	   	PAPER,
	   	SCISSORS,

		/// <summary>
		/// Must stay last: Start uses it as the exclusive upper bound for the random symbol. The
		/// values are also stored in the animator's "Symbol" integer.
		/// </summary>
		NUM_PLAYERSYMBOLS
	}

	// public vars -------------------------------------------------------------
	
	public Game gm;
	public GameObject losePointsTooltip;
	public GameObject gainPointsTooltip;
	public GameObject boxPop;
	public GameObject combo;
	public GameObject spriteChangePoof;
	public GameObject SkullAndBones;
	public AudioClip audioPositive;
	public AudioClip audioNegative;
	public AudioClip audioSlow;
	public AudioClip audioFast;
	public AudioClip audioCombo;
	public AudioClip audioMysteryPoints;

	public GameObject[] mysteryPoints;

	// private vars ------------------------------------------------------------

	private Animator animator;

	private float speed = 10f;

	private List<float> comboTimeList = new List<float>();

	private bool dead;

	//--------------------------------------------------------------------------

	// Use this for initialization
	void Start () {
		dead = false;

		animator = this.GetComponent<Animator>();

		// pick a random player symbol
		int r = Random.Range(0, (int)PLAYERSYMBOL.NUM_PLAYERSYMBOLS);
		animator.SetInteger("Symbol", r);

		// The player's tag is set to the enemy tag of its own symbol.
		switch(r)
		{
			case (int)PLAYERSYMBOL.ROCK:
				gameObject.tag = "EnemyRock";
				break;

			case (int)PLAYERSYMBOL.PAPER:
				gameObject.tag = "EnemyPaper";
				break;

			case (int)PLAYERSYMBOL.SCISSORS:
				gameObject.tag = "EnemyScissors";
				break;
		}
	}
	
	// called every physics step
	void FixedUpdate () {

		if(dead) return;

		// if we click or touch
		if(Input.GetMouseButton(0))
		{
			// get the position as a vector
			Vector2 mousePos = Input.mousePosition;

			// if we clicked UI
			if(HitUI(mousePos)) return;

			// convert from a screen position to a 2D position
			Vector2 mousePosition2D = Camera.main.ScreenToWorldPoint(new Vector2(mousePos.x, mousePos.y));
			// The target sits 0.75 world units above the touch, so the symbol ends up above the
			// finger.
			mousePosition2D.y += 0.75f;

			// apply a velocity towards the touch position
			rigidbody2D.velocity = new Vector2(
				mousePosition2D.x, 
				mousePosition2D.y) 
					- new Vector2(transform.position.x, transform.position.y);

			// Speed grows with distance. At 0.5 units away and speed 10 it moves at 5 units/s, so
			// it slows as it closes in.
			rigidbody2D.velocity *= speed;

			// stop tiny movements, this is mainly to stop velocity being 0
			// when u want to set a position
			if(rigidbody2D.velocity.magnitude < 0.1)
				rigidbody2D.velocity = new Vector2(
				0.0f, 
				0.0f);

		}
		else
		{
			// stop moving
			rigidbody2D.velocity = new Vector2(
				0.0f, 
				0.0f);
		}
	}

	// return true if we hit UI, returns false otherwise
	bool HitUI(Vector2 mousePos)
	{
		// UI layer
		int layermask = 1<<LayerMask.NameToLayer("UI");

		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePos), transform.forward, Mathf.Infinity, layermask);

		if(hit)
			return true;

		return false;
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		// dead is set in onDeath before the deferred destroy, so later contacts in the same step
		// are ignored.
		if(dead) return;

		// if we get the mystery box then instantiate points and destroy box
		if(other.gameObject.tag == "EnemyMystery")
		{
			Instantiate(boxPop, other.gameObject.transform.position,
			            Quaternion.identity);

			Instantiate(spriteChangePoof, other.gameObject.transform.position,
			            Quaternion.identity);

			// play sfx
			audio.PlayOneShot(audioMysteryPoints);

			// determine the points
			int r = Random.Range(0, 10);
			// Range(0, 10) gives 0 to 9. So 0-3 pays 25 (40%), 4-6 pays 50 (30%), 7-8 pays 75
			// (20%) and 9 pays 100 (10%). mysteryPoints needs at least four entries.
			if(r < 4)
			{
				Instantiate(mysteryPoints[0], other.gameObject.transform.position,
				            Quaternion.identity);

				gm.SendMessage("WinPoints", 25);
			}
			else if(r < 7)
			{
				Instantiate(mysteryPoints[1], other.gameObject.transform.position,
				            Quaternion.identity);

				gm.SendMessage("WinPoints", 50);
			}
			else if(r < 9)
			{
				Instantiate(mysteryPoints[2], other.gameObject.transform.position,
				            Quaternion.identity);

				gm.SendMessage("WinPoints", 75);
			}
			else
			{
				Instantiate(mysteryPoints[3], other.gameObject.transform.position,
				            Quaternion.identity);

				gm.SendMessage("WinPoints", 100);
				gm.SendMessage("OnAchievementMystery100");
			}

			// destroy the mystery box
			DestroyObject(other.gameObject);

			// Returning here keeps the box out of the symbol logic below.
			return;
		}

		// Read before the switch because a win changes the symbol.
		int symbol = animator.GetInteger("Symbol");

		// Speed pickups apply whatever the player's symbol is.
		switch(other.gameObject.tag)
		{
			case "EnemySlow":
				DestroyObject(other.gameObject);

				audio.PlayOneShot(audioSlow);

				gm.SlowDown();
				
				return;

			case "EnemyFast":
				DestroyObject(other.gameObject);

				audio.PlayOneShot(audioFast);

				gm.SpeedUp();

				return;

		}

		// else do the rock, paper, scissors logic
		switch(symbol)
		{
			case (int)PLAYERSYMBOL.ROCK:
				switch(other.gameObject.tag)
				{
					case "EnemyScissors":
						DestroyObject(other.gameObject);
						Instantiate(spriteChangePoof, transform.position,
						            Quaternion.identity);

						// A win gives the player the beaten enemy's symbol: rock beats scissors
						// and becomes scissors.
						animator.SetInteger("Symbol", (int)PLAYERSYMBOL.SCISSORS);

						GainPoints();

						break;

					case "EnemyRock":
						DestroyObject(other.gameObject);
						
						// A matching symbol costs points. The symbol that beats the player ends
						// the game.
						TakeDamage();

						break;

					case "EnemyPaper":
						DestroyObject(other.gameObject);
						
						onDeath();
						
						break;
				}

				break;

			case (int)PLAYERSYMBOL.PAPER:
				switch(other.gameObject.tag)
				{
					case "EnemyScissors":
						DestroyObject(other.gameObject);
						
						onDeath();
						
						break;
					
					case "EnemyRock":
						DestroyObject(other.gameObject);
						Instantiate(spriteChangePoof, transform.position,
						            Quaternion.identity);

						animator.SetInteger("Symbol", (int)PLAYERSYMBOL.ROCK);

						GainPoints();

						break;

					case "EnemyPaper":
						DestroyObject(other.gameObject);
						
						TakeDamage();
						
						break;
				}

				break;

			case (int)PLAYERSYMBOL.SCISSORS:
				switch(other.gameObject.tag)
				{
					case "EnemyScissors":
						DestroyObject(other.gameObject);
						
						TakeDamage();
						
						break;
					
					case "EnemyRock":
						DestroyObject(other.gameObject);
						
						onDeath();
						
						break;

					case "EnemyPaper":
						DestroyObject(other.gameObject);
						Instantiate(spriteChangePoof, transform.position,
						            Quaternion.identity);

						animator.SetInteger("Symbol", (int)PLAYERSYMBOL.PAPER);

						GainPoints();

						break;
				}

				break;
		}

	}

	void onDeath()
	{

		Instantiate(SkullAndBones, transform.position, Quaternion.identity);

		dead = true;

		DestroyObject(gameObject);

		gm.SendMessage("Die");
	}

	void TakeDamage()
	{
		// play sfx
		audio.PlayOneShot(audioNegative);

		// make points particle
		Instantiate(losePointsTooltip, transform.position, Quaternion.identity);

		gm.SendMessage("LosePoints", 5);
	}

	void GainPoints()
	{
		// play sfx
		audio.PlayOneShot(audioPositive);

		Instantiate(gainPointsTooltip, transform.position, Quaternion.identity);

		gm.SendMessage("WinPoints", 5);

		// check if combo
		ProcessCombo();
	}

	/// <summary>
	/// Three wins with at most 2 seconds from the first to the third give 15 bonus points. The list
	/// is then cleared, so a fourth win cannot reuse the same pair.
	/// </summary>
	void ProcessCombo()
	{
		// add current time to list
		comboTimeList.Add(Time.time);

		// if more than 3 in list then kill the oldest
		while(comboTimeList.Count > 3)
			comboTimeList.RemoveAt(0);

		// if there are 3 in the list
		if(comboTimeList.Count < 3) return;

		// get the time of the first
		float timeFirst = comboTimeList[0];

		// get the time of the last
		float timeLast = comboTimeList[2];

		// if the time difference is greater than 2 seconds then it's no combo
		if(timeLast - timeFirst > 2.0f) return;

		// reset the combo timer
		comboTimeList.Clear();

		// else yey! we had a combo
		Instantiate(combo, transform.position, Quaternion.identity);

		// add points
		gm.SendMessage("WinPoints", 15);

		gm.SendMessage("OnAchievementCombo");

		// play sfx
		audio.PlayOneShot(audioCombo);
	}
}
