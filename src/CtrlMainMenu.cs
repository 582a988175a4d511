/*
 * Shows the main menu with a paged, scrollable ranking list. prepare adds the menu buttons, resets
 * the static ranking state and calls MainApp.SendRanking(0, 100). While bShowRank is false,
 * rankWnd only shows a blinking receiving text. Once it is true, rankWnd fills a ClippingPanel
 * with up to 50 rows for the current page, caching one font per row index in four arrays, and
 * draws the player's own row from MainApp data at a fixed spot. Touches reach the panel first, and
 * button ids 110 and 111 change page, which makes the next paint rebuild the panel.
 */
using System;
using UnityEngine;

public class CtrlMainMenu : CtrlScene
{
	public const int 		px					=	354;
	public const int 		py					=	260;
	public const int 		nYGap 				= 	66;

	/// <summary>
	/// MAX_RANK sizes the row arrays; indexes below nMaxRank - 1 are list rows and index 100
	/// (nMaxRank - 1) is the slot rankWnd uses for the player's own row.
	/// </summary>
	public const int 		MAX_RANK			=	101;

	/// <summary>
	/// Static, so both values outlive each menu instance; prepare sets nMaxRank to 101 and nMyRank
	/// to 0.
	/// </summary>
	public static int nMaxRank;
	public static int nMyRank;
	
	/// <summary>
	/// Per-row font caches indexed like rankList. rankWnd creates an entry only while it is null,
	/// so a font keeps its first text until destroyAll or release clears it.
	/// </summary>
	protected MSFont[] fontScore = new MSFont[MAX_RANK];
	protected MSFont[] fontLevel = new MSFont[MAX_RANK];
	protected MSFont[] fontUserID = new MSFont[MAX_RANK];
	protected MSFont[] fontRank = new MSFont[MAX_RANK];
	protected MSFont fontReceiving;
	protected MSFont fontRakingTime;

	private Image2D diamondbox;
	
	public ClippingPanel rankPanel;

	private Image2D infomationbox;

	private Image2D rankingbox;
	private Image2D bettingDiamond;

	public bool bRemindTimedraw = false;
	
	private Image2D myrankingbar;

	private Image2D myLocation;	// 내 국가 

	public BKAnimationList pAni;
	public NumberSprite	numDiamond;

	public const int 	DF_OPTION			=	0;
	public const int 	DF_SINGLE			=	1;
	public const int 	DF_DIAMOND_UP		=	2;
	public const int 	DF_DIAMOND_DOWN		=	3;
	public const int 	DF_NETWORK_PALY		=	4;
	public const int 	DF_CASH_SHOP		=	5;
	
	public const int	DF_DIAMOND_SCROLL_XPOS   = 455;
	public const int	DF_DIAMOND_SCROLL_YPOS  = 488;
	public const int	DF_DIAMOND_SCROLL_WIDTH = 121;
	public const int	DF_DIAMOND_SCROLL_HEIGHT = 101;
	
	public const int    DF_DIAMOND_BOX_XPOS  = 457;
	public const int    DF_DIAMOND_BOX_YPOS  = 500;

	public const int    DF_INFOMATION_BOX_XPOS = 650;
	public const int    DF_INFOMATION_BOX_YPOS = 30;

	public const int    DF_RANKING_BOX_XPOS  = 50;
	public const int    DF_RANKING_BOX_YPOS  = 30;

	public const int    DF_RANKING_START_XPOS = 84;
	public const int    DF_RANKING_START_YPOS = 106;
	
	public const int    DF_RANKING_YGAP = 51;

	/// <summary>
	/// Indexed by the DF_ constants above; for example DF_CASH_SHOP (5) puts the shop button at
	/// (754, 490).
	/// </summary>
	public int[] nMainMenuXpos = new int[]{0, 286, 500, 500, 578, 754};
	public int[] nMainMenuYpos = new int[]{490,494,450, 550, 494,490};
	

	
	private Image2D[] rankingbar = new Image2D[4];

