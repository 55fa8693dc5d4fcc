using UnityEngine;

/// <summary>
/// On each enemy prefab: falls at Game.velocity and removes itself once below the view.
/// </summary>
public class EnemyController : MonoBehaviour
{
	private void FixedUpdate ()
	{
		rigidbody2D.velocity = new Vector2 (0.0f, Game.velocity);

		// Enemies spawn at y 6, so -6 is the mirror point below the view.
		if (transform.position.y < -6.0f)
			Destroy (gameObject);
	}
}
