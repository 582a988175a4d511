// Stand-in for the ex2D plug-in's sprite component (exSprite): it keeps the sprite's name, the size
// it shows at and its colour; nothing is drawn. Its object carries a renderer, as in ex2D.
using UnityEngine;

public class exSprite : exPlane {
	public string spriteName = "";
	public float width;
	public float height;
	public Color color = new Color(1, 1, 1, 1);

	void Awake() {
		if (GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>();
	}
}
