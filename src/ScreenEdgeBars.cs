using UnityEngine;

/// <summary>
/// Puts black bars around the background so screens whose shape differs from the 600x900 field show
/// black beyond its edges.
/// </summary>
public class ScreenEdgeBars : MonoBehaviour {

	// private variables -------------------------------------------------------
	
	private SpriteRenderer srBackground;
	
	private Texture2D tex;

	//--------------------------------------------------------------------------

	// Use this for initialization
	void Start () {
		GameObject goBackground = GameObject.Find("Background");
		srBackground = goBackground.GetComponent<SpriteRenderer>();

		// Black and as large as the screen in field pixels, so that every bar's rect lies inside it.
		int texWidth = Mathf.Max(600, Screen.width * 900 / Screen.height);
		int texHeight = Mathf.Max(900, Screen.height * 600 / Screen.width);
		tex = new Texture2D(texWidth, texHeight);
		Color[] colors = new Color[texWidth * texHeight];
		for (int i = 0; i < colors.Length; i++)
			colors[i] = Color.black;
		tex.SetPixels(colors);
		tex.Apply();

		CreateTop();

		CreateBottom();

		CreateLeft();

		CreateRight();
	}

	void CreateTop()
	{
		GameObject go = new GameObject("Top Screen Bar");

		SpriteRenderer sr = go.AddComponent("SpriteRenderer") as SpriteRenderer;

		int width = 600;
		// Half the extra height in integer pixels. For 720x1280: 1280*600/720 = 1066, minus 900 is
		// 166, halved is 83, padded to 84. When height/width is 1.5 or less, it is 0, padded to 1.
		int height = Mathf.Max(0, (Screen.height * 600 / Screen.width - 900) / 2);

		// pad it
		height++;
		
		Sprite s = Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

		sr.sprite = s;
		// Order 100 draws the bar over sprites with a lower order on layer 0.
		sr.sortingLayerID = 0;
		sr.sortingOrder = 100;

		// The centre sits half a bar beyond the background edge, so the inner edge meets the
		// background.
		float posY = (srBackground.renderer.bounds.size.y / 2.0f) + (sr.renderer.bounds.size.y / 2.0f);
	
		go.transform.position = new Vector2(0.0f, posY);
	}

	void CreateBottom()
	{
		GameObject go = new GameObject("Bottom Screen Bar");
		
		SpriteRenderer sr = go.AddComponent("SpriteRenderer") as SpriteRenderer;
		
		int width = 600;
		int height = Mathf.Max(0, (Screen.height * 600 / Screen.width - 900) / 2);

		// pad it
		height++;
		
		Sprite s = Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		
		sr.sprite = s;
		sr.sortingLayerID = 0;
		sr.sortingOrder = 100;
		
		float posY = -(srBackground.renderer.bounds.size.y / 2.0f) - (sr.renderer.bounds.size.y / 2.0f);
		
		go.transform.position = new Vector2(0.0f, posY);
	}

	void CreateLeft()
	{
		GameObject go = new GameObject("Left Screen Bar");
		
		SpriteRenderer sr = go.AddComponent("SpriteRenderer") as SpriteRenderer;

		// Half the extra width. For 1536x2048: 1536*900/2048 = 675, minus 600 is 75, halved is 37,
		// padded to 38. When width/height is 2/3 or less, it is 0, padded to 1.
		int width = Mathf.Max(0, (Screen.width * 900 / Screen.height - 600) / 2);
		int height = 900;

		// pad it
		width++;
		
		Sprite s = Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		
		sr.sprite = s;
		sr.sortingLayerID = 0;
		sr.sortingOrder = 100;
		
		float posX = -(srBackground.renderer.bounds.size.x / 2.0f) - (sr.renderer.bounds.size.x / 2.0f);
		
		go.transform.position = new Vector2(posX, 0.0f);
	}

	void CreateRight()
	{
		GameObject go = new GameObject("Right Screen Bar");
		
		SpriteRenderer sr = go.AddComponent("SpriteRenderer") as SpriteRenderer;
		
		int width = Mathf.Max(0, (Screen.width * 900 / Screen.height - 600) / 2);
		int height = 900;

		// pad it
		width++;
		
		Sprite s = Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		
		sr.sprite = s;
		sr.sortingLayerID = 0;
		sr.sortingOrder = 100;
		
		float posX = (srBackground.renderer.bounds.size.x / 2.0f) + (sr.renderer.bounds.size.x / 2.0f);
		
		go.transform.position = new Vector2(posX, 0.0f);
	}
}
