using UnityEngine;

/// <summary>
/// A Facebook user's picture.
/// </summary>
public class FacebookImage {
	public class TexHolder {
		public Texture2D tex;
	}

	public TexHolder _tex = new TexHolder();
	public Image2D img;
	public bool bComplete;

	public void prepare(string fid) {
	}

	public bool update() {
		return false;
	}

	public void destroy() {
	}
}
