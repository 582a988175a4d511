using UnityEngine;

/// <summary>
/// Stage-select popup of the single game: ten stage buttons (ids 11 to 20), those up to the
/// highest open stage usable and the rest locked, and a close button (id 999).
/// </summary>
public class CtrlStageSelect : CtrlScene {
	public override void prepare() {
		setBounds(0, 0, GameManager.ASW, GameManager.ASH);
		for (int i = 0; i < 10; i++) {
			bool bOpen = i < StageInfo.getInstance.GetStage();
			CtrlButton btn = new CtrlButton(GameManager.cx - 245 + i % 5 * 100, GameManager.cy - 90 + i / 5 * 110, new Image2D(4, bOpen ? "stage_" + (i + 1) : "stage_lock", true));
			btn.setNotify(new CtrlNotify(this, 11 + i));
			btn.setDisable(!bOpen);
			addChild(btn);
		}
		CtrlButton close = new CtrlButton(GameManager.cx + 230, GameManager.cy - 164, new Image2D(4, "x", true));
		close.setNotify(new CtrlNotify(this, 999));
		addChild(close);
		Ctrl.theSoundMgr.playFX(SoundManager.SND_POPUP);
	}

	public override void release() {
		removeAllChild();
		base.release();
	}

	public override void onPaint() {
		Graphics2D.setColor(0x80000000);
		Graphics2D.fillRect(0f, 0f, GameManager.ASW, GameManager.ASH);
		ci.draw(4, "back", GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, true);
		ci.draw(4, "stage_select", GameManager.cx, GameManager.cy - 144, exPlane.Anchor.MidCenter, true);
		base.onPaint();
		procBtnNotification();
	}

	private void procBtnNotification() {
		if (nNotificationID < 0) return;
		MainApp.getInstance.nScene = nNotificationID;
		nNotificationID = -1;
	}
}