	public bool bAniPlay = true;

	private bool bAddBtn = true;

	public CtrlMainMenu()
	{
	}

	/// <summary>
	/// Shared by all instances. A row with nData below 0 or an empty strID counts as empty, and
	/// rankWnd stops counting and drawing at the first such row.
	/// </summary>
	public static RankData[] rankList = new RankData[MAX_RANK];
	public static bool bRefreshRank = true;
	public static bool bShowRank = false;
	public static bool bError = false;
	public static bool bInputUserName = false;

	public int page = 0;
	public int old_page;
	public int	nPageSize;
	public int	nMaxPage;

	public override void prepare()
	{
        	PacketSyncInfo.getInstance.Init();
        	PacketSyncInfo.getInstance.InitWinID();

		bAniPlay = true;

		setBounds(0, 0, GameManager.ASW,GameManager.ASH);

		numDiamond= new NumberSprite(17, -1, 12, true);

		diamondbox   = new Image2D(2, "diamond_deal_bar", true);


		CtrlButton btn_option = new CtrlButton(nMainMenuXpos[DF_OPTION], 	nMainMenuYpos[DF_OPTION], new Image2D(2, "option", true) );
		btn_option.setNotify( new CtrlNotify(this, 10) );
		addChild(btn_option);

		// The Korean layout moves single play 56 to the right (286 + 56 = 342) and network play 56
		// to the left (578 - 56 = 522); only other locales get the diamond scroll control below.
		if (Locale.isKorea() == true)
		{
			CtrlButton btn_single = new CtrlButton(nMainMenuXpos[DF_SINGLE] + 56, 	nMainMenuYpos[DF_SINGLE], new Image2D(2, "single_play", true) );
			btn_single.setNotify( new CtrlNotify(this, 20) );
			addChild(btn_single);

		

			CtrlButton btn_netWork = new CtrlButton(nMainMenuXpos[DF_NETWORK_PALY] - 56, 	nMainMenuYpos[DF_NETWORK_PALY], new Image2D(2, "network_play", true) );
			btn_netWork.setNotify( new CtrlNotify(this, 50) );
			addChild(btn_netWork);
		}
		else
		{
			CtrlButton btn_single = new CtrlButton(nMainMenuXpos[DF_SINGLE], 	nMainMenuYpos[DF_SINGLE], new Image2D(2, "single_play", true) );
			btn_single.setNotify( new CtrlNotify(this, 20) );
			addChild(btn_single);

			CtrlButton btn_netWork = new CtrlButton(nMainMenuXpos[DF_NETWORK_PALY], 	nMainMenuYpos[DF_NETWORK_PALY], new Image2D(2, "network_play", true) );
			btn_netWork.setNotify( new CtrlNotify(this, 50) );
			addChild(btn_netWork);
		}
		
		CtrlButton btn_shop = new CtrlButton(nMainMenuXpos[DF_CASH_SHOP], 	nMainMenuYpos[DF_CASH_SHOP], new Image2D(2, "cash_shop", true) );
		btn_shop.setNotify( new CtrlNotify(this, 60) );
		addChild(btn_shop);
		
		{
			CtrlButton btn_qa = new CtrlButton( 576, 46, new Image2D(2, "qa_icon", true) );
			btn_qa.setNotify( new CtrlNotify(this, 70 ) );
			addChild(btn_qa);
		}
		
		infomationbox				 =	new Image2D(2, "information", true);
		rankingbox				     =  new Image2D(2, "ranking", true);
		
		myrankingbar				 =  new Image2D(2, "ranking_bar_mine", true);
		myLocation					 = 	new Image2D(7, MainApp.getInstance.strContryCode, false);

		if (Locale.isKorea() == false)
		{
			bettingDiamond           = new Image2D(2, "diamond", true);
			
			CtrlScrollDiamond 		 ctrl_diamond = new CtrlScrollDiamond(bettingDiamond, DF_DIAMOND_SCROLL_XPOS, DF_DIAMOND_SCROLL_YPOS, DF_DIAMOND_SCROLL_WIDTH, MAX_RANK);
			addChild(ctrl_diamond);
		}	
	
		fontRakingTime	= new MSFont(System.String.Empty, 1f, false);
		
		fontReceiving 	= new MSFont(def.getString(defText.Type.RECEIVE_RANK));
		Debug.Log("fontReceiving create!!");
		
		// 랭킹 데이터를 초기화 한다. 
		if (rankList[0] == null)
		{
			// Because rankList is static, these placeholder rows are built only on the first
			// prepare; each has nData -1, which rankWnd treats as empty.
			for (int i=0;i<(MAX_RANK);i++)
			{
				rankList[i] = new RankData();	

				rankList[i].nData = -1;										 
				rankList[i].nLv = (i+1);	
				rankList[i].nRank = (i+1);
				rankList[i].strID   = "player"+(i+1);
				rankList[i].strUserName = "Name"+(i+1);
				rankList[i].strLanguage = "KR";
			}
		}

    		// The list starts hidden with nMaxRank at 101, and bRemindTimedraw is cleared so
    		// drawRankTime builds its text again for this visit.
    		nMyRank		= 0;
    		nMaxRank	= 101;
    		bShowRank	= false;
    		bRefreshRank = false;
		CtrlNetworkGame.m_bGameStart =false;
		bRemindTimedraw = false;
     
		MainApp.getInstance.SendRanking( 0, 100 );
		        
		PacketSyncInfo.getInstance.setFirstMatch(true);
	}


