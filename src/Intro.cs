/*
 * Handles the title screen each frame. Escape quits, the start button loads the Menu scene, and
 * the two social buttons open their profile pages.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
	public SpriteButton buttonStart;
	public SpriteButton buttonFacebook;
	public SpriteButton buttonTwitter;
	public AudioClip audioClick;

	private void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			audio.PlayOneShot(audioClick);
			Application.Quit ();
		}

		if (buttonStart.IsPressed ()) 
		{
			audio.PlayOneShot(audioClick);
			Application.LoadLevel ("Menu");
		}

		if (buttonFacebook.IsPressed ()) 
		{
			Application.OpenURL("https://www.facebook.com/examplestudio");
		}
		if (buttonTwitter.IsPressed ()) 
		{
			Application.OpenURL("https://twitter.com/examplestudio");
		}
	}
}
