/*
 * Builds the in-game pause popup with SFX and BGM volume bars plus main-menu, restart and back
 * buttons, and queues its background images before the child controls paint. Scroll-bar
 * notifications are consumed here, while any other button ID becomes MainApp's next scene.
 */
using UnityEngine;

public class CtrlPopupPause : CtrlScene {
	private const int px	= 8;
	private const int py	= 190;
	
	/// <summary>
	/// Hides the inherited CtrlScene.ci, so onPaint and release in this class use this separate
	/// cache.
	/// </summary>
	private CacheImage ci = new CacheImage();
	
	public CtrlPopupPause() {
		
	}
	
	public override void prepare() {
		
		setBounds(0, 0, GameManager.ASW, GameManager.ASH);
		
		// SFX
		CtrlScrollBar sb_sfx = new CtrlScrollBar(new Image2D(4, "fxBar", true), new Image2D(4, "fxCursor", true), 50);
		sb_sfx.setBounds(223, 362, 300, 100);
		sb_sfx.setNotify(new CtrlNotify(this, CtrlEvent.BTN_SFX));
		this.addChild(sb_sfx);
		
		// BGM
		CtrlScrollBar sb_bgm = new CtrlScrollBar(new Image2D(4, "bgmBar", true), new Image2D(4, "bgmCursor", true), 50);
		sb_bgm.setBounds(223, 443, 300, 100);
		sb_bgm.setNotify(new CtrlNotify(this, CtrlEvent.BTN_BGM));
		this.addChild(sb_bgm);
		
		
		// Main Menu
		CtrlButton btnMainMenu = new CtrlButton(73, 590, new Image2D(4, "btnReturnMainmenu", true));
		btnMainMenu.setNotify(new CtrlNotify(this, 100));
		this.addChild(btnMainMenu);
		
		// Restart
		CtrlButton btnRestart = new CtrlButton(73, 740, new Image2D(4, "btnRestart", true));
		btnRestart.setNotify(new CtrlNotify(this, 110));
		this.addChild(btnRestart);
		
		// Back
		CtrlButton btnBack = new CtrlButton(473 , 225, new Image2D(2, "btnBack", true));
		btnBack.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_PLAY));
		this.addChild(btnBack);
		
		Graphics2D.clear();
	}
	
	public override void release () {
		this.removeAllChild();
		ci.release();
		ci = null;
	}
	
	public override void onPaint () {
		
		ci.draw(2, "popup", px, py, true);
		ci.draw(4, "txtOption2", GameManager.cx, 220, exPlane.Anchor.TopCenter, true);
		ci.draw(4, "volumeBG", 78, 350, true);
		
		base.onPaint();
		
		procBtnNotification();
	}
	private void procBtnNotification() {
		if (nNotificationID < 0)
			return;
		
		// The volume bars notify only on release, and their IDs are consumed without a scene
		// change; 100, 110 and SCENE_PLAY are passed on as scene numbers.
		switch (nNotificationID) {
		case CtrlEvent.BTN_BGM:
			break;
		case CtrlEvent.BTN_SFX:
			break;
		default:
			MainApp.getInstance.nScene = nNotificationID;
			break;
		}
		// Clearing the ID after the switch means each notification is acted on once.
		nNotificationID = -1;
	}
}
