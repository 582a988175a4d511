/*
 * Shows a sliding options popup whose buttons toggle sound, open the tutorial, reset, ID change
 * and credit screens, and log in to or out of Facebook. prepare builds the buttons and starts a
 * slide-in. Each onPaint advances any slide, draws the popup and the player's number, then handles
 * the pending notification ID. Most IDs are copied into MainApp's nScene, but a Facebook login
 * switches into a waiting mode (nFB == 1) that polls the login state each frame until it reads
 * 100. A tap right of x = 300 slides the popup out, and once it is fully out nScene becomes 999.
 */
using UnityEngine;

public class CtrlOption : CtrlScene {
	/// <summary>
	/// Static flag raised when a pending Facebook login reports completion; nothing in this class
	/// clears it.
	/// </summary>
	public static bool rebuild = false;
	
	public Image2D option_popup;
	private int nPopupXpos;
	private int nAddXpos;
	private int nPopupYpos = 42;
	
	private float SlideTime;
	private bool bSlideIn, bSlideOut;
	
	/// <summary>
	/// Entry 0 positions the popup image; entries 1 to 6 are button slots: slot 1 holds the sound
	/// toggle, slot 2 the Facebook button, and slots 3 to 6 tutorial, reset, ID change and credit.
	/// </summary>
	private int[] nOptionXpos = {
		0, 
		20, 20, 20, 20, 20, 20
	};
	
	/// <summary>
	/// Y values paired with nOptionXpos; the slots sit 70 px apart, and slot 6 also anchors the
	/// player number 70 px below it.
	/// </summary>
	private int[] nOptionYpos = {
		32, 
		92, 162, 232, 302, 372, 442
	};
	
	/// <summary>
	/// Horizontal offset of the popup when fully hidden; both slides move between this value and 0.
	/// </summary>
	private int nSlideXpos = -300;
	private bool bFirstCheck;

	private MSFont pMyPID;
	private MSFont  s;
	/// <summary>
	/// Set to 1 while a Facebook login started from this screen is awaited; onPaint then draws only
	/// the waiting message.
	/// </summary>
	public int nFB = 0;
	public int[] nResetPopUpTextXpos = { 348,554};
	public int[] nResetPopUpTextYpos = {268,268};

	/// <summary>
	/// Seven slots, but slot 2 is never assigned here; the Facebook button is a separate child that
	/// is replaced by addFacebookBtn.
	/// </summary>
	public CtrlButton[] button = new CtrlButton[7];
	
	public CtrlOption() {
	}
	
	/// <summary>
	/// Resets the timer so that the next paint starts SlideOut from offset 0 toward nSlideXpos.
	/// </summary>
	public void setSlideOut() {
		this.SlideTime	  = 0.0f;
		bSlideOut         = true;
	}
	
	/// <summary>
	/// Keeps exactly one of the two sound buttons in slot 1 and parks the other at (-1000, -1000),
	/// off screen, repeating the choice prepare makes.
	/// </summary>
	public void settingSound() {
		int i = 0;
		if (OptionInfo.getInstance.IsSoundOn()) {
			button[i+1].setPos(-1000, -1000);
			button[i].setPos(this.nOptionXpos[i+1], this.nOptionYpos[i+1]);
		} else {
			button[i].setPos(-1000, -1000);
			button[i+1].setPos(this.nOptionXpos[i+1], this.nOptionYpos[i+1]);
		}
	}
	
