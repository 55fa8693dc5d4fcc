/*
 * Shows one help page at a time and steps through the pages with back and next buttons. Escape or
 * the menu button returns to the Menu scene.
 */
using UnityEngine;

public class Help : MonoBehaviour
{
	public GameObject[] pages;
	public SpriteButton buttonBack;
	public SpriteButton buttonNext;
	public SpriteButton buttonMenu;
	public AudioClip audioClick;

	private int currentPage;

	private void Start ()
	{
		buttonBack.SetActive (false);
		currentPage = 0;
		ShowPage (currentPage);
	}

	private void Update ()
	{
		AdMobController.ShowBanner ();

		if (Input.GetKeyDown (KeyCode.Escape))
		{
			audio.PlayOneShot(audioClick);
			Application.LoadLevel ("Menu");
		}

		// Button visibility is set every frame from the page index: back is hidden on the first
		// page and next on the last, which keeps the index inside the pages array.
		if (currentPage == 0)
		{
			buttonBack.SetActive (false);
			buttonNext.SetActive (true);
		}
		else if (currentPage == pages.Length -1)
		{
			buttonBack.SetActive (true);
			buttonNext.SetActive (false);
		}
		else
		{
			buttonBack.SetActive (true);
			buttonNext.SetActive (true);
		}

		if (buttonBack.IsPressed ()) 
		{
			audio.PlayOneShot(audioClick);
			
			currentPage--;
			ShowPage(currentPage);
		}
		
		if (buttonNext.IsPressed ()) 
		{
			audio.PlayOneShot(audioClick);
			
			currentPage++;
			ShowPage(currentPage);
		}
		
		if (buttonMenu.IsPressed())
		{
			audio.PlayOneShot(audioClick);
			Application.LoadLevel ("Menu");
		}
	}

	/// <summary>
	/// Activates only the page at iPage and deactivates every other page.
	/// </summary>
	private void ShowPage (int iPage)
	{
		for (int i = 0; i < pages.Length; i++)
		{
			if (i == iPage)
				pages [i].SetActive (true);
			else
				pages [i].SetActive (false);
		}
	}
}