	/// <summary>
	/// Hides the list and clears bError and bInputUserName as well as setting bRefreshRank; the
	/// instance method _refreshRank sets only bRefreshRank.
	/// </summary>
	public static void refeshRank() 
    	{
		bRefreshRank = true;
		bShowRank	= false;
		bError = false;
		bInputUserName = false;
    	}

	public void _refreshRank() 
    	{
		bRefreshRank = true;
    	}
	
	/// <summary>
	/// Builds the remaining-time label once per prepare, because bRemindTimedraw latches true on
	/// the first call. The count comes from the UTC weekday with a 19:00 cutoff: Wednesday 20:00
	/// gives 3 days and Wednesday 10:00 gives 4. The text shows days when above 0, otherwise hours,
	/// otherwise minutes.
	/// </summary>
	public void drawRankTime()
	{
		if(!bRemindTimedraw)
		{
			bRemindTimedraw = true;
			int nRemindHour = 0;		// 남은시간( 시간)
			int nRemindMin = 0;		// 남은시간( 분)
			int nRemindDay = 0;			// 남은시간( 일)
			
			System.DayOfWeek nDay = DateTime.UtcNow.DayOfWeek;
			int nHour = DateTime.UtcNow.Hour;
			int nMinute = DateTime.UtcNow.Minute;
		
		
			if( nDay == System.DayOfWeek.Monday)
			{
		
				if (nHour >= 19)
				{
			 		nRemindDay = 5;
				}
				else
				{
					nRemindDay = 6;
				}
			}
			else if( nDay == System.DayOfWeek.Tuesday)
			{
				if (nHour >= 19)
				{
			 		nRemindDay = 4;
				}
				else
				{
					nRemindDay = 5;
				}
			}
			else if( nDay == System.DayOfWeek.Wednesday)
			{
				if (nHour >= 19)
				{
			 		nRemindDay = 3;
				}
				else
				{
					nRemindDay = 4;
				}
			}
		
			else if( nDay ==  System.DayOfWeek.Thursday)
			{
				if (nHour >= 19)
				{
			 		nRemindDay = 2;
				}
				else
				{
					nRemindDay = 3;
				}
			}	
			
			else if( nDay == System.DayOfWeek.Friday)
			{
				
				if (nHour >= 19)
				{
			 		nRemindDay = 1;
				}
				else
				{
					nRemindDay = 2;
				}
				
			}	
		
			else if( nDay == System.DayOfWeek.Saturday)
			{
				// From 19:00 on Saturday the label switches to hours; at 20:00 that is 42 - 20 =
				// 22.
				if (nHour >= 19)
				{
			 		nRemindDay = 0;
		
					nRemindHour = 42 - nHour;
				}
				else
				{
					nRemindDay = 1;
				}
			}
			else if( nDay == System.DayOfWeek.Sunday)
			{
				// From 19:00 on Sunday the count starts over at 6 days.
				if (nHour >= 19)
				{
			 		nRemindDay = 6;
				}
				else
				{
		
					// Before 19:00 on Sunday the hours are 18 - nHour, so 10:00 gives 8. During
					// the 18:00 hour this is 0 and minutes take over as 59 - nMinute, so 18:45
					// shows 14.
					nRemindHour = 18 - nHour;
					nRemindDay = 0;
		
					if (nRemindHour == 0)
					{
						nRemindMin = 59 - nMinute;
		
						if(nRemindMin < 0) nRemindMin = 0;
					}
				}
			}
		
			string temptext = System.String.Empty;
		
			// On the Korean locale a fixed prefix text comes before the number and its unit.
			if (Locale.isKorea())
			{
				temptext +=def.getString(defText.Type.INFO_RANK_KOREA_TEXT);
			}

			if (nRemindDay > 0)
			{
				temptext += nRemindDay;
				temptext += def.getString(defText.Type.INFO_RANK_REMIND_DAY);
			}
			else if (nRemindHour > 0)
			{
				temptext += nRemindHour;
				temptext += def.getString(defText.Type.INFO_RANK_REMIND_HOUR);
			}
			else
			{
				temptext += nRemindMin;
				temptext += def.getString(defText.Type.INFO_RANK_REMIND_MINUTE);
			}
	
			fontRakingTime.drawString(temptext,(GameManager.cx-10),54,exPlane.Anchor.TopCenter );
		}
	}


