/*
 * Runs the ID-entry popup. prepare builds four buttons and the fonts and clears any earlier
 * profile photo. onPaint draws the panel each frame, then either the photo or an animated loading
 * label, then the ID and hint texts, and last handles any pending button id. procBtnNotification
 * checks for an empty ID before passing the id to MainApp.nScene. release destroys the fonts and
 * sets the image cache to null, so it must be the last call on an instance.
 */
using UnityEngine;

public class CtrlIDInput : CtrlScene
{
	MSFont LevelFont=null;
	MSFont IDFont=null;
	public MSFont EditFont = null;
	MSFont IdRelationFont=null;
	MSFont ImageLoadingFont = null;
	
	CacheImage ci = new CacheImage();
	
	/// <summary>
	/// NowTime sums frame times; each time it passes 0.2 seconds it resets and nLodingToggle steps
	/// through 0 to 3, which picks how many dots the loading label shows.
	/// </summary>
	float NowTime=0.0f;
	float nT = 0.0f;
	int nLodingToggle = 0;
	
	public CtrlIDInput()
	{
		LevelFont = null;
		IDFont = null;
		EditFont = null;
		ImageLoadingFont = null;
		IdRelationFont = null;
	}
	
	public string[] strShopBtn = new string[]{"1000","2000","5000","10000","30000" };

	public override void prepare()
	{
		setBounds(0,0,GameManager.ASW,GameManager.ASH);
		
		nLodingToggle = 0;
		
		int nCnt = 0;

		CtrlButton btn_facebook = new CtrlButton(GameManager.cx-20, 	GameManager.cy-70, new Image2D(4, "button", true) );
		btn_facebook.setNotify( new CtrlNotify(this, 20) );
		addChild(btn_facebook);
		nCnt++;		
		CtrlButton btn_picSelect = new CtrlButton(GameManager.cx-20, 	GameManager.cy+20, new Image2D(4, "picture_select", true) );
		// nCnt is 1 at this point, so the picture button reports id 11, while the first button
		// reports 20.
		btn_picSelect.setNotify( new CtrlNotify(this, 10+nCnt) );
		addChild(btn_picSelect);
		nCnt++;

		CtrlButton btnOK = new CtrlButton(GameManager.cx+20, 	GameManager.cy+84, new Image2D(4, "ok", true) );
		// 999 (OK) is the id that triggers the empty-ID check in procBtnNotification; 888 (close)
		// goes straight to MainApp.nScene.
		btnOK.setNotify( new CtrlNotify(this, 999) );
		addChild(btnOK);

		CtrlButton btnExtClse = new CtrlButton(GameManager.cx+230, 	GameManager.cy-164, new Image2D(4, "x", true) );
		btnExtClse.setNotify( new CtrlNotify(this, 888) );
		addChild(btnExtClse);		
		
		// Fonts are created only while null, so a prepare after release rebuilds them. LevelFont
		// is drawn once here with the player's level, while the other fonts are drawn from
		// onPaint.
		if (LevelFont == null)
		{
			LevelFont = new MSFont("Level "+MainApp.getInstance.getMyLevel()); 
			LevelFont.setScale(new Vector2(1.3f,1.3f));
			LevelFont.setColor(0xFFFFFF00);			
			LevelFont.drawString(	GameManager.cx-144,
									GameManager.cy+54,
									exPlane.Anchor.MidCenter
								);
		}
		
		if (IDFont == null)
		{
			IDFont = new MSFont(System.String.Empty);
			IDFont.setScale(new Vector2(1.5f,1.5f));
			IDFont.setColor(0xFFFFFFFF);		
		}
		
		if (IdRelationFont == null)
		{
			IdRelationFont = new MSFont(System.String.Empty);
			IdRelationFont.setScale(new Vector2(1.2f,1.2f));
			IdRelationFont.setColor(0xFFFFFFFF);		
		}
		
		if (ImageLoadingFont == null)
		{
			ImageLoadingFont = new MSFont(System.String.Empty);
			ImageLoadingFont.setScale(new Vector2(1.4f,1.4f));
			ImageLoadingFont.setColor(0xFFFFFFFF);				
		}

		// Dropping the old texture and popup photo keeps the previous picture off screen; onPaint
		// draws the loading label while m_bMyImageDownLoading is true and the photo once
		// imgPopupMyPhoto is set again.
		MainApp.getInstance.imgMyPhotoTexture2D = null; 

		if (MainApp.getInstance.imgPopupMyPhoto != null)
		{
			MainApp.getInstance.imgPopupMyPhoto.destroy();	
			MainApp.getInstance.imgPopupMyPhoto = null;
		}

    Ctrl.theSoundMgr.playFX( SoundManager.SND_POPUP );
    
	}

