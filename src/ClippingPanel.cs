using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list clipped to its rectangle and scrolled by dragging inside it, with inertia after the
/// release. Planes are placed relative to the panel's top left; the images added are the panel's
/// own, the fonts stay their owner's. Parts of images that leave the rectangle are clipped off;
/// a text shows while some of it is inside.
/// </summary>
public class ClippingPanel {
	private class Plane {
		public Image2D img;
		public MSFont font;
		public FacebookImage fb;
		public int x;
		public int y;
		public exPlane.Anchor anchor;
	}

	private List<Plane> planes = new List<Plane>();
	private int nX, nY, nWidth, nHeight;
	private float fScroll;
	private float fSpeed;
	private int nMaxScroll;
	private bool bGrab;
	private int nLastY;
	private bool bShow;

	public ClippingPanel(int x, int y, int w, int h) {
		nX = x;
		nY = y;
		nWidth = w;
		nHeight = h;
	}

	public void addPlane(Image2D img, int x, int y, exPlane.Anchor anchor) {
		planes.Add(new Plane { img = img, x = x, y = y, anchor = anchor });
	}

	public void addPlane(FacebookImage img, int x, int y, exPlane.Anchor anchor) {
		planes.Add(new Plane { fb = img, x = x, y = y, anchor = anchor });
	}

	public void addPlane(MSFont font, int x, int y, bool b1, exPlane.Anchor anchor, bool b2) {
		planes.Add(new Plane { font = font, x = x, y = y, anchor = anchor });
	}

	public void setMaxScroll(int nGap, int nCount) {
		nMaxScroll = Mathf.Max(0, nGap * nCount - nHeight);
	}

	public bool isScroll() {
		return nMaxScroll > 0;
	}

	public bool isShow() {
		return bShow;
	}

	public int getActualScrl(int nLength) {
		return nMaxScroll == 0 ? 0 : (int)(fScroll * nLength / nMaxScroll);
	}

	public void draw() {
		bShow = true;
		foreach (Plane p in planes) {
			float x = nX + p.x;
			float y = nY + p.y - fScroll;
			if (p.font != null) {
				int h = p.font.f.TextHeightPixels;
				int top = (int)y - (int)p.anchor / 3 * h / 2;
				if (top + h > nY && top < nY + nHeight) p.font.drawString((int)x, (int)y, p.anchor).setZ(Image2D.depth);
				else p.font.hide();
				continue;
			}
			if (p.fb != null) p.fb.update();
			Image2D img = p.img != null ? p.img : p.fb.img;
			if (img == null) continue;
			float imgTop = y - (int)p.anchor / 3 * img.getHeight() / 2;
			float visibleTop = Mathf.Max(imgTop, nY);
			float visibleBottom = Mathf.Min(imgTop + img.getHeight(), nY + nHeight);
			if (visibleBottom <= visibleTop) {
				img.hide();
				continue;
			}
			img.setClipping(0, (int)(visibleTop - imgTop), (int)img.getWidth(), (int)(visibleBottom - visibleTop));
			img.draw(x, visibleTop, (exPlane.Anchor)((int)p.anchor % 3));
		}
	}

	/// <summary>Moves the list on by its speed after a drag; the speed dies down.</summary>
	public void scrollProc() {
		if (bGrab) return;
		fSpeed = Mathf.MoveTowards(fSpeed, 0, 400f * Time.deltaTime);
		scrollBy(fSpeed * Time.deltaTime);
	}

	private void scrollBy(float d) {
		fScroll = Mathf.Max(0, Mathf.Min(nMaxScroll, fScroll + d));
	}

	private bool inRect(int px, int py) {
		return px >= nX && px < nX + nWidth && py >= nY && py < nY + nHeight;
	}

	public bool onPressed(int px, int py) {
		if (!inRect(px, py)) return false;
		bGrab = true;
		fSpeed = 0;
		nLastY = py;
		return true;
	}

	public bool onDragged(int px, int py) {
		if (!bGrab) return false;
		fSpeed = (nLastY - py) / Time.deltaTime;
		scrollBy(nLastY - py);
		nLastY = py;
		return true;
	}

	public bool onReleased(int px, int py) {
		if (!bGrab) return false;
		bGrab = false;
		return true;
	}

	public void clearAll() {
		foreach (Plane p in planes) {
			if (p.img != null) p.img.destroy();
			if (p.fb != null) p.fb.destroy();
		}
		planes.Clear();
		fScroll = 0;
		fSpeed = 0;
		bShow = false;
	}

	public void destroy() {
		clearAll();
	}
}
