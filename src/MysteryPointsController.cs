/*
 * Destroys its own object one second after it starts.
 */
using UnityEngine;

public class MysteryPointsController : MonoBehaviour 
{
	private void Start ()
	{
		DestroyObject (gameObject, 1.0f);
	}
}
