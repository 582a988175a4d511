using UnityEngine;

/// <summary>
/// One sprite of a numbered atlas on the screen. It is retained: hidden until first drawn, it stays
/// where it was last drawn until hidden or destroyed. Positions are design pixels from the top
/// left; a smaller z is nearer. Images inserted into the automatic layering take the current depth
/// and move it one step nearer; a z set explicitly stays.
/// </summary>
public class Image2D {
	public static float depth = 100f;
	public exSprite sprite;

	private float fWidth;
	private float fHeight;
	private float fZ;
	private float fScale = 1f;
	private int nClipWidth = -1;
	private int nClipHeight = -1;

	public Image2D(int nAtlas, string strName) : this(nAtlas, strName, true) {
	}

	public Image2D(int nAtlas, string strName, bool bInsert) {
		create(nAtlas + "/" + strName, bInsert);
		setTexture(nAtlas, strName);
	}

	public Image2D(Texture2D tex, int nWidth, int nHeight) {
		create(tex == null ? "picture" : tex.name, true);
		sprite.renderer.material.mainTexture = tex;
		fWidth = nWidth;
		fHeight = nHeight;
	}

	public static Image2D createEmpty(int nWidth, int nHeight) {
		return new Image2D(null, nWidth, nHeight);
	}

	private void create(string strName, bool bInsert) {
		GameObject go = new GameObject(strName);
		sprite = go.AddComponent<exSprite>();
		sprite.spriteName = strName;
		go.SetActive(false);
		if (bInsert) {
			fZ = depth;
			depth -= 0.001f;
		} else {
			fZ = 10f;
		}
	}

	public void setTexture(int nAtlas, string strName) {
		Texture2D tex = Resources.Load(nAtlas + "/" + strName) as Texture2D;
		sprite.spriteName = nAtlas + "/" + strName;
		sprite.renderer.material.mainTexture = tex;
		fWidth = tex == null ? 0 : tex.width;
		fHeight = tex == null ? 0 : tex.height;
		resize();
	}

	public Image2D draw(float x, float y, exPlane.Anchor anchor = exPlane.Anchor.TopLeft) {
		int col = (int)anchor % 3;
		int row = (int)anchor / 3;
		sprite.transform.position = new Vector3(x - col * fWidth / 2, y - row * fHeight / 2, fZ);
		resize();
		show();
		return this;
	}

	public void drawFlipY(float x, float y, bool bFlip) {
		draw(x, y);
	}

	public void setZ(float z) {
		fZ = z;
		Vector3 p = sprite.transform.position;
		sprite.transform.position = new Vector3(p.x, p.y, z);
	}

	public float getZ() {
		return fZ;
	}

	public float getWidth() {
		return fWidth;
	}

	public float getHeight() {
		return fHeight;
	}

	public void show() {
		sprite.gameObject.SetActive(true);
	}

	public void hide() {
		sprite.gameObject.SetActive(false);
	}

	public bool isShow() {
		return sprite.gameObject.activeSelf;
	}

	public void destroy() {
		Object.Destroy(sprite.gameObject);
	}

	public void setAlpha(float a) {
		sprite.color.a = a;
	}

	public void setAlpha255(float a) {
		setAlpha(a / 255f);
	}

	public void setScale(float s) {
		fScale = s;
		resize();
	}

	/// <summary>Shows only the part from (x, y) of the given size, in image pixels.</summary>
	public void setClipping(int x, int y, int w, int h) {
		nClipWidth = w;
		nClipHeight = h;
		resize();
	}

	private void resize() {
		sprite.width = (nClipWidth < 0 ? fWidth : nClipWidth) * fScale;
		sprite.height = (nClipHeight < 0 ? fHeight : nClipHeight) * fScale;
	}
}
