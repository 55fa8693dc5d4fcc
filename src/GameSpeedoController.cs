/*
 * Freezes the animator and scrubs the GameSpeedo clip by speed: a velocity of -4.5 gives (4.5 - 1)
 * / 7 = 0.5.
 */
using UnityEngine;

public class GameSpeedoController : MonoBehaviour {
	private Animator animator;

	private void Start ()
	{
		animator = GetComponent<Animator>();
		animator.speed = 0f;
	}

	private void Update()
	{
		float t = (Mathf.Abs (Game.velocity) - Game.VELOCITY_MIN) / (Game.VELOCITY_MAX - Game.VELOCITY_MIN);
		animator.Play ("GameSpeedo", -1, t);

	}
}
