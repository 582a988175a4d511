/*
 * Horizontal slider: a press on the cursor selects it through CtrlScene.selectedCtrl, drags move
 * rate within the control's bounds, and release sets the final rate, notifies the owner and clears
 * the selection.
 */
using UnityEngine;

public class CtrlScrollBar : Ctrl {
	private Image2D bg;
	private Image2D cursor;
	private int xCursor;
	private int yCursor;
	private int rate = 100;
	
	public CtrlScrollBar(Image2D bg, Image2D cursor, int r) {
		this.bg = bg;
		this.cursor = cursor;
		this.rate = r;
	}
	
	public override void release () {
		if (bg != null) {
			bg.destroy();
		}
		bg = null;
		
		if (cursor != null) {
			cursor.destroy();
		}
		cursor = null;
	}
	
	public override void onPaint () {
		// The cursor's x offset is the bar width scaled by rate, so a 300 px bar at rate 50 puts
		// it 150 px right of x; inRect uses these values, so it needs a paint to have run first.
		int offset = (int)bg.getWidth() * rate / 100;
		xCursor = x + offset;
		yCursor = y + (int)bg.getHeight() / 2;
		
		bg.draw(x, y);
		if (cursor != null) {
			cursor.draw(xCursor, yCursor, exPlane.Anchor.MidCenter);
		}
	}
	
	public bool inRect(int px, int py) {
		int left = xCursor - (int)cursor.getWidth() / 2;
		int top = yCursor - (int)cursor.getHeight() / 2;
		return px >= left && px < left + cursor.getWidth() && py >= top && py < top + cursor.getHeight();
	}
	
	private void adjustRate(int px) {
		if (px < x) {
			px = x;
		} else if (px > x + w) {
			px = x + w;
		}
		// After clamping this equals (px - x) * 100 / w, so x 223, w 300 and px 373 give 50; w
		// must be non-zero.
		rate = (w - (x + w - px)) * 100 / w;
	}
	
	public override bool onPressed(int px, int py) {
		if (CtrlScene.lockedNotification == null && bDisable == false && inRect(px, py)) {
			CtrlScene.selectedCtrl = this;
			return true;
		}
		return false;
	}
	
	public override bool onDragged(int px, int py) {
		if (CtrlScene.selectedCtrl == this) {
			adjustRate(px);
		}
		// Returns false even while dragging, so later children still receive the drag.
		return false;
	}
	
	public override bool onReleased(int px, int py) {
		if (CtrlScene.lockedNotification == null && CtrlScene.selectedCtrl == this) {
			adjustRate(px);
			if (notification != null) {
				notification.ctrlNotified();
			}
			CtrlScene.selectedCtrl = null;
			return true;
		}
		return false;
	}
}
