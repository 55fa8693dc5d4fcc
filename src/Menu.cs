/*
 * Runs the main menu. Every frame it shows the banner ad and polls its buttons, which load the
 * Game, Help or Credits scenes or call the Play Games helpers.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	public SpriteButton buttonNewGame;
	public SpriteButton buttonLeaderboard;
	public SpriteButton buttonAchievements;
	public SpriteButton buttonHelp;
	public SpriteButton buttonCredits;
	public SpriteButton buttonQuitGame;
	public GameObject popupQuitGame;
	public SpriteButton buttonYes;
	public SpriteButton buttonNo;
	public SpriteButton buttonFacebook;
	public SpriteButton buttonTwitter;
	public AudioClip audioClick;
	public GameObject imageLoading;

	private void Update ()
	{
		AdMobController.ShowBanner ();

		if (buttonNewGame.IsPressed())
		{
			audio.PlayOneShot(audioClick);
			// The loading image is shown before LoadLevel, which blocks while the Game scene
			// loads.
			imageLoading.SetActive(true);
			Application.LoadLevel("Game");
		}

		if (buttonLeaderboard.IsPressed())
		{
			audio.PlayOneShot(audioClick);
			OnLeaderboard();
		}


		if (buttonAchievements.IsPressed())
		{
			audio.PlayOneShot(audioClick);
			OnAchievements();
		}

		if (buttonHelp.IsPressed()) 
		{
			audio.PlayOneShot(audioClick);
			Application.LoadLevel ("Help");
		}

		if (buttonCredits.IsPressed()) 
		{
			audio.PlayOneShot(audioClick);
			Application.LoadLevel ("Credits");
		}

		// Escape or the quit button opens a confirmation popup and disables the main buttons so
		// that they do not react behind it. Yes and No both enable the buttons again.
		if (buttonQuitGame.IsPressed() || Input.GetKeyDown (KeyCode.Escape)) 
		{
			audio.PlayOneShot(audioClick);
			buttonNewGame.Enable (false);
			buttonLeaderboard.Enable (false);
			buttonAchievements.Enable (false);
			buttonHelp.Enable (false);
			buttonCredits.Enable (false);
			buttonQuitGame.Enable (false);
			popupQuitGame.SetActive (true);
		}


		if (buttonYes.IsPressed()) 
		{
			audio.PlayOneShot(audioClick);
			buttonNewGame.Enable (true);
			buttonLeaderboard.Enable (true);
			buttonAchievements.Enable (true);
			buttonHelp.Enable (true);
			buttonCredits.Enable (true);
			buttonQuitGame.Enable (true);
			popupQuitGame.SetActive (false);
			Application.Quit();
		}



		if (buttonNo.IsPressed()) 
		{
			audio.PlayOneShot(audioClick);
			buttonNewGame.Enable (true);
			buttonLeaderboard.Enable (true);
			buttonAchievements.Enable (true);
			buttonHelp.Enable (true);
			buttonCredits.Enable (true);
			buttonQuitGame.Enable (true);
			popupQuitGame.SetActive (false);
		}

		// The social buttons open external pages without playing the click sound.
		if (buttonFacebook.IsPressed ()) 
		{
			Application.OpenURL("https://www.facebook.com/examplestudio");
		}
		if (buttonTwitter.IsPressed ()) 
		{
			Application.OpenURL("https://twitter.com/examplestudio");
		}
	}

	/// <summary>
	/// Loads saved data first, because LeaderboardHelper reads GameData.highScore.
	/// </summary>
	private void OnLeaderboard ()
	{
		GameData.Load ();
		LeaderboardHelper.Run();
	}

	/// <summary>
	/// Loads saved data before the achievements helper runs.
	/// </summary>
	private void OnAchievements ()
	{
		GameData.Load ();
		AchievementsHelper.Run ();
	}
}
