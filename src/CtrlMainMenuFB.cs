/*
 * Shows the main menu's ranking window from Facebook score data. prepare caches the player's
 * Facebook id and name, requests the score list and submits a score. Each frame, rankWnd runs a
 * small state machine on nFBStep. Step 0 polls the score-list state; when JSON arrives it stores
 * it in PacketSyncInfo, calls FB_Login and moves to step 1. Step 1 builds a scrolling panel of
 * rank rows for the current page and draws the player's own bar, while -1 and -2 show fallback
 * messages; startNet restarts polling and release destroys the player's picture images.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

public class CtrlMainMenuFB : CtrlMainMenu
{
	/// <summary>
	/// Loads the player's own Facebook picture. MyfbShowImg is created only after this image
	/// reports ready, and both are destroyed in release.
	/// </summary>
	FacebookImage MyfbImg;
	Image2D       MyfbShowImg;
	/// <summary>
	/// State for rankWnd: 0 waits for the score list, 1 shows the ranking, -1 means no Facebook
	/// data and -2 means an empty score list.
	/// </summary>
	int           nFBStep;
	string        fb_id = string.Empty;
	string        fb_name = string.Empty;
	string 		  fb_jsonData = string.Empty;


	/// <summary>
	/// The id and name are cached here so step 0 can pass them to PacketSyncInfo once the JSON
	/// arrives.
	/// </summary>
	public override void prepare()
	{
		base.prepare();
		
		nFBStep = 0;
		fb_id = TStoreInAppManager.Instance.FB_GetFacebookMyID();
		fb_name = TStoreInAppManager.Instance.FB_GetFacebookMyName();
		TStoreInAppManager.Instance.FB_ReqScoreList();
		// Submits the fixed value 100 as the high score.
		TStoreInAppManager.Instance.FB_SendHighScore(100);

	}
	
	/// <summary>
	/// Fields are set to null after destroy, so rankWnd recreates the images on a later frame
	/// instead of reusing destroyed objects.
	/// </summary>
	public override void release()
	{
		base.release();

		if (MyfbImg != null)
		{
			MyfbImg.destroy();
			MyfbImg = null;
		}
		if (MyfbShowImg != null)
		{
			MyfbShowImg.destroy();
			MyfbShowImg = null;
		}
	}

	/// <summary>
	/// Only the step is reset; fb_id and fb_name keep the values read in prepare.
	/// </summary>
	public void startNet()
	{
		Debug.Log (">>>> startNet()");
		nFBStep = 0;
	}

	public override void rankWnd()
	{
		int i,j,ny;

		int				x;

		int				margin		= 51;
		int				mymargin	= 100;
		switch (nFBStep)
		{
			case 0:	//스코어 리스트 얻어옴
					// The label blinks: it moves 10 px down while the system time modulo 500 is
					// below 250, and back otherwise.
					fontReceiving.drawString(GameManager.cx-180,GameManager.cy-30+((def.getSystemTime()%500)<250 ? 10:0), exPlane.Anchor.MidCenter);
					
					
					// Only 1 and -1 are handled. Any other state leaves nFBStep at 0, so polling
					// repeats on the next frame.
					int		state = TStoreInAppManager.Instance.FB_GetScoreListState();
					
					switch( state )
					{
						case  1:	//IDLE
									fb_jsonData = TStoreInAppManager.Instance.FB_GetJsonData();
									// An empty JSON string goes to step -2. Otherwise the id,
									// name, JSON and flag are all set on PacketSyncInfo before
									// FB_Login is called.
									if(fb_jsonData.Length > 0)
									{
										Debug.Log(">>>> bRefreshRank:" + bRefreshRank );

										PacketSyncInfo.getInstance.setfbid(fb_id);
										PacketSyncInfo.getInstance.setfbName(fb_name);
										PacketSyncInfo.getInstance.setfbjsonData(fb_jsonData);
										PacketSyncInfo.getInstance.setFbData(true);
										Debug.Log("fbid = " + PacketSyncInfo.getInstance.getfbid() + "fb_jsonData = " + PacketSyncInfo.getInstance.getfbjsonData());
										MainApp.getInstance.FB_Login();
										nFBStep = 1;
									}
									else
									{
										nFBStep = -2;
									}
									break;
						case -1:	//None
									nFBStep =-1;
									break;
					}
					break;
			case 1: 
					// Until bShowRank is true, step 1 only draws the receiving text, creating its
					// font on first use.
					if (bShowRank == false)
					{
						if (fontReceiving == null)
						{
							fontReceiving = new MSFont(def.getString(defText.Type.RECEIVE_RANK));
						}

						if (fontReceiving != null)
						{
							fontReceiving.drawString(GameManager.cx-180,GameManager.cy-30+((def.getSystemTime()%500)<250 ? 10:0), exPlane.Anchor.MidCenter);
						}
						
						return;
					}
					
					// 랭킹 리프레시
					ci.draw(2, "reset_back", GameManager.cx-74, 48, true);
					drawRankTime();
					
					if (rankPanel != null && rankPanel.isScroll() == true)
					{
						ci.draw(2, "scroll_back", (float)GameManager.cx + 95 + 1, 110, exPlane.Anchor.TopCenter, true);
						ci.draw(2, "scroll_bar", (float)GameManager.cx + 95 + 1 + 2, (float)110 + rankPanel.getActualScrl(259), exPlane.Anchor.TopCenter, true);
					}
					
					if (fontReceiving != null)
					{
						fontReceiving.hide();
					}
					
					// On a page change, the old page is hidden, children 110 and 111 are removed
					// and the panel is cleared, so the block below rebuilds rows for the new page.
					if (rankPanel == null)
					{
						rankPanel = new ClippingPanel(64, 96, GameManager.ASW - 40, 41+260+5);
					}
					else 
					{
						if (page != old_page)
						{
							_hideAll();
							
							for (i = 0 ;i < 2 ;i++)
							{
								removeChild( getChildByID( 110 + i));
							}
							
							rankPanel.clearAll();
							old_page = page;
						}
					}

					// Rows are built only while the panel is hidden, which is right after it is
					// created or cleared, not on every frame.
					if (rankPanel != null && rankPanel.isShow() == false)
					{
						
						nPageSize = 50;
						
						// Counts the valid entries and stops at the first empty ID or non-positive
						// score. For example, 73 valid entries leave i = 73, which gives 2 pages;
						// if all are valid, i ends at 100.
						for (i = 0 ;i < 100 ;i++)
						{
							if (rankList[i].strID.Length <= 0 || rankList[i].nData <= 0) 
							{
								break;
							}
						}
						
						// Rounds the page count up from i entries: with i = 50, 50/50 = 1 page;
						// with i = 51 the remainder gives 2.
						nMaxPage = i / nPageSize;
						if (i % nPageSize != 0)
						{
							nMaxPage++;
						}
						
						addExtraBtn();
						
						j    = 0;
						// Page p covers indices p*50 to p*50+49, so page 1 covers 50 to 99. This
						// loop stops at a null entry, an empty ID or a negative score, so a zero
						// score still gets a row here.
						for( i = page*nPageSize; i < page*nPageSize + nPageSize; i++ )
						{
							if (rankList[i] == null)
							{
								break;
							}
							
							if (rankList[i].strID.Length <= 0 || rankList[i].nData < 0) 
							{
								break;
							}
							
							// Index 100 (mymargin) holds the player's own entry. Its labels come
							// from MainApp and nMyRank, not from rankList.
							if (i == mymargin)
							{
								if (fontUserID[i] == null)
								{
									fontUserID[i] = new MSFont(MainApp.getInstance.strUserName.ToString(), 2.0f, false);
									fontUserID[i].setColor( ( 255u << 24 ) | ( 105u << 16 ) | ( 105u << 8 ) | ( 105u ) );
								}
								if (fontRank[i] == null)
								{
									fontRank[i] = new MSFont(nMyRank.ToString(),2.0f,false);
									fontRank[i].setColor( ( 0xffu << 24 ) | ( 128u << 16 ) | ( 0u << 8 ) | ( 0u ) );
								}
								if (fontLevel[i] == null)
								{
									fontLevel[i] = new MSFont(MainApp.getInstance.getMyLevel().ToString(),1.0f,false);
									fontLevel[i].setColor( ( 0xffu << 24 ) | ( 0u << 16 ) | ( 0u << 8 ) | ( 0u ) );
								}
								if (fontScore[i] == null)
								{
									fontScore[i] = new MSFont(MainApp.getInstance.nDiamondCount.ToString(),1.2f,false);
								}
							}
							else
							{
								// Fonts are cached per index and created only once, so rebuilding
								// a page reuses them.
								if (fontRank[i] == null)
								{
									fontRank[i] = new MSFont((i+1).ToString(), 2.6f,false);
									fontRank[i].setColor( ( 0xffu << 24 ) | ( 128u << 16 ) | ( 0u << 8 ) | ( 0u ) );
									
								}
								if (fontLevel[i] == null)
								{
									fontLevel[i] = new MSFont(rankList[i].nLv.ToString(), 1.3f,false);
									fontLevel[i].setColor( ( 0xffu << 24 ) | ( 0u << 16 ) | ( 0u << 8 ) | ( 0u ) );
								}
								if (fontScore[i] == null)
								{
									fontScore[i] = new MSFont(rankList[i].nData.ToString(), 1.4f, false);
								}
								if (fontUserID[i] == null)
								{
									fontUserID[i] = new MSFont(rankList[i].strUserName, 2.0f, false);
									fontUserID[i].setColor( ( 255u << 24 ) | ( 105u << 16 ) | ( 105u << 8 ) | ( 105u ) );
								}
							}
							
							Image2D img;
							
							
							// Each row adds a bar, a Facebook picture for strFID, a language flag
							// and four labels. j counts the rows, and each row sits j*51 px down
							// the panel.
							if (i < 100)
							{
								img = new Image2D(2, "ranking_bar_other", true);
								rankPanel.addPlane( img, 15, j*margin, exPlane.Anchor.TopLeft);
								img.show();
								
								FacebookImage fb = new FacebookImage();
								fb.prepare(rankList[i].strFID);
								rankPanel.addPlane(fb, 90, 7+j*margin, exPlane.Anchor.TopLeft);
								
								img = new Image2D(7, rankList[i].strLanguage, false);
								rankPanel.addPlane(img, 350, 10+j*margin, exPlane.Anchor.TopLeft);
								
								img.show();
								
								rankPanel.addPlane( fontRank[i], 65, -06+j*margin, false, exPlane.Anchor.TopCenter, false);
								rankPanel.addPlane( fontLevel[i], 474, 0+j*margin, false, exPlane.Anchor.TopLeft, false);
								rankPanel.addPlane( fontScore[i], 460, 22+j*margin, false, exPlane.Anchor.TopLeft, false);
								rankPanel.addPlane( fontUserID[i], 150, -18+j*margin, false, exPlane.Anchor.TopLeft, true);
							}
							
							j++;
						}
						
						// The scroll range comes from the 51 px row height and j, the number of
						// rows added.
						rankPanel.setMaxScroll(margin,j);
					}
					
					rankPanel.draw();

					
					// The picture is requested once. MyfbShowImg is created only when update
					// returns true, and then it takes that picture's texture.
					if (MyfbImg == null)
					{
						MyfbImg = new FacebookImage();
						MyfbImg.prepare(TStoreInAppManager.Instance.FB_GetFacebookMyID());
						
					}
					
					if (MyfbShowImg == null)
					{
						if (MyfbImg != null && MyfbImg.update() == true)
						{
							MyfbShowImg = Image2D.createEmpty(38, 38);
							MyfbShowImg.sprite.gameObject.renderer.material.mainTexture = MyfbImg._tex.tex;
						}
					}
					
					// Creates the player's fonts when the page loop never reached index 100.
					if (fontRank[mymargin] == null)
					{
						if (fontUserID[mymargin] == null)
						{
							fontUserID[mymargin] = new MSFont(MainApp.getInstance.strUserName.ToString(), 2.0f, false);
							fontUserID[mymargin].setColor( ( 255u << 24 ) | ( 105u << 16 ) | ( 105u << 8 ) | ( 105u ) );
						}
						if (fontRank[mymargin] == null)
						{
							fontRank[mymargin] = new MSFont(nMyRank.ToString(),2.0f,false);
							fontRank[mymargin].setColor( ( 0xffu << 24 ) | ( 128u << 16 ) | ( 0u << 8 ) | ( 0u ) );
						}
						if (fontLevel[mymargin] == null)
						{
							fontLevel[mymargin] = new MSFont(MainApp.getInstance.getMyLevel().ToString(),1.0f,false);
							fontLevel[mymargin].setColor( ( 0xffu << 24 ) | ( 0u << 16 ) | ( 0u << 8 ) | ( 0u ) );
						}
						if (fontScore[mymargin] == null)
						{
							fontScore[mymargin] = new MSFont(MainApp.getInstance.nDiamondCount.ToString(),1.2f,false);
						}
					}

					if (fontRank[mymargin] != null)
					{			
						x    = 79;
						// With margin 51, ny = 7*51 + 106 - 20 = 443, so the player's bar is drawn
						// at y = 413.
						ny   = 7*margin + 106 - 20;
						
						ci.draw(2, "ranking_bar_mine", x, ny - 30, exPlane.Anchor.TopLeft, true);
						
						// With no user name, only the NORANK text is drawn in the name slot; the
						// flag, rank, picture, level and score are skipped.
						if (MainApp.getInstance.strUserName == string.Empty)
						{
							if (fontUserID[mymargin] != null)
							{
								fontUserID[mymargin].drawString(def.getString(defText.Type.NORANK),214, ny - 30 + 6 + 0, exPlane.Anchor.TopLeft).setZ(Image2D.depth);
							}
						}
						else
						{
							ci.draw(7, MainApp.getInstance.strContryCode, 404f+10f,ny+10f-32, exPlane.Anchor.TopLeft, false);
							
							fontRank[mymargin].drawString(x + 50,ny - 6, exPlane.Anchor.MidCenter).setZ(Image2D.depth);
							
							if (MyfbShowImg != null) 
							{
								
								MyfbShowImg.draw(x+80,ny - 5, exPlane.Anchor.MidLeft).setZ(Image2D.depth);
							}
							
							if (fontLevel[mymargin] != null)
							{
								fontLevel[mymargin].setColor( ( 0xffu << 24 ) | ( 0u << 16 ) | ( 0u << 8 ) | ( 0u ) );
								fontLevel[mymargin].drawString(538,ny - 30 + 6 + 0, exPlane.Anchor.TopLeft).setZ(Image2D.depth);
							}							
							
							if (fontScore[mymargin] != null)
							{
								fontScore[mymargin].drawString(524, ny + 22 - 30 + 4, exPlane.Anchor.TopLeft).setZ(Image2D.depth);
							}							
							
							if (fontUserID[mymargin] != null)
							{
								fontUserID[mymargin].drawString(MainApp.getInstance.strUserName,214, ny - 30 + 6 + 0, exPlane.Anchor.TopLeft).setZ(Image2D.depth);
							}
						}
					}
				
				break;
			// Steps -1 and -2 reuse fontReceiving to draw their message text in place of the
			// receiving label.
			case -1:
				fontReceiving.drawString(def.getString(defText.Type.FB_NODATA), GameManager.cx-180, GameManager.cy - 30, exPlane.Anchor.MidCenter);
				break;
			case -2:
				fontReceiving.drawString(def.getString(defText.Type.NORANK), GameManager.cx-180, GameManager.cy - 30, exPlane.Anchor.MidCenter);
				break;
		}
		
	}
}
