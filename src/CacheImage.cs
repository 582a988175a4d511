using System.Collections.Generic;

/// <summary>
/// Images drawn by atlas and name every frame: each is made on its first draw and moved after.
/// </summary>
public class CacheImage {
	private Dictionary<string, Image2D> images = new Dictionary<string, Image2D>();

	public void draw(int nAtlas, string strName, float x, float y, bool bInsert) {
		draw(nAtlas, strName, x, y, exPlane.Anchor.TopLeft, bInsert);
	}

	public void draw(int nAtlas, string strName, float x, float y, exPlane.Anchor anchor, bool bInsert) {
		string key = nAtlas + "/" + strName;
		Image2D img;
		if (!images.TryGetValue(key, out img)) {
			img = new Image2D(nAtlas, strName, bInsert);
			images[key] = img;
		}
		img.draw(x, y, anchor);
	}

	public void release() {
		foreach (Image2D img in images.Values) img.destroy();
		images.Clear();
	}
}
