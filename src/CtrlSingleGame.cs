/*
 * Runs one single-player card round against a computer opponent. It shuffles the values 1 to 52,
 * deals 26 to each of two Player2 objects (22 to a closed deck and 4 to open slots) and seeds two
 * floor piles, then drives play from onPaint every frame. A card may go to a pile when its value
 * is one above or one below the pile's value, with 13 and 1 wrapping; CheckCard and CheckFloor
 * decide this both for touch input (player 0) and for the timer-driven AI (player 1). Input, AI
 * and card states only set boolean flags, and onPaint consumes them by creating, playing and
 * destroying the matching particle effects. prepare must run before onPaint, ReStartGame rebuilds
 * the same state for another round, and release frees it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
//========================================================
//========================================================
public class CtrlSingleGame : CtrlScene
{
	//화면 상수 //////또는 버튼
	public const int DF_MY_RING = 0;
	public const int DF_CARD_DECK = 1;
	public const int DF_COM_RING = 2;

	/// <summary>
	/// Base point of the bouncing push image; DF_PUSH_XPOS also places the settings button at
	/// GameManager.ASW - 120.
	/// </summary>
	public const int DF_PUSH_XPOS = 120; 
	public const int DF_PUSH_YPOS = 370;
	
	//공유 멤버
	public bool	m_bTutorialMode;
	public int	nTestCount = 0;

	/// <summary>
	/// Entry 0 places the bell button and entry 1 places the deck button, in both prepare and
	/// ReStartGame.
	/// </summary>
	public int[] nMainMenuXpos = {90,890,790};
	public int[] nMainMenuYpos = {420,496,16};


	/// <summary>
	/// Entry 0 is where prepare draws the local player's ID label, with the level label 28 pixels
	/// lower.
	/// </summary>
	public int[] nPlayerIDXpos = {882, 206};
	public int[] nPlayerIDYpos = {422, 124};

	public int[] nPlayerLevelXpos = {882, 206};
	public int[] nPlayerLevelYpos = {450, 152};

	/// <summary>
	/// Slot 0 is the player driven by touch in onPressed and slot 1 is the player driven by
	/// ComputerAICheck; prepare and ReStartGame create both again.
	/// </summary>
	public Player2[] m_pPlayer = new Player2[2];
	public int[] nCardShowYpos = {-131,731};		//0은 위로db, 1은 아래로db

	/// <summary>
	/// Open-slot positions indexed [player, slot 0..3]; player 0's row sits at y 450 and player 1's
	/// row at y 20.
	/// </summary>
	public int[,] nCardXpos = { {308,418,528,638}, {308,418,528,638} };
	public int[,] nCardYpos = { {450,450,450,450}, {20,20,20,20} };

	/// <summary>
	/// While false, onPaint only paints the base control and forwards notifications. ReStartGame
	/// clears it while it rebuilds the round and sets it again at the end.
	/// </summary>
	public bool m_bCardDraw;

	public bool m_bMyWin;

	/// <summary>
	/// Two piles indexed 0 and 1; CheckFloor, IsCheckNoCorrectCard and CheckCard treat a
	/// GetCardNumber of 0 as an empty pile.
	/// </summary>
	public Floor m_pFloor;

	//튜토리얼 그리는 좌표
	public int[] nCenterCardXpos = {368, 588};
	/// <summary>
	/// Draw position of floor pile i. AddFloorCard seeds pile i from player i's deck, and the pile
	/// effects are offset from it by +43, +65.
	/// </summary>
	public int[] nCenterCardYpos = {240, 240};

	/// <summary>
	/// Entries 0 to 3 sit over the four open slots and entry 4 over the deck. Tutorialimg,
	/// m_TutorialTime and m_bTutorialDraw share this indexing.
	/// </summary>
	public int[] nTutorialXpos = {306,416,526,636, 890};
	public int[] nTutorialYpos = {350,350,350,350, 396};
	Image2D[] Tutorialimg = new Image2D[5];
	float[] m_TutorialTime = new float[5];
	bool[] m_bTutorialDraw = new bool[5];

	//푸쉬 그림은 항상 같은 좌표에서 그린다.
	Image2D pushimg;
	/// <summary>
	/// Bounce timer for the push image; onPaint wraps it back to 0 once it passes 0.6 s.
	/// </summary>
	public float m_PushTime;
	/// <summary>
	/// Set in onPaint when player 0 has placed a card and IsGameOver() reports true.
	/// IsGameOverCheck reads it once and clears it.
	/// </summary>
	bool m_bPushDraw;

	//상대편의 카드 이미지
	Image2D imgComcard;

	//애니메이션
	public BKAnimationList pAni = null;
	public float NowTime;
	
	//애니메이션

	public bool bAniPlay = true;


	EffectParticle[] ShowCard = new EffectParticle[2];//쓰러질때 이펙트용
	/// <summary>
	/// Per-pile request for the effect played when a card is sent to that pile. It stays true until
	/// the effect finishes, so only one instance exists per pile.
	/// </summary>
	public bool[] bShowCardAni = new bool[2];		//쓰러질때 이펙트 플레이여부

	EffectParticle[] ShowXCard = new EffectParticle[2];//스로우카드 이펙트용
	/// <summary>
	/// Per-pile request for the X effect that follows a miss or a rejected move.
	/// </summary>
	public bool[] bShowXCardAni = new bool[2];		//스로우카드 이펙트 플레이여부

	EffectParticle[] DeckCard = new EffectParticle[2];//카드처리 이펙트용
	/// <summary>
	/// Per-player request that DeckCardProcessDraw consumes to refill that player's open slots from
	/// the deck.
	/// </summary>
	public bool[] bDeckCardAni = new bool[2];		//카드처리 이펙트 플레이여부


	//랜덤카드 배포
	public List<int> arrayCard = new List<int>();


	//카드가 코너에 위치했을때 주변에 짝이 맞는 카드가 없으면 재배열
	EffectParticle FloorCardMoveEff;
	/// <summary>
	/// Set when IsCheckNoCorrectCard finds that no open card fits either pile. The effect runs
	/// until it finishes and then clears the flag.
	/// </summary>
	public bool	bFloorCardMoveAni;

	//준비완료 이펙트용
	EffectParticle ReadyStartEff;
	/// <summary>
	/// Stage intro is running. While it or bFloorNotStartAni is true, input, the AI, the stage
	/// clock and the tutorial hints are all held back.
	/// </summary>
	public bool	bReadyStartAni;

	/// <summary>
	/// Set when m_pFloor.draw() finishes while the computer is not out of cards. It plays the
	/// second start effect and ends with setBack(false).
	/// </summary>
	public bool bFloorNotStartAni;

	//Miss 이펙트
	EffectParticle MissEff;
	public bool	bMissAni;

	//Win 이펙트
	EffectParticle WinEff;
	public bool	bWinAni;
	
	//화면에 들어가는 폰트//Font
	MSFont[] idFont = new MSFont[2];
	MSFont[] levelFont = new MSFont[2];


	//스테이지 번호
	public NumberSprite m_pStageNumber;
	//스테이지 번호 스프라이트
	public Image2D m_pStageBackimg;
	/// <summary>
	/// Computed once in prepare from the stage image size so the image is centred on GameManager.cx
	/// and cy.
	/// </summary>
	float nStageBackXpos;
	float nStageBackYpos;
	float nStageBackNumXpos;
	float nStageBackNumYpos;
	public float StageAniTime;
//========================================================

	//-------------------------------------
	public CtrlSingleGame() { }
	/// <summary>
	/// Resets the per-round flags, removes the tutorial hint images and refills arrayCard so that
	/// entries 0 to 25 are a random order of 1 to 26 and entries 26 to 51 are a random order of 27
	/// to 52. Each half is filled by drawing at random and rejecting values already present, so a
	/// loop ends only after all 26 values of its half have been drawn.
	/// </summary>
	public void Shuffle()
    {
		m_bMyWin = false;
		for(int n=0;n<2;n++)
		{
			bDeckCardAni[n] = false;
			bShowXCardAni[n] = false;
			bShowCardAni[n] = false;
		}
		StageAniTime = 0;
		
		arrayCard.Clear();
		
		int IndexX = 0;//꺼낸 카드 수
		
		int iEndCount = 26;
		m_bPushDraw = false;
		for(int n=0;n<5;n++)
		{
			m_TutorialTime[n]=0;
			m_bTutorialDraw[n] = false;
			if (Tutorialimg[n] != null)
			{
				Tutorialimg[n].destroy();
				Tutorialimg[n] = null;
			}
		}
		//26장씩 총 52장을 섞는다.
		while (IndexX < iEndCount)
		{
			//포함O
			int temp_val = UnityEngine.Random.Range(0,iEndCount);
			// Random.Range with int bounds excludes the upper bound, so this gives 0 to 25,
			// shifted here to 1 to 26.
			temp_val+=1;
			//포함X
			if (arrayCard.Contains(temp_val) == false)
			{
				arrayCard.Add(temp_val);
				IndexX++;
			}
		}
		// The second loop draws from 26 to 51 and shifts to 27 to 52, so player 1's deal, which
		// reads entries 26 to 51, never shares a value with player 0's deal.
		while (IndexX < iEndCount*2)
		{
			//포함O
			int temp_val = UnityEngine.Random.Range(iEndCount,iEndCount*2);
			temp_val+=1;
			//포함X
			if (arrayCard.Contains(temp_val) == false)
			{
				arrayCard.Add(temp_val);
				IndexX++;
			}
		}
		bFloorCardMoveAni = false;
		// StageAnidraw destroys the number sprite when the intro fades out, so the next round
		// creates it again here; otherwise only the shown stage value is updated.
		if(m_pStageNumber == null)
		{
			m_pStageNumber = new NumberSprite(18, StageInfo.getInstance.GetNowStage(), 10, false);
		}
		else
		{
			m_pStageNumber.setNum(StageInfo.getInstance.GetNowStage());
		}
    }

	/// <summary>
	/// Destroys every live effect and clears its play flag so that no effect carries into the next
	/// scene. Player effects are cleared through each Player2.
	/// </summary>
	public void clearEffectAll()
	{
		int i;
		for(i = 0; i < 2; i++)
		{
			if( m_pPlayer[i] != null )
				m_pPlayer[i].clearEffectAll();
			if(DeckCard[i] != null)
			{
				 DeckCard[i].destroy();
				DeckCard[i] = null;
			}
			if(ShowCard[i] != null)
			{
				bShowCardAni[i] = false;
				ShowCard[i].destroy();
				ShowCard[i] = null;
			}
			if(ShowXCard[i] != null)
			{
				bShowXCardAni[i] = false;
				ShowXCard[i].destroy();
				ShowXCard[i] = null;
			}
		}
		if(FloorCardMoveEff != null)
		{
			bFloorCardMoveAni = false;
			FloorCardMoveEff.destroy();
			FloorCardMoveEff = null;
		}
		if(WinEff != null)
		{
			bWinAni = false;
			WinEff.destroy();
			WinEff = null;
		}
		if(MissEff != null)
		{
			bMissAni = false;
			MissEff.destroy();
			MissEff = null;
		}
		// Clearing the start effect also clears both intro flags, because either intro may own
		// ReadyStartEff.
		if(ReadyStartEff != null)
		{
			bReadyStartAni = false;
			bFloorNotStartAni = false;
			ReadyStartEff.destroy();
			ReadyStartEff = null;
		}
	}
	//--------------------------------------------

	public override void  prepare()
	{
		// Stage 1 turns on the touch hints that TutorialCheck drives from onPaint.
		if(StageInfo.getInstance.GetNowStage()==1)
		{
			m_bTutorialMode = true;
		}
		else
		{
			m_bTutorialMode = false;
		}
		#region "init"
		bReadyStartAni = false;
		bFloorNotStartAni = false;
		bWinAni = false;
		bMissAni = false;

		//애니메이션
		this.NowTime = 0;
		this.bAniPlay = true;

		this.setBounds(0, 0, GameManager.ASW, GameManager.ASH);
		#endregion
		
		#region "button add"
		// The three buttons report the IDs 10, 20 and 30 through CtrlNotify.
		CtrlButton theSearchAnyMatchButt = new CtrlButton(nMainMenuXpos[0], nMainMenuYpos[0], new Image2D(3,"bell_normal", true));
		theSearchAnyMatchButt.setNotify(new CtrlNotify(this, 10));
		theSearchAnyMatchButt.setHighlightImage(new Image2D(3,"bell_heat", true));
		this.addChild(theSearchAnyMatchButt);
		
		CtrlButton theMyRecordButt = new CtrlButton(nMainMenuXpos[1], nMainMenuYpos[1], new Image2D(3,"card_deck", true));
		theMyRecordButt.setNotify(new CtrlNotify(this, 20));
		this.addChild(theMyRecordButt);

		CtrlButton theSettingButt = new CtrlButton(GameManager.ASW - DF_PUSH_XPOS, 10, new Image2D(3,"menu", true));
		theSettingButt.setNotify(new CtrlNotify(this, 30));	
		this.addChild(theSettingButt);

		pushimg = new Image2D(3 , "push", true);
		for(int n=0;n<5;n++)
		{
			Tutorialimg[n] = new Image2D
				(3, "touch", true);
		}
		#endregion

		#region "player
		int setcard = 0;
		for(int i = 0;i < 2;i++)
		{
			m_pPlayer[i] = new Player2(i, true);
		}
		#endregion

		imgComcard = new Image2D(5, "back", false);
		
		m_pStageBackimg = null;
		m_pStageNumber = null;
		m_pStageBackimg = new Image2D(3 , "stage", true);
		// Centres the stage image on the screen. The number sprite is offset by (-48, -65) from
		// the same centre.
		nStageBackXpos = GameManager.cx - m_pStageBackimg.getWidth()/2;
		nStageBackYpos = GameManager.cy - m_pStageBackimg.getHeight()/2;
		nStageBackNumXpos = GameManager.cx - 48;
		nStageBackNumYpos = GameManager.cy - 65;
		
		// Shuffle must run before the deal below, because the deal reads arrayCard entries 0 to 51
		// in order.
		Shuffle();

		//26장씩 배분: 22장은 덱, 4장은 오픈
		for (int i=0;i<26;i++)
		{
			// Cards 0 to 21 are stacked into player 0's deck at x 970 with y = 496 - 16*i (card 21
			// lands at y 160). Cards 22 to 25 go to open slots 0 to 3.
			if (i >= 22) //head
			{
				m_pPlayer[0].AddOpenCard(new Card(arrayCard[setcard++], nCardXpos[0,(i-22)], nCardYpos[0,(i-22)] , false, 0, nCardShowYpos[0], 0));
			}
			else	//below
			{
				m_pPlayer[0].AddCloseCard(new Card(arrayCard[setcard++], 970, 496 - 16 * i, true, 0, nCardShowYpos[0], 0));
			}
		}
		
		// Player 1 reads the second half of arrayCard, since setcard continues from 26. Its deck
		// sits at x -70 and steps downward as y = 10 + 16*i.
		for (int i=0;i<26;i++)
		{
			if (i >= 22) 
			{
				m_pPlayer[1].AddOpenCard(new Card(arrayCard[setcard++], nCardXpos[1, (i-22)], nCardYpos[1,(i-22)] , false, 1, nCardShowYpos[1], 0));
			}
			else 
			{
				m_pPlayer[1].AddCloseCard(new Card(arrayCard[setcard++], -70, 10 + 16 * i, true, 1, nCardShowYpos[1], 0));
			}
		}
		// Init runs only after every card of both players has been added.
		for(int i=0; i<2; i++)
			m_pPlayer[i].Init();

		#region "floor"
		// The floor is built after the deal because AddFloorCard takes its two seed cards out of
		// the decks. setBack(true) is applied to the players and to the floor together.
		m_pFloor = new Floor(0);
		AddFloorCard();
		setBack(true);
		#endregion

		for(int i=0;i<2;i++)
		{
			m_pPlayer[i].setFloorCard(m_pFloor);
		}

        for (int i = 0; i < 2; i++)
        {
			// Fonts are created only when missing, so they keep their scale and colour across
			// ReStartGame, which does not touch them.
			if (idFont[i] == null)
			{
				idFont[i] = new MSFont(string.Empty);
				idFont[i].setScale(new Vector2(1.5f, 1.5f));
				idFont[i].setColor(uint.MaxValue);
			}
			if (levelFont[i] == null)
			{
				levelFont[i] = new MSFont(string.Empty);
				levelFont[i].setScale(new Vector2(1.4f, 1.4f));
				// This evaluates to 0xFFFFFF00, compared with 0xFFFFFFFF for the ID font.
				levelFont[i].setColor(uint.MaxValue-65535+65280);
			}
        }

		// The ID label shows the name from PacketSyncInfo when it reports its data is present, and
		// otherwise the stage ID. Nothing is drawn when the chosen string is empty.
		if(PacketSyncInfo.getInstance.IsFbData() == true)
		{
			if(PacketSyncInfo.getInstance.getfbname() != string.Empty)
			{
				idFont[0].drawString(PacketSyncInfo.getInstance.getfbname(), nPlayerIDXpos[0], nPlayerIDYpos[0], exPlane.Anchor.TopCenter).setZ(Image2D.depth);
			}
		}
		else
		{
			if(StageInfo.getInstance.getMyID() != string.Empty)
			{
				idFont[0].drawString(StageInfo.getInstance.getMyID(), nPlayerIDXpos[0], nPlayerIDYpos[0], exPlane.Anchor.TopCenter).setZ(Image2D.depth);
			}			
		}

		levelFont[0].drawString("Level "+MainApp.getInstance.getMyLevel(), nPlayerLevelXpos[0], nPlayerLevelYpos[0], exPlane.Anchor.TopCenter).setZ(Image2D.depth);

		// Enables full painting and starts the stage intro; play and input stay blocked until
		// StageAnidraw clears bReadyStartAni.
		m_bCardDraw = true;
		bReadyStartAni = true;
	}

	/// <summary>
	/// Passes the same back-state flag to both players and to the floor, skipping any that are
	/// null.
	/// </summary>
	public void setBack(bool bBack2)
	{
		for(int i=0;i<2;i++)
		{
			if(m_pPlayer[i] != null)
			{
				 m_pPlayer[i].setBack(bBack2);
			}
		}
		if (m_pFloor != null)
		{
			m_pFloor.setBack(bBack2);
		}
    }

    /// <summary>
    /// The menu is added as a child, so ReStartGame's removeAllChild takes it away along with the
    /// buttons.
    /// </summary>
    public void GameInMenuShow()
    {
        this.addChild(new CtrlGameInMenu(this));
    }
	
	/// <summary>
	/// Rebuilds a fresh round inside the same scene. It frees and recreates the images, buttons,
	/// players and floor, then deals and seeds the floor in the same order as prepare. Fonts, the
	/// tutorial mode and the stage image positions are kept from prepare.
	/// </summary>
	public void ReStartGame()
	{
		m_bCardDraw = false;
		#region "init"
		if (pushimg != null)
		{
			pushimg.destroy();
			pushimg = null;
		}
		for(int n=0;n<5;n++)
		{
			if (Tutorialimg[n] != null)
			{
				Tutorialimg[n].destroy();
				Tutorialimg[n] = null;
			}
		}
		m_bPushDraw = false;
		for(int n=0;n<5;n++)
		{
			m_TutorialTime[n]=0;
			m_bTutorialDraw[n] = false;
			if (Tutorialimg[n] != null)
			{
				Tutorialimg[n].destroy();
				Tutorialimg[n] = null;
			}
		}
		pushimg = new Image2D(3 , "push", true);

        // Every child is removed, so the three buttons below must be added again.
        this.removeAllChild();
		
		this.setBounds(0, 0, GameManager.ASW, GameManager.ASH);
		#endregion
		
		#region "button add"
		CtrlButton theSearchAnyMatchButt = new CtrlButton(nMainMenuXpos[0], nMainMenuYpos[0], new Image2D(3,"bell_normal", true));
		theSearchAnyMatchButt.setNotify(new CtrlNotify(this, 10));
		theSearchAnyMatchButt.setHighlightImage(new Image2D(3,"bell_heat", true));
		this.addChild(theSearchAnyMatchButt);
		
		CtrlButton theMyRecordButt = new CtrlButton(nMainMenuXpos[1], nMainMenuYpos[1], new Image2D(3,"card_deck", true));
		theMyRecordButt.setNotify(new CtrlNotify(this, 20));
		this.addChild(theMyRecordButt);

		CtrlButton theSettingButt = new CtrlButton(GameManager.ASW - DF_PUSH_XPOS, 10, new Image2D(3,"menu", true));
		theSettingButt.setNotify(new CtrlNotify(this, 30));	
		this.addChild(theSettingButt);
		#endregion
		
		#region "background"
		if (imgComcard != null)
		{
			imgComcard.destroy();
			imgComcard = null;
		}
		imgComcard = new Image2D(5, "back", false);
		
		if (m_pStageBackimg != null)
		{
			m_pStageBackimg.destroy();
			m_pStageBackimg = null;
		}
		m_pStageBackimg = new Image2D(3 , "stage", true);
		#endregion
		
		// The new order in arrayCard is ready before the old players are destroyed and the new
		// ones are dealt.
		Shuffle();

        int setcard = 0;

		for(int i = 0;i < 2;i++)
		{
			if(m_pPlayer[i] != null)
			{
				m_pPlayer[i].destroy();
				m_pPlayer[i] = null;
			}
        }
		if(m_pFloor != null)
		{
			m_pFloor.destroy();
			m_pFloor = null;
		}
		// Unlike prepare, the players get the floor before the deal; AddFloorCard still runs only
		// after both decks are filled.
		for(int i = 0;i < 2;i++)
		{
			m_pPlayer[i] = new Player2(i, true);
        }
		m_pFloor = new Floor(0);
		for(int i=0;i<2;i++)
		{
			m_pPlayer[i].setFloorCard(m_pFloor);
		}
		for (int i=0;i<26;i++)
		{
			if (i >= 22) 
			{
				m_pPlayer[0].AddOpenCard(new Card(arrayCard[setcard++], nCardXpos[0,(i-22)], nCardYpos[0,(i-22)] , false, 0, nCardShowYpos[0], 0));
			}
			else
			{
				m_pPlayer[0].AddCloseCard(new Card(arrayCard[setcard++], 970, 496 - 16 * i, true, 0, nCardShowYpos[0], 0));
			}
		}
		
		for (int i=0;i<26;i++)
		{
			if (i >= 22) 
			{
				m_pPlayer[1].AddOpenCard(new Card(arrayCard[setcard++], nCardXpos[1, (i-22)], nCardYpos[1,(i-22)] , false, 1, nCardShowYpos[1], 0));
			}
			else 
			{
				m_pPlayer[1].AddCloseCard(new Card(arrayCard[setcard++], -70, 10 + 16 * i, true, 1, nCardShowYpos[1], 0));
			}
		}
		for(int i=0; i<2; i++)
        {
			m_pPlayer[i].Init();
        }
		#region "floor"
		AddFloorCard();
		setBack(true);
		#endregion
		m_bCardDraw = true;

		bReadyStartAni = true;
	}
    //
    public bool IsGameOverCheck()
    {
        // Reports a pending push state once: a true result also clears it, so a second call
        // returns false.
        if (m_bPushDraw == true)
        {
            m_bPushDraw = false;
            return true;
        }
        return false;
    }
	
	public void cardAniInit()
	{
		this.NowTime = 0;
	}
	//======================================
	public override void release()	// 릴리즈시 마지막으로 실행되는 함수
	{						
		// Frees the fonts, players, floor, children, images and effects. clearEffectAll runs last
		// so that every effect flag is also reset.
		for(int ni = 0; ni < 2; ni++)
		{
			if(idFont[ni] != null)
			{
				idFont[ni].destroy();
			}
		}
		idFont = null;
		for(int ni = 0; ni < 2; ni++)
		{
			if(levelFont[ni] != null)
			{
				levelFont[ni].destroy();
			}
		}
		levelFont = null;
		for(int n = 0; n < 2; n++)
		{
			if(m_pPlayer[n] != null)
			{
				m_pPlayer[n].destroy();

				m_pPlayer[n] = null;
			}
		}
		if(m_pFloor != null)
		{
			m_pFloor.destroy();
			m_pFloor = null;
		}
		this.removeAllChild();

		// Graphics2D.release runs after the children are removed and before the remaining images
		// are destroyed.
		Graphics2D.release();
		
		//카드 이미지
		if (imgComcard != null)
		{
			imgComcard.destroy();
			imgComcard = null;
		}	
		//카드 이미지
		if (pushimg != null)
		{
			pushimg.destroy();
			pushimg = null;
		}
		for(int n=0;n<5;n++)
		{
			if (Tutorialimg[n] != null)
			{
				Tutorialimg[n].destroy();
				Tutorialimg[n] = null;
			}
		}
		if(m_pStageNumber != null)
		{
			m_pStageNumber.destroy();
			m_pStageNumber = null;
		}
		if(m_pStageBackimg != null)
		{
			m_pStageBackimg.destroy();
			m_pStageBackimg = null;
		}
		clearEffectAll();
	}
	//Player check
	public void BringDeckCard()
	{
		// A refill is requested only when player 0 still has deck cards and at least one empty
		// open slot. It also removes the deck hint (index 4).
		if( m_pPlayer[0].m_pCloseCard.Count > 0 &&
			m_pPlayer[0].GetOpenCardCount() < 4 )
		{
			bDeckCardAni[0] = true;
			m_TutorialTime[4]=0;
			m_bTutorialDraw[4] = false;
			if (Tutorialimg[4] != null)
			{
				Tutorialimg[4].destroy();
				Tutorialimg[4] = null;
			}
		}
	}

	/// <summary>
	/// Returns false as soon as either given card value (when above 0) is one step from any open
	/// card of either player according to CheckCard, and returns true when neither value fits any
	/// open card. AddFloorCard uses it to skip deck pairs that would leave no move.
	/// </summary>
	public bool IsCloseOpenCorrectCard(int nCloseCard1, int nCloseCard2) 
	{
		bool bCorrect = false;

		int[] nCloseCard = new int[2];
		nCloseCard[0] = nCloseCard1;
		nCloseCard[1] = nCloseCard2;

		for(int i=0; i < 2; i++)
		{
			for(int j=0; j < 4; j++)
			{
				if(m_pPlayer[i].m_pOpenCard[j] != null)
				{
					for(int k=0; k < 2; k++)
					{
						// A value of 0 or below is skipped, so it can never make the pair count as
						// fitting.
						if(nCloseCard[k] > 0 && CheckCard(nCloseCard[k], m_pPlayer[i].m_pOpenCard[j].idx))
						{
							return bCorrect;
						}
					}
				}
			}
		}
		bCorrect = true;
		return bCorrect;
    }
	//카드재배열
	public bool IsCheckNoCorrectCard()
	{
		bool bCorrect = false;
		// An empty pile means there is still a free place, so no reshuffle is reported.
		if(m_pFloor.GetCardNumber(0) == 0 || m_pFloor.GetCardNumber(1) ==0)
		{
			return bCorrect;
		}
		//각각의 유저
		for(int i=0; i < 2; i++)
		{
			//패가 없으면 바로 카드비교
			if(m_pPlayer[i].GetOpenCardCount() == 4)
			{
				// With all four slots filled, any open card that fits either pile means the player
				// can still move.
				for(int j=0; j < 4; j++)
				{
					//현재 플레이어의 카드와 바닥 카드 비교
					if(m_pPlayer[i].m_pOpenCard[j] != null)
					{
						for(int k=0; k < 2; k++)
						{
							if(m_pFloor.GetCardNumber(k) > 0 && CheckCard(m_pFloor.GetCardNumber(k), m_pPlayer[i].m_pOpenCard[j].idx))
							{
								return bCorrect;
							}
						}
					}
				}	
			}
			else	//오픈 카드가 빈 자리: 덱이 남아 있으면 재배열하지 않는다
			{
				// A player with an empty slot and cards left in the deck can still refill, so this
				// also counts as a possible move.
				if (m_pPlayer[i].m_pCloseCard.Count > 0)
                {
					return bCorrect;
				}
				for(int j=0; j < 4; j++)
				{
					if(m_pPlayer[i].m_pOpenCard[j] != null)
					{
						for(int k=0; k < 2; k++)
						{
							if(m_pFloor.GetCardNumber(k) > 0 && CheckCard(m_pFloor.GetCardNumber(k), m_pPlayer[i].m_pOpenCard[j].idx))
							{
								return bCorrect;
							}
						}
					}
				}
			}
		}

		// Reached only when neither player can move. The card-change sound plays here, and the
		// callers in onPaint then start the floor move effect and set floor state 3.
		bCorrect = true;
		Ctrl.theSoundMgr.playFX(SoundManager.SND_CARDCHANGE);
		return bCorrect;
	}
	//바닥에 들어갈 카드
	public void AddFloorCard()
	{
		int nCenterPlace = 0;
		int nCurValue = 0;
		int[] nCurVal = new int[2];

		// Seeds the floor only when both decks still hold cards. It searches from the top of both
		// decks downward for the first pair in which at least one card fits some open card.
		if(	m_pPlayer[0].m_pCloseCard.Count >0  && 
			m_pPlayer[1].m_pCloseCard.Count >0 )
        {
			// The search starts at each deck's last index; for example, 22 cards in each deck
			// start it at 21 and 21.
			nCurVal[0] = m_pPlayer[0].m_pCloseCard.Count - 1;
			nCurVal[1] = m_pPlayer[1].m_pCloseCard.Count - 1;

			for(int i=0; i < 2; i++)
			{
				if(nCurVal[i] < 0)
				{
					nCurVal[i] = 0;
				}
			}
			// Both indices step down together, clamped at 0. With decks of 5 and 3 the pairs tried
			// are (4,2), (3,1), (2,0), (1,0), (0,0).
			while(IsCloseOpenCorrectCard(m_pPlayer[0].m_pCloseCard[nCurVal[0]].idx, m_pPlayer[1].m_pCloseCard[nCurVal[1]].idx))
			{
				// When both indices reach 0 without a fitting pair, the bottom cards are used
				// anyway.
				if(nCurVal[0] == 0 && nCurVal[1] == 0)
				{
					break;
				}
				for(int i=0; i < 2; i++)
				{
					nCurVal[i]--;
					
					if(nCurVal[i] < 0)
					{
						nCurVal[i] = 0;
					}
				}				
			}
			for(int i=0; i < 2; i++)
			{
				if ( nCurVal[i] >=0 && m_pPlayer[i].m_pCloseCard[nCurVal[i]] != null)
				{
					 // Pile i gets a new card built from the chosen deck card's nCardNum and drawn
					 // at that pile's position; the deck card is then removed.
					 m_pFloor.AddCard(i, new Card (m_pPlayer[i].m_pCloseCard[nCurVal[i]].nCardNum ,nCenterCardXpos[i] ,nCenterCardYpos[i]  ,false, i, nCardShowYpos[i], 0));
					m_pPlayer[i].RemoveCloseCard(nCurVal[i]);
				}
			}
		}
	}

    /// <summary>
    /// The computer is player 1; onPaint sends notification 700 when this reports true.
    /// </summary>
    public bool IsComputerGameOver()
    {
        return m_pPlayer[1].IsGameOver();
	}
	/// <summary>
	/// Calls SetBack with the given flag on every open card of the given player. onPressed passes
	/// true on a miss, and onPaint passes false once the miss time runs out.
	/// </summary>
	public void OpenCardShow(int nPlayerIndex, bool bOpenCardShow)
	{
		if(bOpenCardShow)
		{
			for(int i=0;i<4;i++)
			{
				if(	m_pPlayer[nPlayerIndex] != null && 
					m_pPlayer[nPlayerIndex].m_pOpenCard[i] != null)
				{
					m_pPlayer[nPlayerIndex].m_pOpenCard[i].SetBack(true);
				}
			}
		}
		else
		{
			for(int i=0;i<4;i++)
			{
				if(	m_pPlayer[nPlayerIndex] != null && 
					m_pPlayer[nPlayerIndex].m_pOpenCard[i] != null )
				{
					m_pPlayer[nPlayerIndex].m_pOpenCard[i].SetBack(false);
				}
			}
		}
	}
    /// <summary>
    /// Shows the deck hint while player 0 can refill, and shows slot hint i while open card i has a
    /// pile from CheckFloor. Hints that no longer apply have their image destroyed; onPaint creates
    /// it again when needed.
    /// </summary>
    public void TutorialCheck()
    {
		//덱카드
		if(m_pPlayer[0].m_pCloseCard.Count > 0 && m_pPlayer[0].GetOpenCardCount() < 4)
		{
			m_bTutorialDraw[4] = true;
		}
		else
		{
			m_bTutorialDraw[4] = false;
			if (Tutorialimg[4] != null)
			{
				Tutorialimg[4].destroy();
				Tutorialimg[4] = null;
			}
		}
		// Empty slots also turn their hint off.
		for (int i=0; i<4; i++)
			if (m_pPlayer[0] != null && m_pPlayer[0].m_pOpenCard[i] != null)
		{
			int nCenterPlace = CheckFloor(m_pPlayer[0].m_pOpenCard[i].idx, 0);
			if ((nCenterPlace == 0 || nCenterPlace == 1))
				m_bTutorialDraw[i] = true;
			else
			{
				m_bTutorialDraw[i] = false;
				if (Tutorialimg[i] != null)
				{
					Tutorialimg[i].destroy();
					Tutorialimg[i] = null;
				}
			}

		}
		else
		{
			m_bTutorialDraw[i] = false;
			if (Tutorialimg[i] != null)
			{
				Tutorialimg[i].destroy();
				Tutorialimg[i] = null;
			}
		}

    }
	//------------------------------------------------
	//그림
	public override void onPaint()
	{
		// Each frame runs these steps in order: timers, AI, deck refills, floor and player drawing
		// with put-card results, the push and hint bounces, the effect lifecycles, the stage intro
		// and finally the forwarding of notifications.
		if(!m_bCardDraw)
		{
			base.onPaint();//그리기
			this.procBtnNotification();//입력처리
			return;
		}
		// nTime stays 0 while an intro runs, so the push bounce below also stops during intros.
		float nTime = 0;
		//튜토리얼 이미지 그리기
		if(!bReadyStartAni && !bFloorNotStartAni)
		{
            if (m_bTutorialMode == true)
                TutorialCheck();

			nTime = UnityEngine.Time.deltaTime;
			// The stage clock drives the AI interval checked below.
			StageInfo.getInstance.AddNowTime(nTime);

			// While a miss is active, the miss timer grows; at the limit, player 0's open cards
			// get SetBack(false) and the miss ends, which allows touch again.
			if(PacketSyncInfo.getInstance.IsCardMiss() == true)
			{
				PacketSyncInfo.getInstance.AddMissTime(nTime);
				if(PacketSyncInfo.getInstance.getMissTime() >= PacketSyncInfo.getInstance.getMissLimitTime())
				{
					OpenCardShow(0, false);
					PacketSyncInfo.getInstance.InitMissTime();
					PacketSyncInfo.getInstance.SetCardMiss(false);
				}
			}
		}

		//AI
		if(StageInfo.getInstance.GetNowTime() >= StageInfo.getInstance.GetAiTime())
		{
			// The clock is reset even when an intro blocks the AI move, so the AI waits a full
			// interval after each check.
			StageInfo.getInstance.InitNowTime();
			if(!bFloorNotStartAni && !bReadyStartAni)
			{
				ComputerAICheck();
			}
		}

		//이미지 타입/카드 변경 처리
		DeckCardProcessDraw();

		//카드
		bool bset = false;
		int nCenterPlace = 2;
		// When the floor reports its draw is done, its cards are deleted and either the computer's
		// game-over scene (700) is requested or the second start intro begins.
		if (m_pFloor.draw())
        {
			m_pFloor.DeleteCard();
			if (IsComputerGameOver())
            {
                nNotificationID = 700;
            }
			else
            {
				bFloorNotStartAni = true;
			}
        }

		//상대편 카드 첫번째 temp
		for(int i=0; i < 2; i++)
		{
			if(bset)
				continue;

			//상대방 패그리기
			if(m_pPlayer[i].draw() == true)
			{
				// draw() returning true means the player has a put card to settle; draw2() runs in
				// both branches.
				m_pPlayer[i].draw2();
				if(m_pPlayer[i].GetPutCard() != null  )
				{
					switch(m_pPlayer[i].GetPutCard().m_nPrevState)
					{
					// A miss card finishes on the pile stored in its nCenterPlace, where the X
					// effect is played.
					case Card.CARDANI_OPEN_CARD_KILL_MOVE :
						bShowXCardAni[m_pPlayer[i].GetPutCard().nCenterPlace] = true;
						m_pPlayer[i].InitPutCard(true);
						break;
					case Card.CARDANI_CENTER_MOVE :
						// The pile is checked again on arrival, because the other player may have
						// changed the floor while this card was moving.
						nCenterPlace = CheckFloor(m_pPlayer[i].GetPutCard().idx ,i);
						// No pile fits any more: the X effect plays and the open card in the
						// card's hand slot is set to the miss state.
						if(nCenterPlace == 2)
						{
							int nHandCardNum = m_pPlayer[i].GetPutCard().m_nHandCard;
							bShowXCardAni[m_pPlayer[i].GetPutCard().nCenterPlace] = true;
							m_pPlayer[i].InitPutCard(true);
							if(m_pPlayer[i].m_pOpenCard[nHandCardNum] != null)
							{
								m_pPlayer[i].m_pOpenCard[nHandCardNum].setState(Card.CARDANI_OPEN_CARD_MISS);
							}
						}
						else 
						{
							// The card snaps to the chosen pile, and a copy keeping its number,
							// position and back state is added to that pile.
							int nOpponent = nCenterPlace;
							m_pPlayer[i].GetPutCard().SetPos(nCenterCardXpos[nOpponent],nCenterCardYpos[nOpponent],true);
							nCenterPlace = nOpponent;
							m_pFloor.AddCard(nCenterPlace, new Card (m_pPlayer[i].GetPutCard().nCardNum ,m_pPlayer[i].GetPutCard().m_nXpos ,m_pPlayer[i].GetPutCard().m_nYpos  ,m_pPlayer[i].GetPutCard().bBack, i, m_pPlayer[i].GetPutCard().m_nCardPos, 0));

							int nPutHandCard = m_pPlayer[i].GetPutCard().m_nHandCard;
							m_pPlayer[i].InitPutCard(true);
							// The hand slot is released after the put card is cleared, using the
							// slot index saved beforehand.
							m_pPlayer[i].InitPutFloorHand(nPutHandCard);

							// Both players' show cards are removed, since the pile tops have
							// changed.
							for(int j=0; j < 2; j++)
							{
								m_pPlayer[j].ReomveShowCard();
							}
			
							// Only player 0 running out triggers the push prompt.
							if(m_pPlayer[i].IsGameOver() && i == 0)
							{
								m_bPushDraw = true;
							}
							// The computer refills automatically through bDeckCardAni[1]; player 0
							// refills only through BringDeckCard.
							if(i == 1 && m_pPlayer[1].m_pCloseCard.Count > 0 && m_pPlayer[1].GetOpenCardCount() < 4)
							{													
								bDeckCardAni[1] = true;
							}
						
							// After every placement, a floor with no possible moves starts the
							// floor move effect and sets floor state 3.
							if(	IsCheckNoCorrectCard())
							{
								bFloorCardMoveAni = true;
								m_pFloor.SetCardState(3);
							}
						}
						break;
					// The stall check also runs when the put card was in the no-deck state, before
					// the put card is cleared.
					case Card.CARDANI_NO_CARD_DECK_MOVE :
						if(IsCheckNoCorrectCard())
						{
							bFloorCardMoveAni = true;
							m_pFloor.SetCardState(3);
						}
						m_pPlayer[i].InitPutCard(true);
						break;
					default :
						break;
					}
				}
			}
            else
            {
				m_pPlayer[i].draw2();
			}
		}

		// The opponent's card back is drawn flipped at (10, 10) on every full frame.
		imgComcard.drawFlipY(10,10, true);

		// The base paint runs after the cards and before the push prompt, the hints and the
		// effects.
		base.onPaint();//그리기

		if(m_bPushDraw)
		{
			// Over each 0.6 s cycle the image rises 4 pixels every 0.05 s to -20 and then falls
			// back; for example, at m_PushTime 0.12 it is drawn at y 370 - 8 = 362.
			m_PushTime += nTime;
            if (m_PushTime > 0.6f)
            {
                m_PushTime = 0;
            }
            if (m_PushTime < 0.3f)
            {
                if (m_PushTime < 0.05f)
                {
					pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS);
                }
                else if (m_PushTime < 0.1f)
                {
					pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS - 4);
				}
                else if (m_PushTime < 0.15f)
                {
					pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS - 8);
                }
                else if (m_PushTime < 0.2f)
                {
					pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS - 12);
                }
                else if (m_PushTime < 0.25f)
                {
					pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS - 16);
                }
                else if (m_PushTime < 0.3f)
                {
					pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS - 20);
                }
            }
            else if (m_PushTime < 0.35f)
            {
				pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS - 20);
            }
            else if (m_PushTime < 0.4f)
            {
				pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS - 16);
            }
            else if (m_PushTime < 0.45f)
            {
				pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS - 12);
            }
            else if (m_PushTime < 0.5f)
            {
				pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS - 8);
            }
            else if (m_PushTime < 0.55f)
            {
				pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS - 4);
            }
            else if (m_PushTime < 0.6f)
            {
				pushimg.draw(DF_PUSH_XPOS, DF_PUSH_YPOS);
            }
		}
		// Hints advance on the raw frame delta, using the same 0.6 s rise-and-fall pattern as the
		// push image at their own positions.
		if(!bReadyStartAni && !bFloorNotStartAni)
		{
			for(int n=0;n<5;n++)
			{
				if(m_bTutorialDraw[n])
				{
					m_TutorialTime[n] += UnityEngine.Time.deltaTime;


					if (Tutorialimg[n] == null)
					{
						Tutorialimg[n] = new Image2D
						(3, "touch", true);
					}
					if (m_TutorialTime[n] > 0.6f)
					{
						m_TutorialTime[n] = 0;
					}
					// Z is set on every frame before drawing.
					Tutorialimg[n].setZ(1.89f);
					if (m_TutorialTime[n] < 0.3f)
					{
						if (m_TutorialTime[n] < 0.05f)
						{
							Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]);
						}
						else if (m_TutorialTime[n] < 0.1f)
						{
							Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]-4);
						}
						else if (m_TutorialTime[n] < 0.15f)
						{
							Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]-8);
						}
						else if (m_TutorialTime[n] < 0.2f)
						{
							Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]-12);
						}
						else if (m_TutorialTime[n] < 0.25f)
						{
							Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]-16);
						}
						else if (m_TutorialTime[n] < 0.3f)
						{
							Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]-20);
						}
					}
					else if (m_TutorialTime[n] < 0.35f)
					{
						Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]-20);
					}
					else if (m_TutorialTime[n] < 0.4f)
					{
						Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]-16);
					}
					else if (m_TutorialTime[n] < 0.45f)
					{
						Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]-12);
					}
					else if (m_TutorialTime[n] < 0.5f)
					{
						Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]-8);
					}
					else if (m_TutorialTime[n] < 0.55f)
					{
						Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]-4);
					}
					else if (m_TutorialTime[n] < 0.6f)
					{
						Tutorialimg[n].draw(nTutorialXpos[n],nTutorialYpos[n]);
					}
				}
			}
		}
		//넘기기 효과
		for(int i=0; i < 2; i++)
		{
			// The effect is created only once while the flag is set; it starts after 0.1 s and
			// plays without looping.
			if(bShowCardAni[i])
			{
				if(ShowCard[i] == null)
				{
					ShowCard[i] = new EffectParticle("crab");
					ShowCard[i].setStartDelay(0.1f);
					ShowCard[i].setPosition(nCenterCardXpos[i] + 43, nCenterCardYpos[i] + 65);
					ShowCard[i].play(false);
				}
			}
			if(ShowCard[i] != null)
			{
				if(!ShowCard[i].isPlay())
				{
					bShowCardAni[i] = false;
					ShowCard[i].destroy();
					ShowCard[i] = null;
					// The computer's end is also checked when a pile effect finishes, which sends
					// scene 700.
					if(IsComputerGameOver())
					{
						UnityEngine.Debug.Log("IsComputerGameOver() CALL!!");
						nNotificationID = 700;
					}
				}
			}
			//X표시 효과
			if(bShowXCardAni[i])
			{
				// The miss sound plays only once, when the X effect is created.
				if(ShowXCard[i] == null)
				{
					//소리
					Ctrl.theSoundMgr.playFX(SoundManager.SND_MISS);
					ShowXCard[i] = new EffectParticle("miss");
					ShowXCard[i].setPosition(nCenterCardXpos[i] + 43, nCenterCardYpos[i] + 65);
					ShowXCard[i].play(false);
				}
			}
			if(ShowXCard[i] != null)
			{
				if(!ShowXCard[i].isPlay())
				{
					bShowXCardAni[i] = false;
					ShowXCard[i].destroy();
					ShowXCard[i] = null;
				}
			}
		}
		//카드 재배치
		if(bFloorCardMoveAni)
		{
			// Before the floor move effect starts, any pile and X effects still running are
			// destroyed and their flags are cleared.
			if(FloorCardMoveEff == null)
			{
				for(int i=0; i < 2; i++)
				{
					if(ShowCard[i] != null)
					{
						bShowCardAni[i] = false;
						ShowCard[i].destroy();
						ShowCard[i] = null;
					}
					if(ShowXCard[i] != null)
					{
						bShowXCardAni[i] = false;
						ShowXCard[i].destroy();
						ShowXCard[i] = null;
					}
				}
				FloorCardMoveEff = new EffectParticle("no_card");
				FloorCardMoveEff.play(false);
			}
		}
		if(FloorCardMoveEff != null)
		{
			if(!FloorCardMoveEff.isPlay())
			{
				bFloorCardMoveAni = false;
				FloorCardMoveEff.destroy();
				FloorCardMoveEff = null;
			}
		}
		//이기는 이펙트
		if(bWinAni)
		{
			if(WinEff == null)
			{
				WinEff = new EffectParticle("win");
				WinEff.play(false);
			}
		}
		if(WinEff != null)
		{
			if(!WinEff.isPlay())
			{
				bWinAni = false;
				WinEff.destroy();
				WinEff = null;
			}
		}
		//지는 이펙트
		if(bMissAni)
		{
			if(MissEff == null)
			{
				//소리
				Ctrl.theSoundMgr.playFX(SoundManager.SND_MISS);
				MissEff = new EffectParticle("miss");
				MissEff.play(false);
			}
		}
		if(MissEff != null)
		{
			if(!MissEff.isPlay())
			{
				bMissAni = false;
				MissEff.destroy();
				MissEff = null;
			}
		}
		//시작 이펙트
		StageAnidraw();
		
		//절처리
		this.procBtnNotification();
	}
	//-------------------------------------
	//두명의 플레이어의 덱카드가 이미지도 변경하고 처리함.
	void DeckCardProcessDraw()
	{
		// A set flag creates the player's deck effect if needed and plays it. ChangeOpenCard then
		// runs in the same frame and clears the flag, so each request refills once, while the
		// effect object lives until isPlay() turns false.
		for(int i=0; i < 2; i++)
		{
			if(bDeckCardAni[i])
			{
				if(DeckCard[i] == null)
				{
					if(i ==0)
                    {
						DeckCard[i] = new EffectParticle("my_deck_ani");
					}
					else
                    {
						DeckCard[i] = new EffectParticle("other_deck_ani");
					}
				}
				// If a request arrives while the previous effect still exists, that same effect is
				// played again rather than a new one created.
				DeckCard[i].play(false);
			}
			if(DeckCard[i] != null)
			{
				// Both branches do the same work for players 1 and 0.
				if(i ==1)
				{
					if(bDeckCardAni[i])
					{
						//애니메이션에 따라 실행0되는 부분
						bDeckCardAni[i] = false;
						//덱카드 개수체크 후 덱카드 가져오기(*순서도 중요*)
						m_pPlayer[i].ChangeOpenCard();
					}
				}
				else
					//애니메이션에 따라 실행0되는 부분
					if(bDeckCardAni[i])
				{
					bDeckCardAni[i] = false;
					//덱카드 개수체크 후 덱카드 가져오기(*순서도 중요*)
					m_pPlayer[i].ChangeOpenCard();
				}
				if(!DeckCard[i].isPlay())
				{
					DeckCard[i].destroy();
					DeckCard[i] = null;
				}
			}
		}
	}
	/// <summary>
	/// Runs the stage intro while bReadyStartAni is set, or otherwise the second start effect while
	/// bFloorNotStartAni is set. Either one ends with setBack(false), which ends the flag's block
	/// on play and input.
	/// </summary>
	void StageAnidraw()
	{
		if(bReadyStartAni)
		{
			int nAlpha = 255;
			float nTime = UnityEngine.Time.deltaTime;
			StageAniTime += nTime;
			// The image is fully opaque for the first 0.5 s; after that, alpha comes from
			// GetMoveXpos(255, 0, elapsed - 0.5, 0.5).
			if(StageAniTime > 0.5)
			{
				nAlpha = BKUtility.getInstance.GetMoveXpos(255, 0 ,StageAniTime- 0.5f ,0.5f);
			}
			// Once alpha is 0, the stage images are destroyed and the start effect takes over.
			if(nAlpha!=0)	//이미지가 사라기기 전에 Matrix를 적용시키는데 해상도 조절시 바로 풀고 돌아오기 때문에 이상하게 크게 보일수 있어서 바로 옮겨둠.
			{
				if(m_pStageBackimg != null)
				{
					m_pStageBackimg.setAlpha255(nAlpha);
					m_pStageBackimg.draw(nStageBackXpos, nStageBackYpos).setZ(1.89f);
				}
				if(m_pStageNumber != null)
                {
					m_pStageNumber.setAlpha255(nAlpha);
					// Stages 1 to 9 are moved 24 pixels right of the two-digit position.
					if(StageInfo.getInstance.GetNowStage() < 10)
					{
						m_pStageNumber.draw((int)(nStageBackNumXpos+24) ,(int)nStageBackNumYpos ,1.88f);
					}
					else
					{
						m_pStageNumber.draw((int)nStageBackNumXpos ,(int)nStageBackNumYpos ,1.88f);
					}
                }
			}
			else
            {
				if(m_pStageNumber != null)
				{
					m_pStageNumber.destroy();
					m_pStageNumber = null;
				}
				if(m_pStageBackimg != null)
				{
					m_pStageBackimg.destroy();
					m_pStageBackimg = null;
				}				
				if(ReadyStartEff == null)
				{
					Ctrl.theSoundMgr.playFX(SoundManager.SND_START);//소리
					ReadyStartEff = new EffectParticle("ready_start");
					ReadyStartEff.play(false);
				}
				if(ReadyStartEff != null)
				{
					if(!ReadyStartEff.isPlay())
					{
						bReadyStartAni = false;
						ReadyStartEff.destroy();
						ReadyStartEff = null;
						// The intro ends only when the start effect finishes, and setBack(false)
						// runs once.
						setBack(false);
					}
				}
			}
		}
		else if(bFloorNotStartAni)
		{
			// The second intro has no fade and only plays its own sound and effect.
			if(ReadyStartEff == null)
			{
				Ctrl.theSoundMgr.playFX(SoundManager.SND_START2);//소리
				ReadyStartEff = new EffectParticle("ready_start2");
				ReadyStartEff.play(false);
			}
			if(ReadyStartEff != null)
			{
				if(!ReadyStartEff.isPlay())
				{
					bFloorNotStartAni = false;
					ReadyStartEff.destroy();
					ReadyStartEff = null;
					setBack(false);
				}
			}
		}

	}
	//버튼 호출
	void procBtnNotification()
	{
		// Any ID of 0 or above, such as 700 set in onPaint, is handed to MainApp as the next scene
		// and then cleared to -1, so each one is sent only once.
		if( nNotificationID < 0 )
			return;
		
		MainApp.getInstance.nScene = nNotificationID;
		
		nNotificationID = -1;
	}
	//바닥 카드와 숫자가 1 차이 나는 카드인지 체크한다.
	public bool CheckCard(int nFloorCard, int nHandCard)
	{
		// Returns true when the hand value is one above or one below the floor value, with
		// wrapping: a floor value of 13 accepts 12 or 1, and a floor value of 1 accepts 2 or 13.
		// Callers pass the card idx values.
		bool bCheckCardKind = false;
		//중앙에 있는 카드가 1 혹은 13일경우 따로 체크한다.
		int nPlusCard = nFloorCard + 1;
		// Only 14 and 0 wrap; other out-of-range values are compared as they are, so a floor value
		// of 0 accepts only 1.
		if(nPlusCard == 14)
		{
			nPlusCard = 1;
		}
		int nMinCard = nFloorCard - 1;
		if(nMinCard == 0)
		{
			nMinCard = 13;
		}
		
		if(nHandCard == nPlusCard || nHandCard == nMinCard)
		{
			bCheckCardKind = true;
		}		
		return bCheckCardKind;
	}
	//카드를 놓을수 있는지 없는지 체크 후 놓을수 있으면 중앙 좌표값을 반환
	public int CheckFloor(int nCardNum, int nPlayerKind)
	{
		// Returns pile 0 or 1 where the card may go, or 2 when it has no place.
		int nCenterPlace = 2;
		//내가 꼴찌인데 바닥에 내카드와 숫자가 맞는 카드가 없을때 컴퓨터 카드를 가지고온다.
		//바닥에 카드가 깔려있지 않아도 게임이 종료되었으니 상대방 카드를 가지와야한다.
		bool bLastLoser = false;
		// The last-loser mode applies when either pile is empty and no player is out of cards.
		if(m_pFloor.GetCardNumber(0) == 0 || m_pFloor.GetCardNumber(1) ==0) //
		{
			//바닥이 비어있으면	//
			bLastLoser = true;
		}
		// Any player out of cards turns that mode off again.
		for(int i=0; i < 2; i++)
		{
			if(m_pPlayer[i] != null && m_pPlayer[i].IsGameOver() == true)
			{
				bLastLoser = false;
			}
		}
		//내카드 체크
		//라스트로져체크
		if(bLastLoser)
		{
			// In that mode only the player's own pile is considered: the card goes there when it
			// is empty or when CheckCard accepts it; otherwise the result is 2.
			if(m_pFloor.GetCardNumber(nPlayerKind) == 0)
			{
				nCenterPlace = nPlayerKind;
				return nCenterPlace;
			}
			if(CheckCard(m_pFloor.GetCardNumber(nPlayerKind), nCardNum))
            {
				nCenterPlace = nPlayerKind;
				return nCenterPlace;
			}
		}
		else
		{
			//게임끝난 바닥
			if(m_pFloor.GetCardNumber(0) == 0 && m_pFloor.GetCardNumber(1) == 0)
			{
				// When both piles are empty the player's own pile is used.
				nCenterPlace = nPlayerKind;
				return nCenterPlace;
			}
			//게임이 끝나지 않은 바닥에 비어 있으면
			for(int k=0; k < 2; k++)//넣을 필요는 없지만 앞뒤로 방어차원에서 명시
			{
				// When one pile is empty it is used, even if the card does not fit there.
				if(m_pFloor.GetCardNumber(k) == 0)
				{
					nCenterPlace = k;
					return nCenterPlace;
				}
			}
				//내 카드와 바닥카드가 맞는지?
				for(int k=0; k < 2; k++)//넣을 필요는 없지만 앞뒤로 방어차원에서 명시
				{
					// Pile 0 is tried first, so with piles 7 and 9 a card of 8 goes to pile 0.
					// With piles 5 and 9, a card of 10 goes to pile 1.
					if(CheckCard(m_pFloor.GetCardNumber(k), nCardNum))
					{
						nCenterPlace = k;
						return nCenterPlace;
					}
				}
		}
		return nCenterPlace;
	}
	
	
	//컴퓨터가 할때
	public void ComputerAICheck()
    {
        // Tries the computer's open slots 0 to 3 in order. The first card that CheckFloor places
        // on a pile is sent there with its pile effect requested, so at most one card moves per AI
        // interval.
        for (int j = 0; j < 4; j++)
        {
            if (m_pPlayer[1] != null)
            {
				if (m_pPlayer[1].m_pOpenCard[j] != null) 
				{
					{
						int nCenterPlace = CheckFloor(m_pPlayer[1].m_pOpenCard[j].idx, 1);
						switch(nCenterPlace)
						{
						case 0 :
							m_pPlayer[1].SetPutCard(j);

							m_pPlayer[1].GetPutCard().setCenterPlace(nCenterPlace);
							m_pPlayer[1].m_pOpenCard[j].setCenterPlace(nCenterPlace);
							m_pPlayer[1].m_pOpenCard[j].setState(Card.CARDANI_CENTER_MOVE);

							//쓰러질때 이펙트 처리...
							bShowCardAni[nCenterPlace] = true;
							
							// The method returns after one move, so later slots are not checked
							// until the next interval.
							return;
						case 1 :
							m_pPlayer[1].SetPutCard(j);

							m_pPlayer[1].GetPutCard().setCenterPlace(nCenterPlace);
							m_pPlayer[1].m_pOpenCard[j].setCenterPlace(nCenterPlace);
							m_pPlayer[1].m_pOpenCard[j].setState(Card.CARDANI_CENTER_MOVE);

							//쓰러질때 이펙트 처리...
							bShowCardAni[nCenterPlace] = true;
							return;
						default :
							break;
						}//end switch
					}
				}
            }
        }
    }
	//-------------------------------------
	//카드를 놓을 수 있는지 검사
	public override bool onPressed(int px, int py)
	{
		// Touches are taken and ignored during either intro.
		if(bReadyStartAni || bFloorNotStartAni)
			return true;
		
		// Touches are also ignored while a miss is active, until onPaint ends it.
		if(PacketSyncInfo.getInstance.IsCardMiss() == true)
		   return true;

		for(int j=0;j < 4;j++)
		{
			// Only the first open slot hit by the touch is handled, and touching it removes that
			// slot's hint.
			if(m_pPlayer[0] != null && m_pPlayer[0].m_pOpenCard[j] != null && m_pPlayer[0].m_pOpenCard[j].IsTouch(px, py))
			{
				m_TutorialTime[j]=0;
				m_bTutorialDraw[j] = false;
				if (Tutorialimg[j] != null)
				{
					Tutorialimg[j].destroy();
					Tutorialimg[j] = null;
				}
				// Touch placement uses the same CheckFloor rule as the AI, with player 0's own
				// pile being pile 0.
				int nCenterPlace = CheckFloor(m_pPlayer[0].m_pOpenCard[j].idx, 0);
				switch(nCenterPlace)
				{
				case 0 :
					m_pPlayer[0].SetPutCard(j);

					m_pPlayer[0].GetPutCard().setCenterPlace(nCenterPlace);
					m_pPlayer[0].m_pOpenCard[j].setCenterPlace(nCenterPlace);
					m_pPlayer[0].m_pOpenCard[j].setState(Card.CARDANI_CENTER_MOVE);

					//쓰러질때 이펙트 처리...
					bShowCardAni[nCenterPlace] = true;
		
					break;
				case 1 :
					m_pPlayer[0].SetPutCard(j);

					m_pPlayer[0].GetPutCard().setCenterPlace(nCenterPlace);
					m_pPlayer[0].m_pOpenCard[j].setCenterPlace(nCenterPlace);
					m_pPlayer[0].m_pOpenCard[j].setState(Card.CARDANI_CENTER_MOVE);

					//쓰러질때 이펙트 처리...
					bShowCardAni[nCenterPlace] = true;

					break;
				case 2 :
					//짝이 맞지 않는 패를 터치하면 미스: 미스 시간 동안 내 카드를 뒤집는다.
					OpenCardShow(0, true);
									
					// The miss blocks further touches until the miss time in PacketSyncInfo runs
					// out in onPaint.
					PacketSyncInfo.getInstance.SetCardMiss(true);
					
					m_pPlayer[0].SetPutCard(j);
					
					int nNextValue;
					// On a miss, the card's setState return value is stored as the put's centre place,
					// which later picks the pile for the X effect.
					nNextValue = m_pPlayer[0].m_pOpenCard[j].setState(Card.CARDANI_OPEN_CARD_KILL_MOVE);
					m_pPlayer[0].GetPutCard().setCenterPlace(nNextValue);
					break;
				default :
					break;
				}
				// A touch on an open card is always reported as handled, even when nothing moves.
				return true;
			}
		}		
		// Touches outside the open cards go to the base control, so the buttons can receive them.
		return base.onPressed(px, py);
	}
	//-------------------------------------
	public override bool onDragged(int px, int py)
	{
		return base.onDragged(px, py);
	}
	//-------------------------------------
	public override bool onReleased(int px, int py)
	{
		// Releases are likewise taken and ignored during either intro.
		if(bReadyStartAni || bFloorNotStartAni)
			return true;
		return base.onReleased(px, py);
	}
	//-------------------------------------	
}
