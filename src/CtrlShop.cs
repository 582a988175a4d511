/*
 * Builds a modal shop popup whose buttons each report a notification ID, then turns the last ID
 * received into a scene change. prepare lays out four cash buttons in a row with IDs 10 to 13,
 * adds a close button with ID 999 and plays the popup sound. Each paint covers the whole screen
 * with a fill, draws the backdrop and title from the image cache, paints the buttons, and then
 * handles any pending ID.
 */
using UnityEngine;
public class CtrlShop : CtrlScene
{
	private const int px = 8;
	private const int py = 220;
	private CacheImage ci = new CacheImage();
	public string[] strShopBtn = new string[]
	{
		"1000",
		"2000",
		"5000",
		"10000",
		"30000"
	};
	public override void prepare()
	{
		this.setBounds(0, 0, GameManager.ASW, GameManager.ASH);
		int idx = 0;
		int nXOffset = 242;
		int nXGap = 126;
		// Each button sits nXGap further right and reports 10 plus its index. The third button,
		// with idx 2, lands at cx - 242 + 252 = cx + 10 and reports ID 12.
		CtrlButton btnCash10 = new CtrlButton(GameManager.cx - nXOffset + idx * nXGap, GameManager.cy - 90, new Image2D(4, "cash_10", true));
		btnCash10.setNotify(new CtrlNotify(this, 10 + idx));
		this.addChild(btnCash10);
		idx++;
		CtrlButton btnCash50 = new CtrlButton(GameManager.cx - nXOffset + idx * nXGap, GameManager.cy - 90, new Image2D(4, "cash_50", true));
		btnCash50.setNotify(new CtrlNotify(this, 10 + idx));
		this.addChild(btnCash50);
		idx++;
		CtrlButton btnCash100 = new CtrlButton(GameManager.cx - nXOffset + idx * nXGap, GameManager.cy - 90, new Image2D(4, "cash_100", true));
		btnCash100.setNotify(new CtrlNotify(this, 10 + idx));
		this.addChild(btnCash100);
		idx++;
		CtrlButton btnCash500 = new CtrlButton(GameManager.cx - nXOffset + idx * nXGap, GameManager.cy - 90, new Image2D(4, "cash_500", true));
		btnCash500.setNotify(new CtrlNotify(this, 10 + idx));
		this.addChild(btnCash500);
		CtrlButton btnClose = new CtrlButton(GameManager.cx + 230, GameManager.cy - 164, new Image2D(4, "x", true));
		btnClose.setNotify(new CtrlNotify(this, 999));
		this.addChild(btnClose);
		Ctrl.theSoundMgr.playFX(SoundManager.SND_POPUP);
	}
	public override void release()
	{
		this.removeAllChild();
		this.ci.release();
		this.ci = null;
	}
	public override void onPaint()
	{
		Graphics2D.setColor(0x80000000);
		Graphics2D.fillRect(0f, 0f, GameManager.ASW, GameManager.ASH);
		this.ci.draw(4, "back", GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, true);
		this.ci.draw(4, "spade-shop", GameManager.cx, GameManager.cy - 144, exPlane.Anchor.MidCenter, true);
		base.onPaint();
		this.procBtnNotification();
	}
	private void procBtnNotification()
	{
		// A negative ID means no button has reported since the last handled notification.
		if (this.nNotificationID < 0)
		{
			return;
		}
		if (this.nNotificationID == 999)
		{
			Debug.Log("999 EXIT");
			Graphics2D.setZ(Image2D.depth);
			Graphics2D.setColor(0);
			Graphics2D.fillRect(0f, 0f, GameManager.ASW, GameManager.ASH);
		}
		// The button ID itself becomes the next scene number. Resetting the ID to -1 afterwards
		// handles each press only once.
		MainApp.getInstance.nScene = this.nNotificationID;
		this.nNotificationID = -1;
	}
}
