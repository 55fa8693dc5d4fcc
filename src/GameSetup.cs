/*
 * Builds four BoxCollider2D walls, each one world unit thick, just outside the camera's screen
 * edges so that they enclose the visible area.
 */
using UnityEngine;

public class GameSetup : MonoBehaviour
{
	private BoxCollider2D topWall;
	private BoxCollider2D bottomWall;
	private BoxCollider2D leftWall;
	private BoxCollider2D rightWall;

	private void Start ()
	{
		GameObject newTopWall = new GameObject("theTopWall");
		newTopWall.AddComponent("BoxCollider2D");
		topWall = newTopWall.GetComponent<BoxCollider2D>();
		
		GameObject newBottomWall = new GameObject("theBottomWall");
		newBottomWall.AddComponent("BoxCollider2D");
		bottomWall = newBottomWall.GetComponent<BoxCollider2D>();
		
		GameObject newLeftWall = new GameObject("theLeftWall");
		newLeftWall.AddComponent("BoxCollider2D");
		leftWall = newLeftWall.GetComponent<BoxCollider2D>();
		
		GameObject newRightWall = new GameObject("theRightWall");
		newRightWall.AddComponent("BoxCollider2D");
		rightWall = newRightWall.GetComponent<BoxCollider2D>();

		// Centers are offset by half the thickness so that each wall's inner face lies on a screen
		// edge; the top wall, for example, spans from the top edge to one unit above it. Lengths
		// come from the world position of a point twice the screen size away. Each wall is centred
		// on zero along its long axis.
		topWall.size = new Vector2 (Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * 2f, 0f, 0f)).x, 1.0f);
		topWall.center = new Vector2 (0f, Camera.main.ScreenToWorldPoint (new Vector3 (0f, Screen.height, 0f)).y + 0.5f);
		bottomWall.size = new Vector2 (Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * 2f, 0f, 0f)).x, 1.0f);
		bottomWall.center = new Vector2 (0f, Camera.main.ScreenToWorldPoint (new Vector3 (0f, 0f, 0f)).y - 0.5f);
		leftWall.size = new Vector2 (1.0f, Camera.main.ScreenToWorldPoint (new Vector3 (0f, Screen.height * 2f, 0f)).y);
		leftWall.center = new Vector2 (Camera.main.ScreenToWorldPoint (new Vector3 (0f, 0f, 0f)).x - 0.5f, 0f);
		rightWall.size = new Vector2 (1.0f, Camera.main.ScreenToWorldPoint (new Vector3 (0f, Screen.height * 2f, 0f)).y);
		rightWall.center = new Vector2 (Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0f, 0f)).x + 0.5f, 0f);
	}
}
