using UnityEngine;

/// <summary>
/// A button counts as pressed only when the press and release both land on its collider without
/// dragging off in between. Callers poll IsPressed.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
public class SpriteButton : MonoBehaviour {

	// public variables --------------------------------------------------------
	
	public Sprite spriteNormal;
	
	public Sprite spriteActive;

	// private variables -------------------------------------------------------

	private SpriteRenderer sr;

	private BoxCollider2D boxCollider2D;
	
	private bool pressed;

	private bool hit;
	
	// methods -----------------------------------------------------------------

	// Use this for initialization
	void Start () 
	{
		sr = GetComponent<SpriteRenderer>();	
		boxCollider2D = GetComponent<BoxCollider2D>();

		sr.sprite = spriteNormal;
	}

	void OnMouseDown() 
	{
		// this set's the button to active
		sr.sprite = spriteActive;

		// this caches the fact that we hit it, so if we drag off it
		// won't set us the be fail in OnMouseUpAsButton, only OnMouseUp
		hit = true;
	}

	void OnMouseExit ()
	{
		// this set's the button to normal, this is called when you hold
		// down on the button then drag off it, so we reset
		// sprite and say we didn't hit it
		sr.sprite = spriteNormal;

		hit = false;
	}
	
	/// <summary>
	/// Fires only if the release is over the collider that was pressed. hit also rejects a drag off
	/// and back on.
	/// </summary>
	void OnMouseUpAsButton()
	{
		// button is normal
		sr.sprite = spriteNormal;
		
		// we only process it if we hit it first
		if(hit)
		{
			// we just test that we have been pressed
			pressed = true;
		}
			
		// we have processed it so reset it
		hit = false;
	}

	public void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}

	/// <summary>
	/// Returns true once per click because reading clears the flag, so the first caller to poll it
	/// takes the click.
	/// </summary>
	public bool IsPressed()
	{
		bool result = pressed;

		pressed = false;

		// return what we have
		return result;
	}

	/// <summary>
	/// With the collider off, mouse events stop, so the button stays visible but ignores input.
	/// </summary>
	public void Enable(bool enabled)
	{
		boxCollider2D.enabled = enabled;
	}
}