	public override void release() 
	{ 
    removeAllChild();
		ci.release();
		ci = null;
		
		if (LevelFont != null)	{	LevelFont.destroy();			}		
		LevelFont = null;
		
		if (IDFont != null)	{	IDFont.destroy();	}		
		IDFont = null;

		if (ImageLoadingFont != null)	{	ImageLoadingFont.destroy();	}		
		ImageLoadingFont = null;
		
		if (EditFont != null)	{	EditFont.destroy();			}		
		EditFont = null;
		
		if (IdRelationFont != null)			{	IdRelationFont.destroy();	}		
		IdRelationFont = null;
	}

	public override void onPaint()
	{		
		Graphics2D.setColor( 0x80000000 );
		Graphics2D.fillRect( 0, 0, GameManager.ASW,GameManager.ASH );
		
		ci.draw(4, "back", 							GameManager.cx, 				GameManager.cy, 	exPlane.Anchor.MidCenter, true );		
		ci.draw(4, "id_informaion", 				GameManager.cx, 				GameManager.cy-144, exPlane.Anchor.MidCenter, true );
		ci.draw(4, "id_registration", 				GameManager.cx+90, 				GameManager.cy-90, 	exPlane.Anchor.MidCenter, true );
		ci.draw(4, "id_info_back", 					GameManager.cx-140, 			GameManager.cy+20, 	exPlane.Anchor.MidCenter, true );
		
		// Once the photo exists the loading font is destroyed and left null, so the loading label
		// cannot come back until prepare runs again.
		if (MainApp.getInstance.imgPopupMyPhoto != null) 
		{ 
			if (ImageLoadingFont != null)	{	ImageLoadingFont.destroy();	}	
			ImageLoadingFont = null;
			MainApp.getInstance.imgPopupMyPhoto.draw(310,220); 
		}
		// 사진을 기다려 본다 
		else if (MainApp.getInstance.m_bMyImageDownLoading)
		{ 	
			if (ImageLoadingFont != null)
			{
				// Example: with 0.15-second frames NowTime reaches 0.3 on the second frame, resets
				// to 0 and the toggle goes from 0 to 1, so "Loading.." is drawn; the step after 3
				// wraps back to 0.
				nT = Time.deltaTime;
				NowTime +=nT;
				if (NowTime>0.2f)
				{
					NowTime = 0.0f;
					nLodingToggle++;
				}
					
				if (nLodingToggle>=4)
					nLodingToggle =0;
				
				switch(nLodingToggle)
				{
				case 0:ImageLoadingFont.drawString("Loading.", 		GameManager.cx-144-50, 	GameManager.cy-16, exPlane.Anchor.MidLeft).setZ(Image2D.depth);				break;
				case 1:ImageLoadingFont.drawString("Loading..", 		GameManager.cx-144-50, 	GameManager.cy-16, exPlane.Anchor.MidLeft).setZ(Image2D.depth);				break;
				case 2:ImageLoadingFont.drawString("Loading...", 		GameManager.cx-144-50, 	GameManager.cy-16, exPlane.Anchor.MidLeft).setZ(Image2D.depth);				break;
				case 3:ImageLoadingFont.drawString("Loading....", 		GameManager.cx-144-50, 	GameManager.cy-16, exPlane.Anchor.MidLeft).setZ(Image2D.depth);				break;
				}
			}
		}
		
		base.onPaint();

		// A non-empty MainApp.strIDText takes precedence over StageInfo's ID; when both are empty
		// this pair draws nothing.
		if (MainApp.getInstance.strIDText != System.String.Empty && IDFont != null)
		{
			IDFont.drawString(	MainApp.getInstance.strIDText,	
								GameManager.cx-144,
								GameManager.cy+104,
								exPlane.Anchor.MidCenter
							).setZ(Image2D.depth);
		}
		// 신규 유저 아드을 얻어와서 그리기 
		else if (StageInfo.getInstance.getMyID() != System.String.Empty && IDFont != null)
		{
			IDFont.drawString(StageInfo.getInstance.getMyID(),	
								GameManager.cx-144,
								GameManager.cy+104,
								exPlane.Anchor.MidCenter
							).setZ(Image2D.depth);
		}
		
		// When StageInfo has no ID, strIDText is drawn once more; both branches create EditFont on
		// first use and draw the same ID_INPUT prompt.
		if (StageInfo.getInstance.getMyID() == System.String.Empty)
		{
			IDFont.drawString(	MainApp.getInstance.strIDText,	
								GameManager.cx-144,
								GameManager.cy+104,
								exPlane.Anchor.MidCenter
							).setZ(Image2D.depth);
			
			if (EditFont == null) 
			{ 
				EditFont = new MSFont(System.String.Empty); 
				EditFont.setScale(new Vector2(1.5f,1.5f)); 
				EditFont.setColor(0xFFFFFFFF); 
			}
			
			EditFont.drawString(def.getString(defText.Type.ID_INPUT), 
								GameManager.cx+90, 	
								GameManager.cy-46, 
								exPlane.Anchor.MidCenter
								).setZ(Image2D.depth); 
		}
		else 
		{
			if (EditFont == null) 
			{ 
				EditFont = new MSFont(System.String.Empty); 
				EditFont.setScale(new Vector2(1.5f,1.5f)); 
				EditFont.setColor(0xFFFFFFFF); 
			}
			
			EditFont.drawString(def.getString(defText.Type.ID_INPUT), 
								GameManager.cx+90, 	
								GameManager.cy-46, 
								exPlane.Anchor.MidCenter
								).setZ(Image2D.depth); 
		}
		
		if (IdRelationFont != null)
		{
			IdRelationFont.drawString(	def.getString(defText.Type.ID_CAN_INPUT),	
										GameManager.cx+100,
										GameManager.cy-6,
										exPlane.Anchor.MidCenter
									).setZ(Image2D.depth);
		}
		
		procBtnNotification();
	}