	/// <summary>
	/// Resets each existing rankList row to its placeholder values rather than dropping it, since
	/// the static array is reused by later instances. The font slots are freed up to nMaxRank and
	/// then again over all MAX_RANK slots in destroyAll, where each slot is checked for null first.
	/// </summary>
	public override void release() 
	{
		for (int i=0;i<(MAX_RANK);i++)
		{
			if (rankList[i] != null)
			{
				rankList[i].nData = -1;										 
				rankList[i].nLv = (i+1);	
				rankList[i].nRank = (i+1);
				rankList[i].strID   = "player"+(i+1);
				rankList[i].strUserName = "Name"+(i+1);
				rankList[i].strLanguage = "KR";
			}
		}

		if (rankPanel != null) { rankPanel.destroy(); }		rankPanel = null;
		
		if (diamondbox != null)					 { diamondbox.destroy();		}		diamondbox   = null;

		for (int i=0;i<nMaxRank;i++)
		{
			if (fontRank[i] != null)	    	{ fontRank[i].destroy();   	fontRank[i] = null; }
		}
		
		for (int i=0;i<nMaxRank;i++)
		{
			if (fontLevel[i] != null)    	{ fontLevel[i].destroy();   	fontLevel[i] = null; }
		}
	
		for (int i=0;i<nMaxRank;i++)
		{
			if (fontScore[i] != null)    	{ fontScore[i].destroy();   	fontScore[i] = null; }
		}
		
		for (int i=0;i<nMaxRank;i++)
		{
			if (fontUserID[i] != null)   	{ fontUserID[i].destroy();  	fontUserID[i] = null; }
		}

		destroyAll();
		base.release();
		removeAllChild();
		Graphics2D.release();

		if (numDiamond != null)					{ numDiamond.destroy(); }												numDiamond= null;

		if (infomationbox != null)	    		{ infomationbox.destroy();	infomationbox = null; }
		if (rankingbox != null)	    		    { rankingbox.destroy();	    rankingbox = null; }
		if (myrankingbar != null)	    		{ myrankingbar.destroy();	myrankingbar = null; }
		if (myLocation != null)	    			{ myLocation.destroy();	    myLocation = null; }

		for (int i=0;i<4;i++)
		{
			if (rankingbar[i] != null) 			{ rankingbar[i].destroy();	rankingbar[i] = null; }
		}

		if (fontRakingTime != null)			{ fontRakingTime.destroy(); }	fontRakingTime = null;
		if (fontReceiving != null)			{ fontReceiving.destroy(); }	fontReceiving = null;

		Debug.Log("release () in fontReceiving destory()!!");
	}

