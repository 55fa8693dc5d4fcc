/*
 * Applies the inspector-set sorting layer ID and order, default 16, to this object's Renderer once
 * at start.
 */
using UnityEngine;

public class RendererSorting : MonoBehaviour {

	public int sortingLayerID;
	
	public int sortingOrder = 16;


	// Use this for initialization
	void Start () {
		Renderer mrn = GetComponent<Renderer>();
		mrn.sortingLayerID = sortingLayerID;
		mrn.sortingOrder = sortingOrder;
	}
}