	public override void prepare() {
		setBounds(0, 0, GameManager.ASW, GameManager.ASH);
		
		option_popup = new Image2D(2, "option_back", true);
		
		// Sound Toggle
		int idx = 0;
		// Both sound buttons share slot 1 and only one stays on screen below; ID 1001 belongs to
		// sound_on and 1002 to sound_off.
		button[idx] = new CtrlButton(this.nOptionXpos[idx + 1], this.nOptionYpos[idx + 1], new Image2D(2, "sound_on", true));
		button[idx].setNotify(new CtrlNotify(this, 1001));
		this.addChild(button[idx]);
		
		button[idx+1] = new CtrlButton(this.nOptionXpos[idx + 1], this.nOptionYpos[idx + 1], new Image2D(2, "sound_off", true));
		button[idx+1].setNotify(new CtrlNotify(this, 1002));
		this.addChild(button[idx+1]);
		
		if (OptionInfo.getInstance.IsSoundOn()) {
			button[idx+1].setPos(-1000, -1000);
			button[idx].setPos(this.nOptionXpos[idx + 1], this.nOptionYpos[idx + 1]);
		} else {
			button[idx].setPos(-1000, -1000);
			button[idx+1].setPos(this.nOptionXpos[idx + 1], this.nOptionYpos[idx + 1]);
		}
		// idx reaches 2 here and 3 after the next increment, so the tutorial takes slot 3 with ID
		// 1004, then reset, ID change and credit follow with 1005, 1006 and 1007, leaving slot 2
		// for the Facebook button.
		idx += 2;
		
		// Tutorial Button
		idx++;
		button[idx] = new CtrlButton(this.nOptionXpos[idx], this.nOptionYpos[idx], new Image2D(2, "tutorial", true));
		button[idx].setNotify(new CtrlNotify(this, 1001 + idx));
		this.addChild(button[idx]);
		
		// Reset
		idx++;
		button[idx] = new CtrlButton(this.nOptionXpos[idx], this.nOptionYpos[idx], new Image2D(2, "reset", true));
		button[idx].setNotify(new CtrlNotify(this, 1001 + idx));
		this.addChild(button[idx]);

		// Change ID
		idx++;
		button[idx] = new CtrlButton(this.nOptionXpos[idx], this.nOptionYpos[idx], new Image2D(2, "id_change", true));
		button[idx].setNotify(new CtrlNotify(this, 1001 + idx));
		this.addChild(button[idx]);

		// Credit
		idx++;
		button[idx] = new CtrlButton(this.nOptionXpos[idx], this.nOptionYpos[idx], new Image2D(2, "credit", true));
		button[idx].setNotify(new CtrlNotify(this, 1001 + idx));
		this.addChild(button[idx]);

		// Added after the fixed buttons; its image is chosen from the current login state.
		addFacebookBtn();

		Graphics2D.clear();
		
		// Slide state is reset on each prepare, so the popup enters from offset -300 with bSlideIn
		// set for the first paint.
		nSlideXpos	= -300;
		nAddXpos	= 0;
		bSlideOut	= false;
		bSlideIn	= true;
		bFirstCheck = false;
		// The player's number text, drawn below the last button slot in onPaint.
		pMyPID		= new MSFont("NO." + StageInfo.getInstance.getMyPID());
		pMyPID.setScale(new Vector2(1.3f, 1.3f));
		pMyPID.setColor(0xFF90CCCC);
		
	}

	/// <summary>
	/// Replaces the Facebook button: any child found under ID 10 (logout) or 20 (login) is removed,
	/// then one button matching FB_IsLogin is added in slot 2, with that same 10 or 20 passed to
	/// setNotify as both arguments. onPaint calls this again when the login state reaches 100.
	/// </summary>
	void addFacebookBtn ()
	{
		if (getChildByID(10) != null) {
			this.removeChild (getChildByID (10));
		}
		if (getChildByID(20) != null) {
			this.removeChild (getChildByID (20));
		}

		if (TStoreInAppManager.Instance.FB_IsLogin ()) {
			CtrlButton btn = new CtrlButton (this.nOptionXpos [2], this.nOptionYpos [2], new Image2D (2, "facebook_logout", true));
			btn.setNotify (new CtrlNotify (this, 10), 10);
			this.addChild (btn);

		} else {
			CtrlButton btn = new CtrlButton (this.nOptionXpos [2], this.nOptionYpos [2], new Image2D (2, "facebook", true));
			btn.setNotify (new CtrlNotify (this, 20), 20);
			this.addChild (btn);
		}
	}
	
	/// <summary>
	/// Frees the login-message font, the children, the inherited cache image, the popup image and
	/// the player-number font; ci is left null, so onPaint must not run after this.
	/// </summary>
	public override void release () {
		if(s != null)
		{
			s.destroy();
		}
		s = null;
		this.removeAllChild();
		ci.release();
		ci = null;
		
		Debug.Log("Option in release()");
		if (option_popup != null) {
			option_popup.destroy();
			option_popup = null;
		}
		
		if (pMyPID != null) {
			pMyPID.destroy();
			pMyPID = null;
		}
		
	}
	/// <summary>
	/// Runs on each paint while bSlideIn is set; the offset is applied to every child through
	/// addXposAllChild, and onPaint adds it to the popup and text positions.
	/// </summary>
	public void SlideIn() {
		int xTarget				= 0;
		this.SlideTime			+= Time.deltaTime;
		
		// The offset runs from -300 toward 0 over 0.2 seconds; once it reaches 0 the slide stops.
		nAddXpos = BKUtility.getInstance.GetMoveXpos(this.nSlideXpos, xTarget, this.SlideTime, 0.2f);
		// If GetMoveXpos returns a value past 0, clamping keeps the children at their slot
		// positions and ends the slide.
		if(nAddXpos >= xTarget) {
			nAddXpos	= xTarget;
			bSlideIn	= false;
			this.SlideTime = 0.0f;
		}
		
		this.addXposAllChild(nAddXpos);
	}
	
