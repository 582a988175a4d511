/// <summary>
/// A scrolling list clipped to its rectangle.
/// </summary>
public class ClippingPanel {
	public ClippingPanel(int x, int y, int w, int h) {
	}

	public void addPlane(Image2D img, int x, int y, exPlane.Anchor anchor) {
	}

	public void addPlane(FacebookImage img, int x, int y, exPlane.Anchor anchor) {
	}

	public void addPlane(MSFont font, int x, int y, bool b1, exPlane.Anchor anchor, bool b2) {
	}

	public void setMaxScroll(int nGap, int nCount) {
	}

	public void draw() {
	}

	public void scrollProc() {
	}

	public bool isScroll() {
		return false;
	}

	public bool isShow() {
		return false;
	}

	public int getActualScrl(int nLength) {
		return 0;
	}

	public void clearAll() {
	}

	public void destroy() {
	}

	public bool onPressed(int px, int py) {
		return false;
	}

	public bool onDragged(int px, int py) {
		return false;
	}

	public bool onReleased(int px, int py) {
		return false;
	}
}