	/// <summary>
	/// Adds the previous (110) and next (111) page buttons only when such a page exists and the
	/// button is not already a child, so repeated calls add no duplicates. rankWnd removes both on
	/// a page change and calls this again after recounting pages.
	/// </summary>
	protected void addExtraBtn()
	{
		// 이전 버튼 
		if (( page > 0 ) && ( getChildByID(110)==null ) )
		{
			CtrlButton btn = new CtrlButton(GameManager.cx-276, 45, 60, 50, new Image2D(2, "left", true) );
			btn.setNotify( new CtrlNotify(this, 110), 110 );
			addChild(btn);
		}
		
		// 다음 버튼 
		if (( page < (nMaxPage-1) ) && ( getChildByID(111)==null ) )
		{
			CtrlButton btn = new CtrlButton(GameManager.cx-120, 45, 60, 50, new Image2D(2, "right", true) );
			btn.setNotify( new CtrlNotify(this, 111), 111 );
			addChild(btn);
		}
	}	

	protected void destroyAll()
	{
	  
		for (int i=0;i<MAX_RANK;i++)
		{
			if (fontScore[i] != null)
			{
				fontScore[i].destroy();
				fontScore[i] = null;
			}
		}
		
		for (int i=0;i<MAX_RANK;i++)
		{
			if (fontLevel[i] != null)
			{
				fontLevel[i].destroy();
				fontLevel[i] = null;
			}
		}
		
		for (int i=0;i<MAX_RANK;i++)
		{
			if (fontUserID[i] != null)
			{
				fontUserID[i].destroy();
				fontUserID[i] = null;
			}
		}
		
		for (int i=0;i<MAX_RANK;i++)
		{
			if (fontRank[i] != null)
			{
				fontRank[i].destroy();
				fontRank[i] = null;
			}
		}
		
		
	}
	
