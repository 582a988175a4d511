/*
 * Shows a yes/no confirmation with a highlight image for each choice, and sends the chosen
 * button's ID (100 for yes, 110 for no) to MainApp as the next scene. The two popup images it
 * loads in prepare are destroyed in release.
 */
using UnityEngine;

public class CtrlReset : CtrlScene {
	
	public Image2D reset_popup, popup_text;
	/// <summary>
	/// Yes and no sit on one row at y 268, with their x positions 206 px apart.
	/// </summary>
	public int[] nResetPopUpTextXpos = { 348,554};
	public int[] nResetPopUpTextYpos = {268,268};

	public CtrlReset() {
		
	}
	
	public override void prepare () {
		setBounds(0, 0, GameManager.ASW, GameManager.ASH);
		
		reset_popup = new Image2D(5, "OC_backpanal_2", true);
		popup_text	= new Image2D(5, "OC_go_restart", true);
		
		// Yes
		CtrlButton btnMainMenu = new CtrlButton(nResetPopUpTextXpos[0], nResetPopUpTextYpos[0], new Image2D(5, "OC_yes_0", true));
		btnMainMenu.setNotify(new CtrlNotify(this, 100));
		btnMainMenu.setHighlightImage(new Image2D(5, "OC_yes_1", true));
		this.addChild(btnMainMenu);
		
		// No
		CtrlButton btnRestart = new CtrlButton(nResetPopUpTextXpos[1], nResetPopUpTextYpos[1], new Image2D(5, "OC_no_0", true));
		btnRestart.setNotify(new CtrlNotify(this, 110));
		btnRestart.setHighlightImage(new Image2D(5, "OC_no_1", true));
		this.addChild(btnRestart);
	}
	
	public override void release() {
		this.removeAllChild();
		
		if (reset_popup != null) {
			reset_popup.destroy();
			reset_popup = null;
		}
		
		if (popup_text != null) {
			popup_text.destroy();
			popup_text = null;
		}
	}
	
	public override void onPaint () {
		base.onPaint();
		
		procBtnNotification();
	}
	
	private void procBtnNotification() {
		if (nNotificationID < 0)
			return;
		
		// Both answers are logged; the ID is passed on whatever its value.
		if (nNotificationID == 100 || nNotificationID == 200) {
			Debug.Log("CtrlReset nNotificationID = " + nNotificationID);
		}
		
		// The pending ID is forwarded and then cleared so that it is handled once.
		MainApp.getInstance.nScene = nNotificationID;
		nNotificationID = -1;
	}
}
