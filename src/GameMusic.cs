/*
 * Plays the in-game music as two clips on one AudioSource. The first clip plays once, and when
 * Update finds it stopped, it switches to the second clip, which loops. PlaySlow restarts the
 * first clip and PlayFast jumps to the looping second one. Pause records the playback position,
 * which Resume restores.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{
	public AudioClip audioMusic1;
	public AudioClip audioMusic2;

	private enum MUSIC
	{
		MUSIC1,
		MUSIC2
	}

	private MUSIC music;
	private bool paused;
	private float musicTime;

	private void Start ()
	{
		paused = false;
		audio.clip = audioMusic1;
		audio.loop = false;
		audio.Play ();
		music = MUSIC.MUSIC1;	
	}

	private void Update ()
	{
		// A paused or stopped source reports that it is not playing, so without this check Update
		// would treat it as the first clip ending and start the second.
		if (paused)
			return;

		if (music == MUSIC.MUSIC1)
		{
			audio.clip = audioMusic1;

			if (audio.isPlaying == false)
			{
				audio.clip = audioMusic2;
				audio.loop = true;
				audio.time = 0.0f;
				audio.Play ();
				music = MUSIC.MUSIC2;
			}
		}
	}

	public void Resume ()
	{
		switch (music)
		{
		case MUSIC.MUSIC1:
			audio.clip = audioMusic1;
			audio.loop = false;
			audio.Play ();
			// Time is set after Play so that playback resumes at the saved position.
			audio.time = musicTime;
			break;
		case MUSIC.MUSIC2:
			audio.clip = audioMusic2;
			audio.loop = true;
			audio.Play ();
			audio.time = musicTime;
			break;
		}
		paused = false;
	}

	public void Pause ()
	{
		paused = true;
		switch (music)
		{
		case MUSIC.MUSIC1:
			audio.clip = audioMusic1;
			audio.Pause();
			musicTime = audio.time;
			break;
		case MUSIC.MUSIC2:
			audio.clip = audioMusic2;
			audio.Pause ();
			musicTime = audio.time;
			break;
		}
	}

	public void Stop ()
	{
		paused = true;
		audio.clip = audioMusic1;
		audio.Stop();
		audio.clip = audioMusic2;
		audio.Stop();
	}

	public void PlaySlow()
	{
		audio.clip = audioMusic2;
		audio.Stop ();
		audio.clip = audioMusic1;
		audio.loop = false;
		audio.Play ();
		audio.time = 0.0f;
		music = MUSIC.MUSIC1;
	}

	public void PlayFast()
	{
		audio.clip = audioMusic1;
		audio.Stop ();
		audio.clip = audioMusic2;
		audio.loop = true;
		audio.Play ();
		audio.time = 0.0f;
		music = MUSIC.MUSIC2;
	}
}
