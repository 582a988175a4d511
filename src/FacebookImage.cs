using UnityEngine;

/// <summary>
/// A Facebook user's picture, downloaded by the user's id; once it has come, its texture is held
/// and an image of it is ready for the ranking panel.
/// </summary>
public class FacebookImage {
	public class TexHolder {
		public Texture2D tex;
	}

	public TexHolder _tex = new TexHolder();
	public bool bComplete;
	public Image2D img;
	private WWW www;

	public void prepare(string fid) {
		www = new WWW("https://graph.facebook.com/" + fid + "/picture?type=large");
	}

	/// <summary>True once the picture has come.</summary>
	public bool update() {
		if (!bComplete && www != null && www.isDone && www.error == null) {
			_tex.tex = www.texture;
			img = new Image2D(_tex.tex, 38, 38);
			bComplete = true;
		}
		return bComplete;
	}

	public void destroy() {
		if (img != null) img.destroy();
		img = null;
		www = null;
	}
}