	/// <summary>
	/// Mirror of SlideIn that moves the offset from 0 to nSlideXpos (-300) over 0.5 seconds;
	/// setSlideOut clears the timer before it starts.
	/// </summary>
	public void SlideOut() {
		int xTarget				= 0;
		this.SlideTime			+= Time.deltaTime;
		nAddXpos = BKUtility.getInstance.GetMoveXpos(xTarget, this.nSlideXpos ,this.SlideTime, 0.5f);
		// Only a value below -300 is clamped and ends the slide; a value of exactly -300 still
		// triggers the scene switch below.
		if(nAddXpos < this.nSlideXpos) {
			nAddXpos	= this.nSlideXpos;
			bSlideOut	= false;
			this.SlideTime = 0.0f;
		}
		
		this.addXposAllChild(nAddXpos);

		// Once fully hidden, the screen is filled with colour 0 and MainApp is told to switch to
		// scene 999.
		if(nAddXpos == this.nSlideXpos) {
			Graphics2D.setZ(Image2D.depth);
			Graphics2D.setColor(0);
			Graphics2D.fillRect(0, 0, GameManager.ASW, GameManager.ASH );
			MainApp.getInstance.nScene = 999;
		}
		
	}
	
	public override void onPaint () {
		
		// bFirstCheck is false from prepare onward, so this backdrop fill runs on each frame
		// before the slides.
		if (bFirstCheck == false) {
			Graphics2D.setColor(0x80000000);
			Graphics2D.fillRect(0, 0, GameManager.ASW, GameManager.ASH);
		}
		
		if(bSlideIn) 
			this.SlideIn();
		
		if(bSlideOut) 
			this.SlideOut();
		
		// The popup and player number follow the slide through nAddXpos; the number sits at x = 0
		// + 110 - 52 = 58 plus the offset, and y = 442 + 70 = 512.
		this.option_popup.draw(this.nOptionXpos[0] + nAddXpos, this.nOptionYpos[0]);
		
		if(pMyPID != null) {
			pMyPID.drawString(this.nOptionXpos[0] + 110 - 52 + nAddXpos, this.nOptionYpos[6] + 70, exPlane.Anchor.MidCenter);
		}

		// FB_GetState is polled on each frame; this screen treats 100 as a completed login change.
		int n = TStoreInAppManager.Instance.FB_GetState();
		// Waiting mode draws the "back" image and the login text instead of the normal popup, and
		// returns before the children paint or other notifications are handled.
		if (nFB == 1) {
			ci.draw(4, "back", GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, true);
			if (s == null) {
				s = new MSFont(string.Empty);
			}
			// On 100 the state is cleared first so later frames do not see it again, then ID 30
			// goes through procBtnNotification, which flags the Facebook change and sets nScene to
			// 30.
			if (n == 100) {
				Debug.Log("n is 100");
				TStoreInAppManager.Instance.FB_SetState(0);
				CtrlOption.rebuild = true;
				nNotificationID = 30;
				nFB = 0;
				procBtnNotification();
			} else {
				// The text bobs: when getSystemTime() % 500 is below 250 it is drawn 10 px lower,
				// so a time of 1240 gives 240 and +10, while 1260 gives 260 and 0.
				s.drawString(def.getString(defText.Type.FB_LOGIN), GameManager.cx, GameManager.cy + (def.getSystemTime() % 500 < 250 ? 10 : 0), exPlane.Anchor.MidCenter);
			}
			return;
		} else {
			// Outside waiting mode, a state of 100 only rebuilds the Facebook button to match the
			// new login state.
			if (n == 100) {
				TStoreInAppManager.Instance.FB_SetState(0);
				this.addFacebookBtn ();
			}
		}
		
		base.onPaint();
		procBtnNotification();
	}

	private void procBtnNotification() {
		// -1 means nothing is pending; each path that acts resets the ID to -1.
		if (nNotificationID < 0)
			return;
		
		if (nNotificationID == 100 || nNotificationID == 200) {
			Debug.Log("CtrlReset nNotificationID = " + nNotificationID);
		}
		
		// Logout happens at once, then execution falls through, so nScene becomes 10.
		if (nNotificationID == 10) {
			TStoreInAppManager.Instance.FB_Logout ();
			PacketSyncInfo.getInstance.setChnageFB (true);
		} else if (nNotificationID == 20) {
			nNotificationID = -1;
			nFB = 1;
			TStoreInAppManager.Instance.FB_Login();
			PacketSyncInfo.getInstance.setChnageFB (true);
			return;
		} else if (nNotificationID == 30) {
			Debug.Log ("nNotification 30!!");
			PacketSyncInfo.getInstance.setChnageFB (true);
		}
		

		// Any other ID, including the button IDs 1001 to 1007, is handed to MainApp as the next
		// scene number.
		MainApp.getInstance.nScene = nNotificationID;
		nNotificationID = -1;
	}
	
	/// <summary>
	/// Any press right of x = 300, whatever it lands on, starts the slide-out instead of reaching
	/// the buttons.
	/// </summary>
	public override bool onPressed(int px, int py) {
		if(px > 300) {
			this.setSlideOut();
			return true;
		}
		
		return base.onPressed(px, py);
	}
	
	public override bool onDragged(int px, int py) {
		return base.onDragged(px, py);
	}
	
	public override bool onReleased(int px, int py) {
		return base.onReleased(px, py);
	}
};
