/*
 * Closes the application five seconds after the scene starts.
 */
using UnityEngine;
using System.Collections;

public class Outro : MonoBehaviour
{
	private IEnumerator Start()
	{
		yield return new WaitForSeconds (5f);
		Application.Quit ();
	}
}
