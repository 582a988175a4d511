using UnityEngine;

/// <summary>
/// Immediate drawing calls over the retained sprites: one canvas plane that fillRect colours for
/// the frame (ARGB; a clear colour hides it), and a shared cache of images drawn by name.
/// </summary>
public class Graphics2D {
	private static float fZ;
	private static uint nColor;
	private static exSprite canvas;
	private static CacheImage cache = new CacheImage();

	public static void setZ(float z) {
		fZ = z;
	}

	public static void setColor(uint argb) {
		nColor = argb;
	}

	public static void fillRect(float x, float y, float w, float h) {
		if (canvas == null) {
			canvas = new GameObject("fill").AddComponent<exSprite>();
			canvas.spriteName = "fill";
		}
		canvas.width = w;
		canvas.height = h;
		canvas.color = new Color(((nColor >> 16) & 0xFF) / 255f, ((nColor >> 8) & 0xFF) / 255f, (nColor & 0xFF) / 255f, (nColor >> 24) / 255f);
		canvas.transform.position = new Vector3(x, y, fZ);
		canvas.gameObject.SetActive(canvas.color.a > 0);
	}

	public static void drawCacheImage(int nAtlas, string strName, float x, float y) {
		cache.draw(nAtlas, strName, x, y, true);
	}

	public static void clear() {
		if (canvas != null) canvas.gameObject.SetActive(false);
	}

	public static void release() {
		cache.release();
	}

	public static void releaseCanvas() {
		if (canvas != null) Object.Destroy(canvas.gameObject);
		canvas = null;
	}
}