	/// <summary>
	/// Hides indexes 0 to 99 only, so slot 100, the player's own row while nMaxRank is 101, stays
	/// visible across page changes.
	/// </summary>
	protected void _hideAll()
	{
				
		for (int i=0;i<100;i++)
		{
			if (fontScore[i] != null)
			{
				fontScore[i].hide();
			}
		}
		
		for (int i=0;i<100;i++)
		{
			if (fontLevel[i] != null)
			{
				fontLevel[i].hide();
			}
		}
		
		for (int i=0;i<100;i++)
		{
			if (fontUserID[i] != null)
			{
				fontUserID[i].hide();
			}
		}
		
		for (int i=0;i<100;i++)
		{
			if (fontRank[i] != null)
			{
				fontRank[i].hide();
			}
		}

	}
	
	
	/// <summary>
	/// Called on every paint. The list rows are added to the panel only while it reports that it is
	/// not shown. The player's own row is drawn on every call while bShowRank is true.
	/// </summary>
	public virtual void rankWnd()
	{

		int idx=0;
		int Sy=0;
		int nGAP = DF_RANKING_YGAP;

		// nShowRank is 100 while nMaxRank is 101. Its fonts hold the player's own rank, name,
		// level and diamond count.
		int nShowRank = nMaxRank - 1;
	
		if (bShowRank)
		{
			// 내부 시간 
			ci.draw( 2, "reset_back", 			GameManager.cx - 74,	48,true );

			drawRankTime();
			
			if (fontReceiving != null)
			{
				fontReceiving.hide();
			}
			
			if (rankPanel != null && rankPanel.isScroll())
			{
				ci.draw( 2, "scroll_back", 		GameManager.cx + 96,	110.0f,exPlane.Anchor.TopCenter,true );
				ci.draw( 2, "scroll_bar", 		GameManager.cx + 98,	110+rankPanel.getActualScrl(259),exPlane.Anchor.TopCenter,true );
			}
			
			if (rankPanel == null)
			{
				rankPanel = new ClippingPanel(64,96,GameManager.ASW-40,306);
			}
			// 페이지가 넘어간다 
			else if (page != old_page)
			{
				// A page change hides the cached fonts, removes both page buttons and empties the
				// panel; old_page then equals page, so this runs once per change.
				_hideAll();
				
				for (int i=0;i<2;i++)
				{
					removeChild( getChildByID(110+i) );
				}
				
				rankPanel.clearAll();
				old_page = page;
			}
			
			if (rankPanel != null && !rankPanel.isShow())
			{
				// The page size is 50, the value of DF_RANKING_BOX_XPOS. idx stops at the first
				// empty row, so it ends as the count of filled rows that sets nMaxPage below.
				nPageSize = DF_RANKING_BOX_XPOS;
				for (idx=0; idx<nMaxRank; idx++)
				{
					if ( rankList[idx] != null && 
						(rankList[idx].strID.Length <= 0 ||  rankList[idx].nData< 0) )
					{
						break;
					}
				}
				
				// Worked example: with 100 filled rows, 100/50 = 2 pages; 51 rows give 1 and a
				// remainder, so 2 pages, and 1 row gives 1 page.
				nMaxPage = idx/nPageSize;
				
				if ( idx%nPageSize != 0 ) nMaxPage++;
				
				
				this.addExtraBtn();
				
				idx = page*nPageSize;

				int	nTopIndex = (page)*nPageSize;

				// Walks the current page (page 1 covers indexes 50 to 99) and breaks at the first
				// empty row; idx then holds one past the last row handled, which setMaxScroll
				// uses.
				for (; idx<(page*nPageSize+nPageSize); idx++)
				{
     
					if (rankList[idx] != null && 
						rankList[idx].strID.Length > 0 &&
						rankList[idx].nData >= 0)
					{
						// The player's slot takes its texts from MainApp (name, nMyRank, level,
						// diamonds) instead of rankList; other rows show idx + 1 as their rank.
						if (idx == nShowRank)
						{
							if (fontUserID[idx] == null)
							{
								fontUserID[idx] = new MSFont(MainApp.getInstance.strUserName.ToString(), 2f, false);
								fontUserID[idx].setColor(0xFF696969);
							}
							
							if (fontRank[idx] == null)
							{
								fontRank[idx] = new MSFont(nMyRank.ToString(), 2f, false);
								fontRank[idx].setColor(0xFF800000);
							}
							
							if (fontLevel[idx] == null)
							{
								fontLevel[idx] = new MSFont(MainApp.getInstance.getMyLevel().ToString(), 1f, false);
								fontLevel[idx].setColor(0xFF000000);
							}
							
							if (fontScore[idx] == null)
							{
								fontScore[idx] = new MSFont(MainApp.getInstance.nDiamondCount.ToString(), 1.2f, false);
							}
						}
						else
						{
							if (fontRank[idx] == null)
							{
								fontRank[idx] = new MSFont((idx+1).ToString(), 2.6f, false);
								fontRank[idx].setColor(0xFF800000);
							}
							
							if (fontLevel[idx] == null)
							{
								fontLevel[idx] = new MSFont(rankList[idx].nLv.ToString(), 1.3f, false);
								fontLevel[idx].setColor(0xFF000000);
							}
							
							if (fontScore[idx] == null)
							{
								fontScore[idx] = new MSFont(rankList[idx].nData.ToString(), 1.4f, false);
							}
							
							if (fontUserID[idx] == null)
							{
								fontUserID[idx] = new MSFont(rankList[idx].strUserName, 2f, false);
								fontUserID[idx].setColor(0xFF696969);
							}
						}
						
						// Only rows below nMaxRank - 1 go into the panel. The y offset is the
						// row's place on the page times 51: index 53 on page 1 gives (53 - 50) *
						// 51 = 153, with the flag at +10 and the rank at -6.
						if ( idx < (nMaxRank - 1) )
						{
							
							Image2D      imgBarback = new Image2D(2, "ranking_bar_other", true);
							rankPanel.addPlane( imgBarback, 15, ((idx-nTopIndex)*nGAP),exPlane.Anchor.TopLeft);
							imgBarback.show();

							Image2D image = new Image2D(7, rankList[idx].strLanguage, false);
							rankPanel.addPlane(image, 350, ((idx-nTopIndex)*nGAP)+10,exPlane.Anchor.TopLeft);
							image.show();

							rankPanel.addPlane(fontRank[idx], 65, ((idx-nTopIndex)*nGAP)-6, false, exPlane.Anchor.TopCenter, false);
							rankPanel.addPlane(fontLevel[idx], 474, ((idx-nTopIndex)*nGAP)+0, false, exPlane.Anchor.TopLeft,false);
							rankPanel.addPlane(fontScore[idx], 460, ((idx-nTopIndex)*nGAP)+22, false, exPlane.Anchor.TopLeft, false);
							rankPanel.addPlane(fontUserID[idx], 150, ((idx-nTopIndex)*nGAP)-18, false, exPlane.Anchor.TopLeft, true);
						}
					}
					else break;			
				}
								
				if (rankPanel != null)
				{
					// The scroll range is the number of rows handled on this page times the row
					// gap.
					rankPanel.setMaxScroll(nGAP, idx-nTopIndex);
				}
			}
			
			if (rankPanel != null)
			{
				rankPanel.draw();
			}

			// If the player's slot has no fonts yet, for example because its index was not reached
			// on the shown page, they are built here from MainApp data so the fixed own row can
			// still be drawn.
			if (fontRank[nShowRank] == null)
			{
				if (fontUserID[nShowRank] == null)
				{
					fontUserID[nShowRank] = new MSFont(MainApp.getInstance.strUserName.ToString(), 2f, false);
					fontUserID[nShowRank].setColor(0xFF696969);
				}
				
				if (fontRank[nShowRank] == null)
				{
					fontRank[nShowRank] = new MSFont(nMyRank.ToString(), 2f, false);
					fontRank[nShowRank].setColor(0xFF800000);
				}
				
				if (fontLevel[nShowRank] == null)
				{
					fontLevel[nShowRank] = new MSFont(MainApp.getInstance.getMyLevel().ToString(), 1f, false);
					fontLevel[nShowRank].setColor(0xFF000000);
				}
				
				if (fontScore[nShowRank] == null)
				{
					fontScore[nShowRank] = new MSFont(MainApp.getInstance.nDiamondCount.ToString(), 1.2f, false);
				}
			}
			
			if (fontRank[nShowRank] != null)
			{
				int Sx = 79;
	
				// Sy = 7 * 51 + (106 - 20) = 443. The own bar is drawn at y 413, and the rank at x
				// 79 + 50 = 129.
				Sy = 7 * nGAP + (DF_RANKING_START_YPOS-20);

				ci.draw( 2, "ranking_bar_mine", Sx, Sy - 30, exPlane.Anchor.TopLeft, true );			
     
				// An empty user name shows the NORANK text in place of the flag, rank, level and
				// score.
				if (MainApp.getInstance.strUserName == System.String.Empty)
				{
					if (fontUserID[nShowRank] != null)
					{
						fontUserID[nShowRank].drawString(def.getString(defText.Type.NORANK),	214, Sy - 30+6,	exPlane.Anchor.TopLeft ).setZ(Image2D.depth);
					}
				}
				else
				{
					ci.draw(7, MainApp.getInstance.strContryCode,  414,		Sy+10-32,  exPlane.Anchor.TopLeft, false );
      
					fontRank[nShowRank].drawString(	Sx + DF_RANKING_BOX_XPOS,  Sy-6,	exPlane.Anchor.MidCenter ).setZ(Image2D.depth);

					if (fontLevel[nShowRank] != null)
					{
						fontLevel[nShowRank].setColor(0xFF000000);
						fontLevel[nShowRank].drawString(	538,	 Sy - 30+6,		exPlane.Anchor.TopLeft ).setZ(Image2D.depth);
					} 

					if (fontScore[nShowRank] != null)
					{

				
						fontScore[nShowRank].drawString(	524,	Sy+22-30+4,	exPlane.Anchor.TopLeft ).setZ(Image2D.depth);
					}

					if (fontUserID[nShowRank] != null)
					{
						fontUserID[nShowRank].drawString(	MainApp.getInstance.strUserName,	214,	Sy - 30+6,	exPlane.Anchor.TopLeft ).setZ(Image2D.depth);
					}
				}
			}

		}
		else
		{
			if (fontReceiving != null)
			{
				// When def.getSystemTime() % 500 is below 250, 10 is added to y, so the text
				// switches between two heights every 250 units.
				fontReceiving.drawString((GameManager.cx-180),	(GameManager.cy-30)+((def.getSystemTime()%500)<250?10:0),	exPlane.Anchor.MidCenter ).setZ(Image2D.depth);
			}
		}
	}
    
