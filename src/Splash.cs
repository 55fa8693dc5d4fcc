/*
 * Fades a background sprite in, holds it fully opaque for one second, fades it out, then loads the
 * Intro scene.
 */
using UnityEngine;

public class Splash : MonoBehaviour {

	// public variables --------------------------------------------------------
	
	public SpriteRenderer backgroundSpriteRenderer;
	
	// private variables -------------------------------------------------------

	// fade in/out speed
	private float speed = 1.0f;

	private float alpha;

	// 0 is fade in, 1 is wait, 2 is fade out, 3 is bye bye
	private int stage;

	private float startWaitTime;

	//--------------------------------------------------------------------------

	void Start () 
	{
		alpha = 0f;
		stage = 0;
	}
	
	void Update () 
	{
		switch(stage)
		{
			case 0:
				// At speed 1, alpha rises by frame time and reaches 1 after about one second; the
				// clamp stops it overshooting.
				alpha += Time.deltaTime * speed;

				if(alpha > 1.0f)
				{
					alpha = 1.0f;
					startWaitTime = Time.time;
					stage++;
				}

				break;

			case 1:
				if(Time.time > startWaitTime + 1.0f)
				{
					stage++;
				}

				break;


			case 2:
				alpha -= Time.deltaTime * speed;
				
				if(alpha < 0f)
				{
					alpha = 0f;
					stage++;
				}

				break;

			case 3:
				Application.LoadLevel("Intro");

				break;
		}

		// A white tint keeps the sprite's own colours and applies only the current alpha.
		backgroundSpriteRenderer.color = new Color(1f, 1f, 1f, alpha);
	}
}