	/// <summary>
	/// Handles at most one button id per paint. OK (999) and id 12 first check that
	/// MainApp.strIDText is not empty, putting the error text in strRData[0] and opening
	/// LoadQuestion(300, 1) when it is. Every non-negative id, including one that failed this
	/// check, is then written to MainApp.nScene, and the id goes back to -1 so a press is handled
	/// once.
	/// </summary>
	void procBtnNotification()
	{
		if ( nNotificationID < 0 )	return;

		if ( nNotificationID == 999						||
			 nNotificationID == 12 )
		{
			if (MainApp.getInstance.strIDText == System.String.Empty)
			{
				if (Locale.isKorea() == true)
				{
					MainApp.getInstance.strRData[0] = def.getString(defText.Type.ID_NOT_INPUT_ERROR);	//	아이디	
				}
				else
				{
					MainApp.getInstance.strRData[0] = def.getString(defText.Type.ID_NOT_INPUT_ERROR);	//	아이디	
				}
				
				MainApp.getInstance.LoadQuestion(300,1);
			}
			else
			{
				Graphics2D.setZ(Image2D.depth);
				Graphics2D.setColor( 0x00000000 );
				Graphics2D.fillRect( 0, 0, GameManager.ASW,GameManager.ASH );
			}
		}

		MainApp.getInstance.nScene = nNotificationID;

		nNotificationID=-1;
	}
};