	public override void onPaint()
	{
		// Draws in this order: both boxes, the ranking (which may rebuild the panel), the panel's
		// scroll step, the diamond counter, the child buttons and last the pending button id.
		infomationbox.draw(DF_INFOMATION_BOX_XPOS, DF_INFOMATION_BOX_YPOS);

		rankingbox.draw(DF_RANKING_BOX_XPOS, DF_RANKING_BOX_YPOS);
		
		rankWnd();
		
		if (rankPanel != null) 		{ rankPanel.scrollProc(); }
		
		numDiamond.draw((int)MainApp.getInstance.nDiamondCount,810,358,exPlane.Anchor.TopCenter);
	
		base.onPaint();
		procBtnNotification();
	}

	/// <summary>
	/// The ranking panel sees each press first, and when it reports handling it the base class
	/// never gets it; onDragged and onReleased follow the same rule.
	/// </summary>
	public override bool onPressed(int px, int py)
	{
		if (rankPanel != null && rankPanel.onPressed(px, py)) {	return true;	}

		return base.onPressed(px, py);
	}
	
	public override bool onDragged(int px, int py)
	{
		if (rankPanel != null && rankPanel.onDragged(px, py)) { return true; }
		
		return base.onDragged(px, py);
	}
	
	public override bool onReleased(int px, int py)
	{
		if (rankPanel != null && rankPanel.onReleased(px, py))	{ return true;	}

		return base.onReleased(px, py);
	}

	/// <summary>
	/// Ids 110 and 111 move page within 0 to nMaxPage - 1, and the next rankWnd sees page !=
	/// old_page and rebuilds. Any other id becomes MainApp.nScene. The id then goes back to -1 so
	/// each press is handled once.
	/// </summary>
	void procBtnNotification()
	{
		if ( nNotificationID < 0 )	return;
		
		switch(nNotificationID)
		{
		case 	110:
			if (page>0) { page--; }
			break;
		case 	111:
			if (page<(nMaxPage-1)) { page++; }
			break;
		default:
			MainApp.getInstance.nScene = nNotificationID;
			break;
		}

		nNotificationID=-1;
	}
};
