using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dialog box of the question window, built from a scene of the dialog file: its first
/// argument is the number of buttons, its last lines are their labels and the lines before them
/// are the message, where %0 stands for the caller's text. A button sets nSelected to its place and
/// moves MainApp to step 2; a box without buttons closes on a tap.
/// </summary>
public class CtrlTextBox : CtrlScene {
	private string strText = string.Empty;
	private string[] strLabel = new string[0];
	private Image2D imgBack;
	private MSFont fontText;
	private MSFont[] fontLabel;

	public CtrlTextBox() {
	}

	public void setNewText(TextFile text, int nScene, string[] data) {
		List<string> body = new List<string>();
		int nButtons = 1;
		if (text.readScene(nScene)) {
			nButtons = text.getIntArg(0);
			body.AddRange(text.readWholeSceneText().Split('\n'));
		} else {
			body.Add("%0");
			body.Add("OK");
		}
		strLabel = body.GetRange(body.Count - nButtons, nButtons).ToArray();
		body.RemoveRange(body.Count - nButtons, nButtons);
		strText = string.Join("\n", body.ToArray()).Replace("%0", data[0] ?? string.Empty);
	}

	public void setText(string s) {
		strText = s;
	}

	public override void prepare() {
		imgBack = new Image2D(4, "back", true);
		imgBack.setZ(1);
		fontText = new MSFont(strText);
		fontText.setScale(new Vector2(1.5f, 1.5f));
		fontLabel = new MSFont[strLabel.Length];
		for (int i = 0; i < strLabel.Length; i++) {
			Image2D img = new Image2D(4, "dialog_button", true);
			img.setZ(0.5f);
			CtrlButton btn = new CtrlButton(GameManager.cx - (int)(img.getWidth() + 20) * strLabel.Length / 2 + i * (int)(img.getWidth() + 20) + 10, GameManager.cy + 90, img);
			btn.setNotify(new CtrlNotify(this, i));
			addChild(btn);
			fontLabel[i] = new MSFont(strLabel[i]);
			fontLabel[i].setScale(new Vector2(1.5f, 1.5f));
		}
	}

	public override void release() {
		imgBack.destroy();
		fontText.destroy();
		foreach (MSFont f in fontLabel) f.destroy();
		base.release();
	}

	public override void onPaint() {
		imgBack.draw(GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter);
		fontText.drawString(strText, GameManager.cx, GameManager.cy - 150, exPlane.Anchor.TopCenter).setZ(0);
		base.onPaint();
		for (int i = 0; i < fontLabel.Length; i++) {
			CtrlButton btn = (CtrlButton)child[i];
			fontLabel[i].drawString(btn.getAddXpos() + (int)btn.imgBtn.getWidth() / 2, btn.getAddYpos() + (int)btn.imgBtn.getHeight() / 2, exPlane.Anchor.MidCenter).setZ(0);
		}
		procBtnNotification();
	}

	private void procBtnNotification() {
		if (nNotificationID < 0) return;
		nSelected = nNotificationID;
		Ctrl.theMainApp.nScene = 2;
		nNotificationID = -1;
	}
}
