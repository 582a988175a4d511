/*
 * Shows two text boxes with checkboxes and a confirm button. The button's id arrives through
 * nNotificationID and is checked on each paint.
 */
using UnityEngine;

public class CtrlAgree : CtrlScene
{
	public CtrlAgree()
	{}
	
	public override void prepare()
	{
		Ctrl.theText.open("1");
		
		// Each pass reads scene i before taking its text; for i = 1 the checkbox sits at x 531 and
		// the text box at x 546.
		for (int i = 0; i < 2; i++)
		{
			Ctrl.theText.readScene(i);
			CtrlCheckBox 		ctrlCheckBox;
			ctrlCheckBox = new CtrlCheckBox(38 + i * 493, 430, new Image2D(22, "sign_box"), new Image2D(22, "sign"));
			ctrlCheckBox.CTRL_ID = 10 + i;
			addChild(ctrlCheckBox);
			addChild(new CtrlGUITextBox(Ctrl.theText.readWholeSceneText(), 50 + i * 496, 110, 430, 295));
		}
		
		CtrlButton			ctrlBtn;
		ctrlBtn = new CtrlButton(780, GameManager.ASH - 90, new Image2D(22, "check_ko"));
		ctrlBtn.setNotify(new CtrlNotify(this, 100));
		addChild(ctrlBtn);
	}
	
	public override void onPaint()
	{
		base.onPaint();
		procBtnNotification();
		
	}
	
	private void procBtnNotification()
	{
		if (nNotificationID < 0)
			return;
		
		if (nNotificationID == 100)
		{
			// Both checkboxes, ids 10 and 11, must be ticked; otherwise the scene is set to the
			// warning number.
			if (((CtrlCheckBox)getChildByID(10)).bChecked && ((CtrlCheckBox)getChildByID(11)).bChecked)
				Ctrl.theMainApp.nScene = nNotificationID;
			else
			{
				Ctrl.theMainApp.nScene = 73562; //게임경고창
			}
		}
		
		
		// Cleared so that one press is handled once.
		nNotificationID = -1;
	}
}
