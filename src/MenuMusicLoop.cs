/*
 * Keeps one looping menu-music player alive across scene loads. Awake destroys any second copy,
 * and Game stops and restarts the track through GetInstance.
 */
using UnityEngine;

public class MenuMusicLoop : MonoBehaviour
{
	public AudioClip audioMusicLoop;
	private static MenuMusicLoop instance;

	public static MenuMusicLoop GetInstance ()
	{
		return instance;
	}
	
	private void Awake ()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (transform.gameObject);
	}
	
	private void Start ()
	{
		Play();
	}

	public void Play ()
	{
		audio.clip = audioMusicLoop;
		audio.loop = true;
		audio.Play ();
	}

	public void Stop ()
	{
		audio.clip = audioMusicLoop;
		audio.Stop ();
	}
}
