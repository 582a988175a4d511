/*
 * Base class for full-screen scenes: it holds a cache image and static selection state shared by
 * all controls, finds children by ID, and passes painting, GUI calls and input to its children in
 * list order.
 */
using UnityEngine;

public class CtrlScene : Ctrl {
	public CacheImage ci = new CacheImage();
	public static Ctrl selectedCtrl;
	/// <summary>
	/// While this is non-null, scroll bars ignore presses and releases.
	/// </summary>
	public static Ctrl lockedNotification = null;
	private int nAniCount;
	
	public CtrlScene() {
		
	}
	
	public override void release () {
		ci.release();
		ci = null;
	}
	
	/// <summary>
	/// Linear search that returns the first child with a matching CTRL_ID, or null when there is
	/// none.
	/// </summary>
	protected Ctrl getChildByID(int ctrlID) {
		foreach (Ctrl ctrl in child) {
			if (ctrlID == ctrl.CTRL_ID) {
				return ctrl;
			}
		}
		return null;
	}
	
	public override void onPaint () {
		foreach(Ctrl r in child) {
			r.onPaint ();
		}
	}
	
	public override void onGUI() {
		foreach(Ctrl r in child) {
			r.onGUI ();
		}
	}
	
	/// <summary>
	/// Input stops at the first child that returns true, so earlier children win overlapping hits.
	/// </summary>
	public override bool onPressed(int px, int py) {
		this.nPressed = -1;
		foreach(Ctrl r in child) {
			if (r.onPressed(px, py) == true) {
				return true;
			}
		}
		return false;
	}
	
	public override bool onDragged(int px, int py) {
		foreach(Ctrl r in child) {
			if (r.onDragged(px, py) == true){
				return true;
			}
		}
		return false;
	}
	
	public override bool onReleased(int px, int py) {
		foreach(Ctrl r in child) {
			if (r.onReleased(px, py) == true){
				return true;
			}
		}
		return false;
	}
}
