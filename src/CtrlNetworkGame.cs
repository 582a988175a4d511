/*
 * Runs one round of a two-player card game scene, either against a remote player or against a
 * local computer opponent (AI mode). Each player is dealt 26 cards: four face-up hand cards and 22
 * in a closed pile. A hand card fits one of two floor piles when its idx is one above or below
 * that pile's number, with 13 and 1 counting as neighbours. In network mode each move is sent with
 * MainApp.net.Talk and applied only when NetCheck takes the matching message off MainApp.netMsgs
 * during onPaint; in AI mode the same handlers are called directly. The room master, chosen in the
 * constructor by RID, sends the shuffle seed that every client deals from, and onPaint drives the
 * timers, auto-play, effects and message intake each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CtrlNetworkGame : CtrlScene {

	/// <summary>
	/// DF_PUSH_XPOS is used as the menu button's offset from the right screen edge. The push image
	/// in onPaint is drawn at 120,370, the same numbers as DF_PUSH_XPOS and DF_PUSH_YPOS, but
	/// written as literals, so changing these constants does not move that image.
	/// </summary>
	public const int DF_MY_RING = 0;
	public const int DF_CARD_DECK = 1;
	public const int DF_COM_RING = 2;
	public const int DF_PUSH_XPOS = 120;
	public const int DF_PUSH_YPOS = 370;
	public int nTest;
	/// <summary>
	/// Set once in the constructor. nMiniRID is the smaller of the two players' RIDs, and nOtherID
	/// is the opponent's RID; in AI mode both are p1.RID.
	/// </summary>
	public int nMiniRID;
	public int nOtherID;

	/// <summary>
	/// These values travel as plain ints in Talk calls and are cast back in OnNetMessage, so every
	/// client must share the same numbering. Renumbering or reordering an entry changes what the
	/// other side sees.
	/// </summary>
	public enum MSG_TYPE {
		READY = 0,
		CARD_SHUFFLE = 1 ,
		HAND_CARD_TOUCH = 2,
		DECK_CARD = 3,
		FLOOR_ADD_CARD = 4,
		RESULT_POPUP = 5,
		
		RE_READY = 6,
		RE_GAME_REQUST = 7,
		
		FORMATION = 8,
		
		MOVEFOCUS = 9,
		NEXTFOCUS = 10,
		CLEARFOCUS = 11,
		
		LEFTTIME = 12,
		
		MOVE = 13,
		
		QUIT = 14,
	    EXPIRED = 15,
	    SKIP_TURN = 16

	}
	
	/// <summary>
	/// Sent as an int in the third Talk argument by QuitGame(QUIT_TYPE). NO_DIALOG is -1 so it is
	/// the default ReportGameResult argument; the entries after GIVEUP take consecutive values
	/// starting at 1.
	/// </summary>
	public enum QUIT_TYPE {
		NO_DIALOG = -1,
		GIVEUP = 0,
		DICONNECT,
		NO_GAME,
		CHECKMATE,
		TIMEOUT,
		STALEMATE_NOMOVE,
		STALEMATE_IDLE,
		STALEMATE_NOARM,
	}

	/// <summary>
	/// IsConnected reads these types: the game counts as a networked pair only when one slot is
	/// LOCAL and the other is REMOTE.
	/// </summary>
	public enum PLAYER_TYPE {
		LOCAL = 0,
		REMOTE,
		NONE,
	}
	
	/// <summary>
	/// Static, so the value outlives a scene instance and is shared by all of them. RESULT_POPUP,
	/// QUIT and the show-open timeout in onPaint all clear it, and RE_GAME_REQUST is handled only
	/// while it is false.
	/// </summary>
	public static bool m_bGameStart = false;
	/// <summary>
	/// While set, NetCheck holds back game messages, and onPaint clears it once the move, draw or
	/// floor animation that set it has resolved. A path that sets it and never reaches one of those
	/// clears would stall the message queue.
	/// </summary>
	public bool m_bHandCardTouch_Lock;

	private void InitHanCardTouchLock()
	{
		m_bHandCardTouch_Lock = false;
	}

	public void SetHandCardTouchLock()
	{
		m_bHandCardTouch_Lock = true;
	}
	
	public bool IsHandCardLock()
	{
		return m_bHandCardTouch_Lock;
	}

	/// <summary>
	/// Both start as LOCAL, so IsConnected stays false until code elsewhere marks one slot REMOTE.
	/// </summary>
	public static PLAYER_TYPE player1 = PLAYER_TYPE.LOCAL;
	public static PLAYER_TYPE player2 = PLAYER_TYPE.LOCAL;

	/// <summary>
	/// The constructor reads p1.RID, and p2.RID in network mode, so these must be assigned before
	/// the scene object is created.
	/// </summary>
	public static player p1;
	public static player p2;
	public static player pOther;

	
	private bool IsConnected()
	{
		// True for exactly the two mixed cases (LOCAL/REMOTE in either order); two LOCAL or two
		// REMOTE slots, or any NONE, give false.
		return ((player1 == PLAYER_TYPE.LOCAL && player2 == PLAYER_TYPE.REMOTE)
			|| (player2 == PLAYER_TYPE.LOCAL && player1 == PLAYER_TYPE.REMOTE));
	}
	
	private void ReportGameResult(bool bPlayer1Win, QUIT_TYPE type = QUIT_TYPE.NO_DIALOG)
	{
	}

	
	/// <summary>
	/// Ignored in AI mode. For GIVEUP, player 1 is reported as winner unless the RID that gave up
	/// is p1's. For DICONNECT, a result is reported only when the leaving RID belongs to a slot
	/// marked REMOTE. The other quit types do nothing here.
	/// </summary>
	public void OnOpponentQuit(int RID, QUIT_TYPE nAction)
	{
		if(PacketSyncInfo.getInstance.IsAiMode())
			return;

		switch (nAction)
		{
		case QUIT_TYPE.GIVEUP:
			// Example: if p1.RID is 10 and RID 10 gave up, bPlayer1Win is false; if RID 25 gave
			// up, it is true.
			ReportGameResult(p1.RID == RID ? false : true, nAction);
			break;

		case QUIT_TYPE.DICONNECT:
			if (player1 == PLAYER_TYPE.REMOTE && p1.RID == RID)
			{
				ReportGameResult(false);
			}
			else if (player2 == PLAYER_TYPE.REMOTE && p2.RID == RID)
			{
				ReportGameResult(true);
			}
			break;
		}
	}
	
	/// <summary>
	/// Sends QUIT with this client's RID only when the network reports a connection; in AI mode
	/// nothing is sent.
	/// </summary>
	public void QuitGame()
	{

		if(PacketSyncInfo.getInstance.IsAiMode() == true)
			return;

		if (MainApp.net.isConnected())
		{
			MainApp.net.Talk((int)MSG_TYPE.QUIT, MainApp.my.RID);
		}
	}

	/// <summary>
	/// Carries the quit reason as the third parameter. Unlike the overload above, it does not check
	/// isConnected before calling Talk.
	/// </summary>
	public void QuitGame(QUIT_TYPE nAction)
	{
		
		if(PacketSyncInfo.getInstance.IsAiMode() == true)
			return;

        MainApp.net.Talk((int)MSG_TYPE.QUIT, MainApp.my.RID, (int)nAction);
	}

	/// <summary>
	/// Applies one queued message. Most cases recheck m_bResultPopup or IsShffleSend, because a
	/// late or repeated message can still arrive after the round has ended or the shuffle is
	/// already done.
	/// </summary>
	public void OnNetMessage(csNetwork.typeNotify r)
	{
        Debug.Log("OnNetMessage:type=" + (MSG_TYPE)r.nNotifyType + ":p1=" + r.nParam1 + ":p2=" + r.nParam2 + "Count = " + MainApp.getInstance.netMsgs.Count);
		
		// A NullReferenceException inside any case is logged and swallowed; NetCheck has already
		// dequeued the message, so it is not retried.
		try 
		{
		switch ((MSG_TYPE)r.nNotifyType)
		{
		
             // READY is counted only until a shuffle has been sent or received. nParam1 is the
             // sender's RID, because InitReadySend passes MainApp.my.RID.
             case MSG_TYPE.READY:
                        if( PacketSyncInfo.getInstance.IsShffleSend() == false )
                        {

						PacketSyncInfo.getInstance.IncrementReadyCount();
                       // When the count reaches 2, the room master picks a seed in 0..999 and
                       // sends CARD_SHUFFLE without a second parameter. Receivers then see nParam2
                       // as not 1, so they take the first-entry path with the layout swap.
                       if (m_bRoomMaster == true && PacketSyncInfo.getInstance.getReadyCount() == 2 && PacketSyncInfo.getInstance.IsShffleSend() == false)
                        {
                            int RandomSeed = UnityEngine.Random.Range(0, 1000);
	                        if(PacketSyncInfo.getInstance.IsAiMode() == false)
    	                        MainApp.net.Talk((int)MSG_TYPE.CARD_SHUFFLE, RandomSeed);
                        }
                        else if(PacketSyncInfo.getInstance.getReadyCount() == 2 && PacketSyncInfo.getInstance.IsShffleSend() == false && MainApp.my.RID != r.nParam1)
                        {
                            InitReadySend();
                        }
					}

                    break;

             // Counts rematch requests while no game is running. Each side's request adds one, so
             // a count of 2 means both sides asked.
             case MSG_TYPE.RE_GAME_REQUST:

                if(m_bGameStart == false)
                {
				{
                     PacketSyncInfo.getInstance.IncrementRequestCount();
                     Debug.Log("Receive Server RE_GAME_REQUST RECEIVE!! nRequestCount = " + PacketSyncInfo.getInstance.getRequestCount() + "m_bRoomMaster = "+m_bRoomMaster);
                        // Only a request from the other player can move this client to scene 5678,
                        // and only while the current scene is 1; the master at count 2 skips this
                        // and goes on to find a rematch.
                        if (MainApp.my.RID != r.nParam1)
				        {

                            if (m_bRoomMaster == true && PacketSyncInfo.getInstance.getRequestCount() == 2)
						    {
						    }
                            else
                            {
                                Debug.Log("5678 nRequestCount = " + PacketSyncInfo.getInstance.getRequestCount() + "m_bRoomMaster = " + m_bRoomMaster + "MainApp.getInstance.nScene = " + MainApp.getInstance.nScene);
                                Debug.Log("GameStart = " + m_bGameStart);
                                if( MainApp.getInstance.nScene == 1 )
                                {

                                if(m_bGameStart == false)
                                    MainApp.getInstance.nScene = 5678;
                                }
                            }
                        }


                     // The master resets the request count first, so a third request starts a new
                     // pair. It then records the result for the stored winner and asks MainApp to
                     // find a rematch.
                     if (m_bRoomMaster == true && PacketSyncInfo.getInstance.getRequestCount() == 2 )
                     {
                            Debug.Log("RE_GAME_REQUST Server Send FIND REMATCH");

                            PacketSyncInfo.getInstance.InitRequestCount();
						    kikoGameResult(PacketSyncInfo.getInstance.getWinID());

                            MainApp.getInstance.FindReMatch();
                     }
                     else
                     {
                        if(PacketSyncInfo.getInstance.getRequestCount() == 2)
						{
                            Debug.Log("RERERERERE  RE_GAME_REQUST nRequestCount == 2");
						}
                     }
				}


                }

                break;
             
             // Same counting as READY, but when it reaches 2 the master sends CARD_SHUFFLE with
             // nParam2 = 1. Receivers then skip the layout swap, which was already done on first
             // entry. The master also clears its ready count and show-open timer at once.
             case MSG_TYPE.RE_READY:

                         if( PacketSyncInfo.getInstance.IsShffleSend() == false )
                        {

						PacketSyncInfo.getInstance.IncrementReadyCount();

                        if (m_bRoomMaster == true && PacketSyncInfo.getInstance.getReadyCount() == 2 && PacketSyncInfo.getInstance.IsShffleSend() == false)
                        {
                            int RandomSeed = UnityEngine.Random.Range(0, 1000);
                            MainApp.net.Talk((int)MSG_TYPE.CARD_SHUFFLE, RandomSeed, 1);

                            PacketSyncInfo.getInstance.InitShowOpenTime();
                            PacketSyncInfo.getInstance.InitReadyCount();
                        }
                        else if(PacketSyncInfo.getInstance.getReadyCount() == 2 && PacketSyncInfo.getInstance.IsShffleSend() == false && MainApp.my.RID != r.nParam1)
                        {
                            // The non-master answers the master's RE_READY with its own RE_READY,
                            // using the same echo pattern as InitReadySend in the READY case.
                            ReadySend();
                        }
                     }
                    break;

			// The first shuffle wins: SetShffle(true) makes later CARD_SHUFFLE, READY and RE_READY
			// messages no-ops until RESULT_POPUP clears it. nParam1 is the seed; nParam2 == 1
			// means a rematch, so bQuickStart becomes false.
			case MSG_TYPE.CARD_SHUFFLE:
                        if( PacketSyncInfo.getInstance.IsShffleSend() == false )
				{
                      PacketSyncInfo.getInstance.SetShffle( true );

                        m_bResultPopup = false;
                        bool bQuickStart = true;
                        if (r.nParam2 == 1)
                            bQuickStart = false;

						PacketSyncInfo.getInstance.InitShowOpenTime();
						PacketSyncInfo.getInstance.InitReadyCount();
                        OnStartCardPosition(r.nParam1, bQuickStart);
				}
				break;
				
			// Rejects a slot outside 0..3 or a player index outside m_pPlayer before indexing. The
			// lock set here holds later game messages in NetCheck until onPaint finishes this
			// card's move.
			case MSG_TYPE.HAND_CARD_TOUCH:
                    if ( !m_bResultPopup && r.nParam1 >= 0 && r.nParam1 < 4 && r.nParam2 >= 0 && r.nParam2 < m_pPlayer.Length )
				{
                     SetHandCardTouchLock();
						OnHandCardTouch(r.nParam1, r.nParam2);
				}

                break;
				
			// Only player 0 or 1 may draw, and only with closed cards left, fewer than four open
			// cards, and no result shown. Drawing also takes the lock until the deck animation in
			// onPaint swaps the card in.
			case MSG_TYPE.DECK_CARD:

				if (r.nParam1 == 0 || r.nParam1 == 1)
				{
					if (m_pPlayer[ r.nParam1 ] != null && m_pPlayer[ r.nParam1 ].m_pCloseCard.Count > 0 && 
						m_pPlayer[ r.nParam1 ].GetOpenCardCount() < 4 && !m_bResultPopup )
						{
                            SetHandCardTouchLock();
							OnDeckCard( r.nParam1 );
						}
				}

				break;
				
			// Each client sends FLOOR_ADD_CARD when it finds no playable card, so the floor reset
			// runs only on the second message. Example: the first message makes the count 1 and is
			// ignored; the second makes it 2, resets it to 0 and starts the floor move.
			case MSG_TYPE.FLOOR_ADD_CARD:
                if (!m_bResultPopup)
				{
			            nFloorCheckCount++;

                    if (nFloorCheckCount == 2)
                    {
                        nFloorCheckCount = 0;

                        SetHandCardTouchLock();
                        OnFloorAddCard();
                    }
				}
				break;

				
			// Only the first result is applied. nParam1 is the winner's RID, kept through SetWinID
			// for the rematch step. Clearing the shuffle flag lets the next READY/RE_READY round
			// be counted.
			case MSG_TYPE.RESULT_POPUP:

                if (!m_bResultPopup)
				{
                    PacketSyncInfo.getInstance.SetShffle( false );
					m_bResultPopup = true;
                        m_bGameStart = false;
					OnResultPopup(r.nParam1);
                      SetHandCardTouchLock();
				      PacketSyncInfo.getInstance.SetWinID(r.nParam1);
                }
				break;
				
			case MSG_TYPE.MOVEFOCUS:
				break;
				
			case MSG_TYPE.NEXTFOCUS:
				break;
				
			case MSG_TYPE.CLEARFOCUS:
				break;
				
			case MSG_TYPE.MOVE:
				break;
				
			// Each LEFTTIME message lowers nPingLever by one; nothing else in this class reads it.
			case MSG_TYPE.LEFTTIME:
				nPingLever--;
				break;
				
			case MSG_TYPE.EXPIRED:
				break;
		    	
            // The current m_bGameStart is passed to gameOtherDisconnect before it is cleared, so
            // MainApp can tell whether a game was under way.
            case MSG_TYPE.QUIT:
                MainApp.getInstance.gameOtherDisconnect( m_bGameStart );
                       m_bGameStart = false;
                break;

            case MSG_TYPE.SKIP_TURN:
                break;
		}
		}
		catch( NullReferenceException ee)
		{
			Debug.Log("OnNetMessage NullReferenceException = " + ee );
		}
	}
	
    /// <summary>
    /// In network mode it sends -1 when p1 is this client and 1 otherwise. In AI mode it compares
    /// p1 with the given RID; on -1 it records an AI loss and adds 1 through UpdateDollar.
    /// </summary>
    public void kikoGameResult2(int RID)
	 {
        if (PacketSyncInfo.getInstance.IsAiMode() == false)
        {
        bool bCheckWin = (p1.RID == MainApp.my.RID ? true : false);
       	MainApp.getInstance.UpdateGameResult( (bCheckWin ? -1 : 1) );
        }
        else
        {
            bool bCheckWin = ( p1.RID == RID ? true : false);
            int nCheck = (bCheckWin ? -1 : 1);
            Debug.Log("AIMODE kikoGameResult2() Call!!");

            if(nCheck == -1)
			{
                Debug.Log("nCheck == -1");
                MainApp.getInstance.UpdateAILossGameResult();
                MainApp.getInstance.UpdateDollar(1);
			}
			else
			{
                Debug.Log("nCheck == 1");
			}

        }
	 }

    /// <summary>
    /// In network mode it sends 1 when the given winner RID is p1's and -1 otherwise. In AI mode a
    /// loss is recorded only when p1 is not this client. RE_GAME_REQUST calls it with the stored
    /// winner ID.
    /// </summary>
    public void kikoGameResult(int RID)
    {
		if(PacketSyncInfo.getInstance.IsAiMode() == false)
    	{
        	bool bCheckWin = (p1.RID == RID ? true : false);
       		MainApp.getInstance.UpdateGameResult( (bCheckWin ? 1 : -1) );
        }
		else
		{
        	bool bCheckWin = (p1.RID == MainApp.my.RID ? true : false);
            int  nCheck    = (bCheckWin ? 1 : -1);
            if(nCheck == -1)
			{
                MainApp.getInstance.UpdateAILossGameResult();
			}
		}


    }

	/// <summary>
	/// Stops and destroys every particle effect and clears its flag, so a later onPaint does not
	/// recreate or poll an effect from the ended round. Player effects are cleared through
	/// Player2.clearEffectAll.
	/// </summary>
	public void clearEffectAll()
	{
		for (int i = 0 ; i < 2 ; i++)
		{
			if( m_pPlayer[i] != null )
			{
				m_pPlayer[i].clearEffectAll();
			}

			if( DeckCard[i] != null )
			{
				DeckCard[i].destroy();
				DeckCard[i] = null;
			}

			if( ShowCard[i] != null )
			{
				bShowCardAni[i] = false;
				ShowCard[i].destroy();
				ShowCard[i] = null;
			}

			if( ShowXCard[i] != null )
			{
				bShowXCardAni[i] = false;
				ShowXCard[i].destroy();
				ShowXCard[i] = null;
			}
		}

		if( FloorCardMoveEff != null )
		{
			bFloorCardMoveAni = false;
			FloorCardMoveEff.destroy();
			FloorCardMoveEff = null;
		}
		
		if( WinEff != null )
		{
			bWinAni = false;
			WinEff.destroy();
			WinEff = null;
		}
		
		if( MissEff != null )
		{
			bMissAni = false;
			MissEff.destroy();
			MissEff = null;
		}
		
		if( ReadyStartEff != null )
		{
			bReadyStartAni = false;
			bFloorNotStartAni = false;
			ReadyStartEff.destroy();
			ReadyStartEff = null;
		}
		
	}
	
	/// <summary>
	/// This client's slot: 0 for the room master and in AI mode, 1 for a networked non-master.
	/// Every "my cards" lookup, the floor and the layout swap depend on this split.
	/// </summary>
	public int GetPlayerMyIndex()
	{
		int nMyIndex = 0;
        if (PacketSyncInfo.getInstance.IsAiMode() == false && m_bRoomMaster == false)
			nMyIndex = 1;
		
		return nMyIndex;

	}

	/// <summary>
	/// Always the slot not returned by GetPlayerMyIndex, using the same test.
	/// </summary>
	public int GetPlayerOtherIndex()
	{
		int nOtherIndex = 1;
        if (PacketSyncInfo.getInstance.IsAiMode() == false && m_bRoomMaster == false)
			nOtherIndex = 0;


		return nOtherIndex;
	}


	#region Card Control

    /// <summary>
    /// Static flag set while OpenCardShow has this player's open cards turned by SetBack(true).
    /// </summary>
    public static bool m_bOpenShowCard = false;

	/// <summary>
	/// Resets per-round animation flags and the floor-check counter. The stage number sprite is
	/// created the first time and only renumbered afterwards.
	/// </summary>
	public void CardInfoInit()
	{
		StageAniTime = 0f;
		m_bMyWin = false;

		bDeckCardAni[0] = false;		
		bDeckCardAni[1] = false;
		bShowXCardAni[0] = false;
		bShowXCardAni[1] = false;
		bShowCardAni[0] = false;
		bShowCardAni[1] = false;
		
		m_bPushDraw = false;
		
		bFloorCardMoveAni = false;

		if( m_pStageNumber == null )
			m_pStageNumber = new NumberSprite( 18, StageInfo.getInstance.GetNowStage(), 10, false );
		else
			m_pStageNumber.setNum( StageInfo.getInstance.GetNowStage() );

		nFloorCheckCount = 0;
	}

	/// <summary>
	/// Claims the win by sending this client's RID as RESULT_POPUP's nParam1. It does nothing once
	/// a result is shown or in AI mode.
	/// </summary>
	public void SendResult()
	{
		if (m_bResultPopup == false && PacketSyncInfo.getInstance.IsAiMode() == false)
		{
			MainApp.net.Talk((int)MSG_TYPE.RESULT_POPUP, MainApp.my.RID);
		}
	}

	/// <summary>
	/// Fills arrayCard with a deterministic order of 52 values from the seed: the first 26 are
	/// 1..26, the last 26 are 27..52, each once. OnStartCardPosition deals the first half to player
	/// 0 and the second half to player 1.
	/// </summary>
	public void Shuffle(int nRandomSeed)
	{
		arrayCard.Clear();
		
		int nCardCount = 0;
		int nConvertSet = 26;
		
		Debug.Log("Suffle IN nRandomSeed = " + nRandomSeed );
		
		// Reseeding UnityEngine.Random makes the draw order depend only on nRandomSeed, so clients
		// given the same seed get the same list. It also resets the shared generator for any code
		// that draws random numbers afterwards.
		UnityEngine.Random.seed = nRandomSeed;
		
		while (nCardCount < nConvertSet)
		{
			// Range(0, 26) with int bounds returns 0..25, and the +1 makes it 1..26. Values
			// already in the list are redrawn, so the loop ends once all 26 are placed.
			int nRand = UnityEngine.Random.Range(0, nConvertSet);
			nRand++;
			if (arrayCard.Contains(nRand) == false)
			{
				arrayCard.Add(nRand);
				nCardCount++;
			}
		}

		while(nCardCount < nConvertSet*2)
		{
			// Range(26, 52) returns 26..51, shifted to 27..52. The count continues from 26 up to
			// 52.
			int nRandAnother = UnityEngine.Random.Range(nConvertSet, 52);

            nRandAnother++;
            if (arrayCard.Contains(nRandAnother) == false)
			{
				arrayCard.Add(nRandAnother);
				nCardCount++;
			}
		}
	}

	#endregion


	#region init
	private int nAnnoying;
	private float tmInformTimer;
	/// <summary>
	/// Lowered by LEFTTIME messages.
	/// </summary>
	private int nPingLever = 0;

	/// <summary>
	/// 720 / 8 is 90, so the bell button sits at x 90 and the menu column at x 790; index 1 places
	/// the card deck button.
	/// </summary>
	public int[] nMainMenuXpos = { (720 / 8), 890, (720 / 8) + 700 }; 
	public int[] nMainMenuYpos = { 420, 496, 16 };

	public int[] nPlayerIDXpos = { 882, 206 };
	public int[] nPlayerIDYpos = { 422, 124 };

	public int[] nPlayerLevelXpos = { 882, 206 };
	public int[] nPlayerLevelYpos = { 450, 152 };

	#region Variables
	public int nTestCount;
	public bool bAniPlay = true;
	public bool m_bCardDraw = false;
	/// <summary>
	/// Index 0 and 1 are the two seats, not "me" and "opponent": which one is this client comes
	/// from GetPlayerMyIndex.
	/// </summary>
	public Player2[] m_pPlayer = new Player2[2];

	public bool m_bWaitText = false;
	protected MSFont fontReceiving = null;

	/// <summary>
	/// Per-seat value passed to each Card. OnStartCardPosition swaps the two entries for a
	/// first-entry non-master, together with nCardXpos and nCardYpos.
	/// </summary>
	public int[] nCardShowYpos = { -131, 731 };

	/// <summary>
	/// Row 0 holds the four hand-card slots at the bottom (y 450) and row 1 those at the top (y
	/// 20). A non-master swaps the rows so its own seat, index 1, is drawn at the bottom.
	/// </summary>
	public int[,] nCardXpos = { { 308, 418, 528, 638 }, { 308, 418, 528, 638 } };
	public int[,] nCardYpos = { { 450, 450, 450, 450 }, { 20, 20, 20, 20 } };
	/// <summary>
	/// Screen positions of floor piles 0 and 1; the show and miss particles are placed 43,65 from
	/// these.
	/// </summary>
	public int[] nCenterCardXpos = { 368, 588 };
	public int[] nCenterCardYpos = { 240, 240 };

	public bool bFloorCardMoveAni = false;
	private EffectParticle FloorCardMoveEff;

	public bool bReadyStartAni = false;
	private EffectParticle ReadyStartEff;

	public bool bFloorNotStartAni = false;

	public bool bMissAni = false;
	private EffectParticle MissEff;

	public bool bWinAni;
	private EffectParticle WinEff;

	private int nLastTurn = 0x7fffffff;
	public bool m_bResultPopup;
	public bool m_bGameInDisconnect;

	/// <summary>
	/// True on the client with the larger RID (set in the constructor). It decides who sends
	/// CARD_SHUFFLE, who finds a rematch, and where closed piles are drawn.
	/// </summary>
	public bool m_bRoomMaster;

	public NumberSprite numDiamond;


	public bool m_bMyWin = false;
	public Floor m_pFloor;
	
	private Image2D imgComcard;

	private Image2D pushimg;
	private Image2D bettingimg;
	public float m_PushTime;
	private bool m_bPushDraw = false;

	public BKAnimationList pAni;
	public float NowTime = 0f;
	
	private EffectParticle[] ShowCard = new EffectParticle[2];
	public bool[] bShowCardAni = new bool[2];
	
	private EffectParticle[] ShowXCard = new EffectParticle[2];
	public bool[] bShowXCardAni = new bool[2];
	
	private EffectParticle[] DeckCard = new EffectParticle[2];
	public bool[] bDeckCardAni = new bool[2];


	/// <summary>
	/// Holds the 52 shuffled card values. Shuffle clears and refills it, and OnStartCardPosition
	/// reads all 52 in order.
	/// </summary>
	public List<int> arrayCard = new List<int>();

	public NumberSprite m_pStageNumber;
	public Image2D m_pStageBackimg;

	private float nStageBackXpos;
	private float nStageBackYpos;
	private float nStageBackNumXpos;
	private float nStageBackNumYpos;
	public float StageAniTime = 0f;

	/// <summary>
	/// Counts FLOOR_ADD_CARD messages until two have arrived. CardInfoInit and the AI-mode floor
	/// calls reset it.
	/// </summary>
	public int nFloorCheckCount;

    MSFont[] idFont = new MSFont[2];
	MSFont[] levelFont = new MSFont[2];
	
#endregion


	/// <summary>
	/// Decides the room master from the RIDs: the client whose RID is not nMiniRID becomes master
	/// and treats nMiniRID as the opponent. In AI mode nMiniRID is p1.RID, so this client is master
	/// only when it is not p1.
	/// </summary>
	public CtrlNetworkGame()
	{
        m_bWaitText = false;

		m_bRoomMaster = false;

		nMiniRID =0;
        m_bGameInDisconnect = false;
		nTest = 0;

		m_bOpenShowCard = false;
		InitHanCardTouchLock();

		if(PacketSyncInfo.getInstance.IsAiMode() == true)
		{
			nMiniRID = p1.RID;
			nOtherID = p1.RID;
		}
		else
		{
			// Equal RIDs take the else branch, giving p1.RID.
			if(p1.RID > p2.RID)
			{
				nMiniRID = p2.RID;
			}
			else
			{
				nMiniRID = p1.RID;
			}
			
			if(MainApp.my.RID != p1.RID)
			{
				nOtherID = p1.RID;
			}
			else
			{
				nOtherID = p2.RID;
			}
		}

        // Example: p1.RID 10, p2.RID 25, my RID 25. nMiniRID is 10, 25 != 10, so this client is
        // master and nOtherID becomes 10. With my RID 10 it stays non-master and nOtherID is 25.
        if (MainApp.my.RID != nMiniRID)
        {
            Debug.Log("ROOM_MASTER!!!! my.RID = " + MainApp.my.RID + "nMiniRID = " + nMiniRID);
            m_bRoomMaster = true;

			nOtherID = nMiniRID;

        }
	
	}
	#endregion
 
    static public int nRoomBetting = 0;

    /// <summary>
    /// Returns false as soon as either nonzero value fits, by CheckCard, next to any open card of
    /// either player. It returns true when neither does, including when both values are 0 or no
    /// open cards exist.
    /// </summary>
    public bool IsCloseOpenCorrectCard(int nCloseCard1, int nCloseCard2)
    {
        bool bCheck = false;
        
        int[] nCloseCard = new int[2];

        nCloseCard[0] = nCloseCard1;
        nCloseCard[1] = nCloseCard2;

        for (int i = 0; i < 2; i++)
        {
            for (int nCardCount = 0; nCardCount < 4; nCardCount++)
            {
                if (m_pPlayer[i].m_pOpenCard[nCardCount] != null)
                {

                    for (int j = 0; j < 2; j++)
                    {
                         // A value of 0 or below is skipped, so a missing close card never counts
                         // as a fit.
                         if( nCloseCard[j] > 0)
                        {
                               	if (CheckCard(nCloseCard[j], m_pPlayer[i].m_pOpenCard[nCardCount].idx))
								{
                                    return bCheck;
								}                        }
                    }

                }
            }
        }

        bCheck = true;

        return bCheck;
    }


	/// <summary>
	/// True only when no player can move: both floor piles are occupied and no open card of either
	/// player fits either pile. A player with fewer than four open cards who still has closed cards
	/// counts as able to move, because they can draw.
	/// </summary>
	public bool IsCheckNoCorrectCard()
	{
		bool bCheck = false;
		
		// An empty pile accepts any card through CheckFloor, so an empty pile means a move exists
		// and the result is false.
		if( m_pFloor.GetCardNumber(0) == 0 || m_pFloor.GetCardNumber(1) == 0 )
		return bCheck;
		
		for (int i = 0 ; i < 2 ; i++) {
			if( m_pPlayer[i].GetOpenCardCount() == 4 )
			{
				for(int j = 0 ; j < 4 ; j++) {
					
					if( m_pPlayer[i].m_pOpenCard[j] != null )
					{
						for(int k = 0 ; k < 2 ; k++)
						{
							if( m_pFloor.GetCardNumber(k) > 0 )
							{
								if( CheckCard( m_pFloor.GetCardNumber(k), m_pPlayer[i].m_pOpenCard[j].idx) == true )
								{
									return bCheck;
								}
							}
						}
						
					}
				}
			}
			else
			{
				// Drawing from the closed pile is still possible here, so the position is not
				// stuck.
				if( m_pPlayer[i].m_pCloseCard.Count > 0 )
				{
					return bCheck;
				}
				
				for(int j = 0 ; j < 4 ; j++) {
					
					if( m_pPlayer[i].m_pOpenCard[j] != null )
					{
						
						for(int k = 0 ; k < 2 ; k++)
						{
							if( m_pFloor.GetCardNumber(k) > 0 )
							{
								if( CheckCard( m_pFloor.GetCardNumber(k), m_pPlayer[i].m_pOpenCard[j].idx) == true )
								{
									return bCheck;
								}
							}
						}
						
					}
				}
			}
		}
		
		bCheck = true;
		
		return bCheck;
	}
	
	public void AddFirstFloorCard()
	{
		AddFloorCard();
	}



	/// <summary>
	/// Moves one closed card from each player onto floor piles 0 and 1. It searches down from the
	/// top of both closed piles for a pair in which at least one card fits an open card. It does
	/// nothing unless both players still have closed cards.
	/// </summary>
	public void AddFloorCard()
	{
		int[] nArrayFind = {-1,-1};

		if(m_pPlayer[0].m_pCloseCard.Count > 0 && m_pPlayer[1].m_pCloseCard.Count > 0)
		{
			nArrayFind[0] = m_pPlayer[0].m_pCloseCard.Count -1;
			nArrayFind[1] = m_pPlayer[1].m_pCloseCard.Count -1;

			for(int i = 0 ; i < 2 ; i++)
			{
				if( nArrayFind[i] < 0) 
					nArrayFind[i] = 0;
			}

			// Both indices step down together, each clamped at 0, until IsCloseOpenCorrectCard
			// reports a fit. Example: counts 3 and 10 start at 2 and 9, then try 1,8, then 0,7,
			// then 0,6, and so on.
			while(IsCloseOpenCorrectCard( m_pPlayer[ 0 ].m_pCloseCard[nArrayFind[0] ].idx, m_pPlayer[ 1 ].m_pCloseCard[ nArrayFind[1] ].idx))
			{
				// When both indices reach 0 the search stops and those bottom cards are used even
				// if neither fits.
				if(nArrayFind[0] == 0 && nArrayFind[1] == 0)
				{
					break;
				}
				for(int i = 0 ; i < 2 ; i++)
				{

                   nArrayFind[i]--;

                   if( nArrayFind[i] < 0)
                        nArrayFind[i] = 0;

				}
			}

			for(int i = 0 ; i < 2 ; i++)
			{
				if( nArrayFind[i] >= 0 )
				{
					if( m_pPlayer[i].m_pCloseCard[nArrayFind[i]] != null)
					{
						m_pFloor.AddCard( i, new Card( m_pPlayer[ i ].m_pCloseCard[nArrayFind[i]].nCardNum, nCenterCardXpos[i], nCenterCardYpos[i], false, i, nCardShowYpos[i], 0));
                    	m_pPlayer[ i ].RemoveCloseCard(nArrayFind[i]);
                    }

				}
			}

		}
	}

	
	/// <summary>
	/// Seat 1 is the computer in AI mode, so this checks only that seat.
	/// </summary>
	public bool IsComputerGameOver()
	{
		return m_pPlayer[1].IsGameOver();
	}
	
	/// <summary>
	/// Calls SetBack(true) on every open card of this client's seat; unlike OpenCardShow it leaves
	/// m_bOpenShowCard unchanged.
	/// </summary>
	public void OpenCardRealShow()
	{
		for (int nCardCount = 0 ; nCardCount < 4 ; nCardCount++)
		{
			if( m_pPlayer[GetPlayerMyIndex()] != null && m_pPlayer[GetPlayerMyIndex()].m_pOpenCard[nCardCount] != null)
			{
				m_pPlayer[GetPlayerMyIndex()].m_pOpenCard[nCardCount].SetBack( true );
			}			
		}

	}
	
	/// <summary>
	/// Sets or clears SetBack on every open card of the seat and keeps m_bOpenShowCard in step. A
	/// miss turns it on, and onPaint turns it off when the miss time runs out.
	/// </summary>
	public void OpenCardShow(int nPlayerIndex ,bool bOpenCardShow)
	{
		if(bOpenCardShow == true)
		{
			m_bOpenShowCard = true;
			for (int nCardCount = 0 ; nCardCount < 4 ; nCardCount++)
			{
				if( m_pPlayer[nPlayerIndex] != null && m_pPlayer[nPlayerIndex].m_pOpenCard[nCardCount] != null)
				{
					m_pPlayer[nPlayerIndex].m_pOpenCard[nCardCount].SetBack( true );
				}			
			}
		}
		else
		{
			for (int nCardCount = 0 ; nCardCount < 4 ; nCardCount++)
			{
				if( m_pPlayer[nPlayerIndex] != null && m_pPlayer[nPlayerIndex].m_pOpenCard[nCardCount] != null)
				{
					m_pPlayer[nPlayerIndex].m_pOpenCard[nCardCount].SetBack( false );
				}			
			}
			m_bOpenShowCard = false;
		}
	}
	
	/// <summary>
	/// Auto-play run by onPaint when the wait timer expires. It first asks for a floor reset if no
	/// move exists, then draws from the deck if a slot is free. Finally it plays the first open
	/// card that fits a pile and returns after sending that one card.
	/// </summary>
	public void MyCardAutoCheck()
	{
        Debug.Log("MyCardAutoCheck Call!!");

		// In AI mode the floor reset runs at once with the counter zeroed. In network mode
		// FLOOR_ADD_CARD is sent, and the reset happens when both clients' messages have arrived.
		if( IsCheckNoCorrectCard() == true)
		{
            Debug.Log("MyCardAutoCheck In IsCheckNoCorrectCard TRUE!");
            Debug.Log("MyCardAutoCheck In IsCheckNoCorrectCard TRUE!");
            Debug.Log("MyCardAutoCheck In IsCheckNoCorrectCard TRUE!");
            Debug.Log("MyCardAutoCheck In IsCheckNoCorrectCard TRUE!");
            Debug.Log("MyCardAutoCheck In IsCheckNoCorrectCard TRUE!");
            Debug.Log("MyCardAutoCheck In IsCheckNoCorrectCard TRUE!");
            Debug.Log("MyCardAutoCheck In IsCheckNoCorrectCard TRUE!");
            Debug.Log("MyCardAutoCheck In IsCheckNoCorrectCard TRUE!");
            Debug.Log("MyCardAutoCheck In IsCheckNoCorrectCard TRUE!");

            if (m_bResultPopup == false)
			{ 

                if (PacketSyncInfo.getInstance.IsAiMode() == true)
			        {
                nFloorCheckCount = 0;
                SetHandCardTouchLock();
                        Debug.Log("CENTER_MOVE OnFloorAddCard() Call!!");
                        OnFloorAddCard();
			        }
			        else
			        {
						MainApp.net.Talk((int)MSG_TYPE.FLOOR_ADD_CARD, MainApp.my.RID);
                    }
                
			}

			if(IsHandCardLock() == true)
			{
				InitHanCardTouchLock();
			}

		}
		
		
		bool bSendCheckRemove = false;
		
 		// Same conditions as the DECK_CARD handler, checked before sending so a message is not
 		// wasted.
 		if (m_pPlayer[GetPlayerMyIndex()].m_pCloseCard.Count > 0 && m_pPlayer[GetPlayerMyIndex()].GetOpenCardCount() < 4 && !m_bResultPopup)
		{
                if(PacketSyncInfo.getInstance.IsAiMode() == true)
                {
                   Debug.Log("MyCardAutoCheck OnDeckCard() Call!!");
			       OnDeckCard( GetPlayerMyIndex() );
                }
                else
                {
				    MainApp.net.Talk((int)MSG_TYPE.DECK_CARD, GetPlayerMyIndex() , MainApp.my.RID);
                }
		}
		
		
		
		if( bSendCheckRemove == false)
		{
			// Cards are tried in slot order 0..3, and only the first card that fits is played in
			// one call. Resetting the wait timer delays the next auto-play by a full wait period.
			for (int nCardCount = 0 ; nCardCount < 4 ; nCardCount++)
			{
				if( m_pPlayer[GetPlayerMyIndex()] != null && m_pPlayer[GetPlayerMyIndex()].m_pOpenCard[nCardCount] != null)
				{
					int nCenterNum = CheckFloor(m_pPlayer[GetPlayerMyIndex()].m_pOpenCard[nCardCount].idx, GetPlayerMyIndex());
					
					
					if(nCenterNum == 0 || nCenterNum == 1)
					{
						if( m_bResultPopup == false )
						{
                            if (PacketSyncInfo.getInstance.IsAiMode() == true)
					       {
                                Debug.Log("MyCardAutoCheck OnHandCardTouch() Call!!");
							OnHandCardTouch( nCardCount , GetPlayerMyIndex()); 
						   }
						   else
						   {
								MainApp.net.Talk((int)MSG_TYPE.HAND_CARD_TOUCH,nCardCount , GetPlayerMyIndex());
							}
							PacketSyncInfo.getInstance.InitWaitTime();
						
						}

						return;
					}
				}			
			}
		}
	}
	
	/// <summary>
	/// Computer move for AI mode: it puts the first open card of seat 1 that fits a pile into
	/// CARDANI_CENTER_MOVE toward that pile. It makes no move when CheckFloor returns 2 for all
	/// four slots.
	/// </summary>
	public void ComputerAICheck()
	{
		for (int nCardCount = 0 ; nCardCount < 4 ; nCardCount++)
		{
			if(m_pPlayer[ 1 ] != null && m_pPlayer[ 1 ].m_pOpenCard[nCardCount] != null)
			{
				int nCenterNum = CheckFloor(m_pPlayer[ 1 ].m_pOpenCard[nCardCount].idx, 1);
				
				switch ( nCenterNum )
				{
				case 0:
					m_pPlayer[ 1 ].SetPutCard(nCardCount);
					m_pPlayer[1].GetPutCard().setCenterPlace(nCenterNum);
					m_pPlayer[ 1 ].m_pOpenCard[nCardCount].setCenterPlace( nCenterNum );
					m_pPlayer[ 1 ].m_pOpenCard[nCardCount].setState(Card.CARDANI_CENTER_MOVE);
					bShowCardAni[nCenterNum] = true;
					return;
					
				case 1:
					m_pPlayer[ 1 ].SetPutCard(nCardCount);
					m_pPlayer[1].GetPutCard().setCenterPlace(nCenterNum);
					m_pPlayer[ 1 ].m_pOpenCard[nCardCount].setCenterPlace( nCenterNum );
					m_pPlayer[ 1 ].m_pOpenCard[nCardCount].setState(Card.CARDANI_CENTER_MOVE);
					bShowCardAni[nCenterNum] = true;
					return;
				}
			}			
		}
	}								
	
	/// <summary>
	/// Builds the seats, stage images and round flags. In AI mode it deals at once from a local
	/// random seed without the layout swap. In network mode it shows the waiting text and sends
	/// READY, and the deal waits for CARD_SHUFFLE.
	/// </summary>
	public override void prepare()
	{
		
	bReadyStartAni = false;
	bFloorNotStartAni = false;
	
	bWinAni = false;
	bMissAni = false;
	
	NowTime = 0f;
	bAniPlay = true;
	
	setBounds(0, 0, GameManager.ASW, GameManager.ASH);

        // Seats are rebuilt here; OnStartCardPosition creates them only when they are null.
        for (int i = 0; i < 2; i++)
        {
            m_pPlayer[i] = new Player2(i, this.m_bRoomMaster);
        }

        m_pStageBackimg = null;
        m_pStageNumber = null;

        m_pStageBackimg = new Image2D(3, "stage", true);

        nStageBackXpos = GameManager.cx - ( m_pStageBackimg.getWidth() / 2f);
        nStageBackYpos = GameManager.cy - ( m_pStageBackimg.getHeight() / 2f);

        nStageBackNumXpos = GameManager.cx - 48;
        nStageBackNumYpos = GameManager.cy - 65;
		
		CardInfoInit();

		if (PacketSyncInfo.getInstance.IsAiMode() == true)
        {
            if( PacketSyncInfo.getInstance.IsShffleSend() == false )
            {
                     PacketSyncInfo.getInstance.SetShffle (true);
                     m_bResultPopup = false;
                    bool bQuickStart = false;
                     int RandomSeed = UnityEngine.Random.Range(0, 1000);
					
			PacketSyncInfo.getInstance.InitShowOpenTime();
			PacketSyncInfo.getInstance.InitReadyCount();
                    OnStartCardPosition(RandomSeed, bQuickStart);
            }
			
			// Marked complete in both branches so PacketSyncInfo reports the scene as ready for
			// network traffic.
			PacketSyncInfo.getInstance.setNetworkComplete(true);
        }
        else 
        {
			m_bWaitText = true;
			fontReceiving = new MSFont( def.getString(defText.Type.GAME_WATING) );
			PacketSyncInfo.getInstance.setNetworkComplete(true);
            InitReadySend();
        }

	}
	
	public void ReAiMode()      // Ai 모드 시 다시 시작하기.
    {
        Debug.Log("ReAiMode() IN");
        
		// The if has no braces, so it guards the whole nested if block: nothing runs outside AI
		// mode, and inside it a second deal runs only while no shuffle is recorded.
		if(PacketSyncInfo.getInstance.IsAiMode() == true)
		
    if( PacketSyncInfo.getInstance.IsShffleSend() == false )
    {
        PacketSyncInfo.getInstance.SetShffle(true);

        m_bResultPopup = false;

                    Debug.Log("Receive CARD_SHUFFLE m_bResultPopup = false");

                    bool bQuickStart = false;

                    int RandomSeed = UnityEngine.Random.Range(0, 1000);

 						PacketSyncInfo.getInstance.InitShowOpenTime();
						PacketSyncInfo.getInstance.InitReadyCount();
                    OnStartCardPosition(RandomSeed, bQuickStart);
            PacketSyncInfo.getInstance.setNetworkComplete (true);
    }
    }

    /// <summary>
    /// Starts the READY handshake with this client's RID and its betting option. Nothing is sent in
    /// AI mode.
    /// </summary>
    public void InitReadySend()
    {
		if(PacketSyncInfo.getInstance.IsAiMode() == false)
	        MainApp.net.Talk((int)MSG_TYPE.READY, MainApp.my.RID, OptionInfo.getInstance.getBetting());
    }

    /// <summary>
    /// Clears the touch lock before sending, so NetCheck is not left blocked from the last round
    /// while the rematch request is handled.
    /// </summary>
    public void ReGameSend()
    {
		if(PacketSyncInfo.getInstance.IsAiMode() == false && MainApp.net.isConnected() == true)
		{
			InitHanCardTouchLock();
            MainApp.net.Talk((int)MSG_TYPE.RE_GAME_REQUST, MainApp.my.RID);
		}
    }

    /// <summary>
    /// Starts the RE_READY handshake and clears the touch lock first, for the same reason as
    /// ReGameSend.
    /// </summary>
    public void ReadySend()
    {
		if(PacketSyncInfo.getInstance.IsAiMode() == false)
		{
			InitHanCardTouchLock();
        	MainApp.net.Talk((int)MSG_TYPE.RE_READY, MainApp.my.RID, OptionInfo.getInstance.getBetting());
		}
    }

	/// <summary>
	/// Deals a new round from the seed: it shuffles, fills both seats from arrayCard, places the
	/// first floor cards, builds the buttons and labels, and starts the ready animation.
	/// bFirstEnter controls only the one-time layout swap for a non-master.
	/// </summary>
	public void OnStartCardPosition(int nRandomSeed, bool bFirstEnter = true)
	{
		Debug.Log("OnStartCardPosition nRandomSeed = " + nRandomSeed );

        m_bOpenShowCard = false;
        m_bResultPopup = false;
        Shuffle(nRandomSeed);
		
		// The swap must run once per scene object, since running it again would flip the rows
		// back. Rematches pass bFirstEnter false for this reason.
		if(m_bRoomMaster == false && bFirstEnter == true)
		{

			int nSwitchTemp = 0;

			
			nSwitchTemp = nCardShowYpos[0];
			nCardShowYpos[0] = nCardShowYpos[1];
			nCardShowYpos[1] = nSwitchTemp;

			
			for(int i = 0 ; i < 4 ; i++)
			{

				nSwitchTemp = nCardXpos[0,i];
				nCardXpos[0,i] = nCardXpos[1,i];
				nCardXpos[1,i] = nSwitchTemp;

				nSwitchTemp = nCardYpos[0,i];
				nCardYpos[0,i] = nCardYpos[1,i];
				nCardYpos[1,i] = nSwitchTemp;

			}
		
		}

		
		int nCardIndex = 0;
		
		imgComcard = new Image2D(5, "back", false);

            for (int i = 0; i < 2; i++)
            {
                if (m_pPlayer[i] == null)
                {
                    m_pPlayer[i] = new Player2(i, this.m_bRoomMaster);
                }
            }

        // Seat 0 takes arrayCard[0..25]: entries 0..21 become closed cards and the last four
        // become open cards in slots 0..3 (i - 22). Seat 1 then takes arrayCard[26..51] the same
        // way.
        for (int i = 0; i < 26; i++) {												
			
			if(i >= (26 - 4))
			{
				m_pPlayer[0].AddOpenCard(new Card( arrayCard[nCardIndex++]
				                                  , nCardXpos[0, (i-22)]
				                                  , nCardYpos[0, (i-22)]
				                                  , false, 0, nCardShowYpos[0], 0));
			}
			else
			{
				// Closed piles stand off screen at x -70 or x 970 depending on the seat and on
				// master status. Example on the right side: i = 0 gives y 496 and i = 21 gives y
				// 160, stepping 16 each card.
				if(m_bRoomMaster == false)
				{
					m_pPlayer[0].AddCloseCard(new Card( arrayCard[nCardIndex++]
					                                   , -70
					                                   , 10 + 16*i
					                                   , true, 0, nCardShowYpos[0], 0));
				}
				else
				{
					m_pPlayer[0].AddCloseCard(new Card( arrayCard[nCardIndex++]
					                                   , 970
					                                   , 496 - 16*i
					                                   , true, 0, nCardShowYpos[0], 0));
				}
				
			}			
		}
		
		
                for (int i = 0; i < 26; i++) {
			
			if(i >= (26 - 4))
			{
				m_pPlayer[1].AddOpenCard(new Card( arrayCard[nCardIndex++]
				                                  , nCardXpos[1, (i-22)]
				                                  , nCardYpos[1, (i-22)]
				                                  , false, 1, nCardShowYpos[1], 0));
			}
			else
			{
				if(m_bRoomMaster == true)
				{
					m_pPlayer[1].AddCloseCard(new Card( arrayCard[nCardIndex++]
					                                   , -70
					                                   , 10 + 16*i
					                                   , true, 1, nCardShowYpos[1], 0 ));
				}
				else
				{
					m_pPlayer[1].AddCloseCard(new Card( arrayCard[nCardIndex++]
					                                   , 970
					                                   , 496 - 16*i
					                                   , true, 1, nCardShowYpos[1], 0 ));
				}

			}			
		}
		
		
                for (int i = 0; i < 2; i++) {
			m_pPlayer[ i ].Init();
		}

        // The floor keeps this client's seat index from creation and is not rebuilt while it
        // exists. ReStartGame and release null it so the next deal makes a fresh one.
        if (m_pFloor == null)
        {
            m_pFloor = new Floor( GetPlayerMyIndex() );
        }

		// Must come after Init and after the floor exists, because AddFloorCard reads both closed
		// piles and writes both floor piles.
		AddFirstFloorCard();
		// SetBack(true) stays on during the ready animation; StageAnidraw calls setBack(false)
		// when that animation ends.
		setBack(true);

                for (int i = 0; i < 2; i++)
                {
            m_pPlayer[ i ].setFloorCard( m_pFloor );
                }
		
		// The numbers 10, 20 and 30 given to CtrlNotify identify the bell, deck and menu buttons.
		CtrlButton btnBell = new CtrlButton( nMainMenuXpos[0], nMainMenuYpos[0], new Image2D(3, "bell_normal", true));
		btnBell.setNotify(new CtrlNotify(this, 10));
		btnBell.setHighlightImage(new Image2D(3, "bell_heat", true));
		addChild(btnBell);
		
		CtrlButton btnCardDeck = new CtrlButton( nMainMenuXpos[1], nMainMenuYpos[1], new Image2D(3, "card_deck", true) );
		btnCardDeck.setNotify(new CtrlNotify(this, 20));
		addChild(btnCardDeck);
		
		CtrlButton btnMenu = new CtrlButton( GameManager.ASW - DF_PUSH_XPOS, 10, new Image2D(3, "menu", true) );
		btnMenu.setNotify(new CtrlNotify(this, 30));
		addChild(btnMenu);

		if( pushimg != null )
			pushimg.destroy();
		
		pushimg = new Image2D(3, "push", true);
		m_bPushDraw = false;

		if( bettingimg != null )
			bettingimg.destroy();
		
		bettingimg = new Image2D(2, "batting", true);

			// Fonts are created once and reused on later deals.
			for(int i=0;i<2;i++)
			{
				if(idFont[i] == null)
				{
					 idFont[i] = new MSFont(string.Empty);
					 idFont[i].setScale(new Vector2(1.5f, 1.5f));
			         idFont[i].setColor( uint.MaxValue );
				}

				if(levelFont[i] == null)
				{
					levelFont[i] = new MSFont(string.Empty);
				    levelFont[i].setScale(new Vector2(1.4f, 1.4f));
			        levelFont[i].setColor( 0xffffff00 );
				}
			}

			if(PacketSyncInfo.getInstance.IsFbData() == true)
			{
				if(PacketSyncInfo.getInstance.getfbname() != string.Empty)
				{
					idFont[0].drawString(PacketSyncInfo.getInstance.getfbname(), nPlayerIDXpos[0], nPlayerIDYpos[0], exPlane.Anchor.TopCenter).setZ(Image2D.depth);
					levelFont[0].drawString("Level " + MainApp.getInstance.getMyLevel(), nPlayerLevelXpos[0], nPlayerLevelYpos[0], exPlane.Anchor.TopCenter).setZ(Image2D.depth);
				}
			}
			else
			{
				if(StageInfo.getInstance.getMyID() != string.Empty) // 나의 ID
				{
					idFont[0].drawString(StageInfo.getInstance.getMyID(), nPlayerIDXpos[0], nPlayerIDYpos[0], exPlane.Anchor.TopCenter).setZ(Image2D.depth);
					levelFont[0].drawString("Level " + MainApp.getInstance.getMyLevel(), nPlayerLevelXpos[0], nPlayerLevelYpos[0], exPlane.Anchor.TopCenter).setZ(Image2D.depth);
				}
			}

			if(StageInfo.getInstance.getOtherID() != string.Empty) // 상대방 ID
			{
                
                idFont[1].drawString(StageInfo.getInstance.getOtherID(), nPlayerIDXpos[1], nPlayerIDYpos[1], exPlane.Anchor.TopCenter).setZ(Image2D.depth);
                levelFont[1].drawString("Level " + MainApp.getInstance.getOtherLevel(), nPlayerLevelXpos[1], nPlayerLevelYpos[1], exPlane.Anchor.TopCenter).setZ(Image2D.depth);
			}

            if (numDiamond != null)
            { 
                numDiamond.destroy();
            }

            numDiamond = null;

            // NumberSprite with -1 as its initial number; onPaint draws the room betting value
            // with it each frame.
            numDiamond = new NumberSprite(17, -1, 12, true);

		m_bCardDraw = true;

		PacketSyncInfo.getInstance.InitWaitTime();

		// Starts the ready animation. While it plays, deltaTime in onPaint stays 0, so timers are
		// frozen and touches are refused.
		bReadyStartAni = true;

		m_bWaitText = false;
		
    	// Forces both scene values to 1 after a deal. The RE_GAME_REQUST case tests nScene == 1
    	// before changing it.
    	if( MainApp.getInstance.nScene != 1 || MainApp.getInstance.nLastScene != 1 )
    	{
            Debug.Log("NetworkGame Init Check!!");
		    MainApp.getInstance.nScene = 1;
		    MainApp.getInstance.nLastScene = 1;
		}

	}
	
	
	public void setBack(bool bBack2)
	{
                for (int i = 0; i < 2; i++)
                {
			if(m_pPlayer[i] != null)
				m_pPlayer[i].setBack( bBack2 );
		}
		
		if(m_pFloor != null)
			m_pFloor.setBack( bBack2 );
	}
	
	public void GameInMenuShow()
	{
		addChild(new CtrlGameInMenu(this));
	}
	

	/// <summary>
	/// Tears the round down to a waiting state: it destroys the seats and floor, clears the
	/// buttons, and sets m_bCardDraw false so onPaint only paints the base scene. The next deal
	/// recreates the seats and floor because they are now null.
	/// </summary>
	public void ReStartGame()
	{
		Debug.Log("ReStartGame!");

        for(int i = 0 ; i < 2 ; i++)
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

		m_bCardDraw = false;

		

        InitHanCardTouchLock();

        m_bPushDraw = false;

        removeAllChild();

        if (imgComcard != null)
        {
            imgComcard.destroy();
            imgComcard = null;
        }

        if (pushimg != null)
        {
            pushimg.destroy();
            pushimg = null;
        }

        CardInfoInit();

            
        if (fontReceiving != null)
        {
			fontReceiving.destroy();
      		fontReceiving = null;
		}        

		fontReceiving = new MSFont( def.getString(defText.Type.GAME_WATING) );

		if(PacketSyncInfo.getInstance.IsAiMode() == true)
			m_bWaitText = false;
		else           
			m_bWaitText = true;



	}
	
	/// <summary>
	/// One-shot poll: it returns true once after this client's seat empties its cards, and clears
	/// the flag, which also stops the push image.
	/// </summary>
	public bool IsGameOverCheck()
	{
		if(m_bPushDraw == true)
		{
			m_bPushDraw = false;
			return true;
		}
		
		return false;
	}
	
	
	public void cardAniInit()
	{
		NowTime = 0f;
	}
	
	/// <summary>
	/// Frees every image, font, seat, floor and effect and marks the network link as not complete.
	/// It then calls InitNetMsgs on MainApp, which owns the queue that NetCheck reads.
	/// </summary>
	public override void release()
	{
        if (numDiamond != null)
        {
            numDiamond.destroy();
        }
        numDiamond = null;


		for(int i=0;i<2;i++)
		{
			if(idFont[i] != null)
			{
				idFont[i].destroy();
			}
		}

		idFont = null;

		for(int i=0;i<2;i++)
		{
			if(levelFont[i] != null)
			{
				levelFont[i].destroy();
			}
		}
		
		levelFont = null;

                for (int i = 0; i < 2; i++)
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
		 
		removeAllChild();
		
		Graphics2D.release();
		
		if (imgComcard!=null) {
			imgComcard.destroy();
			imgComcard = null;
		}
		
		if (bettingimg!=null) {
			bettingimg.destroy();
			bettingimg = null;
		}
		
		if (pushimg!=null) {
			pushimg.destroy();
			pushimg = null;
		}
		
		if (m_pStageNumber != null) {
			m_pStageNumber.destroy();
			m_pStageNumber = null;
		}
		
		if (m_pStageBackimg != null) {
			m_pStageBackimg.destroy();
			m_pStageBackimg = null;
		}
		
		if(fontReceiving != null)
		{
			fontReceiving.destroy();
      		fontReceiving = null;
		}        
		
		clearEffectAll();

		PacketSyncInfo.getInstance.setNetworkComplete(false);
		MainApp.getInstance.InitNetMsgs();

	}

	/// <summary>
	/// Manual deck draw, with the same conditions and AI/network split as the auto-play draw in
	/// MyCardAutoCheck.
	/// </summary>
	public void BringDeckCard()
	{
		if (m_pPlayer[GetPlayerMyIndex() ].m_pCloseCard.Count > 0 && m_pPlayer[GetPlayerMyIndex() ].GetOpenCardCount() < 4 && !m_bResultPopup)
		{
                if (PacketSyncInfo.getInstance.IsAiMode() == true)
			        OnDeckCard( GetPlayerMyIndex() );
                else
				MainApp.net.Talk((int)MSG_TYPE.DECK_CARD, GetPlayerMyIndex() , MainApp.my.RID);
		}
	}
	
		
	/// <summary>
	/// Puts into the miss state only the first open card whose m_bCommandSend entry is false; the
	/// loop stops after one card.
	/// </summary>
	public void OpenCardMiss(int nPlayerIndex)
	{		
        for (int j = 0; j < 4; j++)
        {
            if (m_pPlayer[nPlayerIndex].m_pOpenCard[j] != null && m_pPlayer[nPlayerIndex].m_bCommandSend[j] == false)
            {
                m_pPlayer[nPlayerIndex].m_pOpenCard[j].setState(Card.CARDANI_MISS);
                break;
            }
        }		
	}		


	private class VoiceMessage
	{
		public int idFrom;
		public byte[] pcm;
	}

	/// <summary>
	/// Frame driver. It takes one network message, updates timers only when no start animation
	/// plays, and runs the AI move. It then resolves finished floor, deck and card moves, draws
	/// everything, and advances the particle effects.
	/// </summary>
	public override void onPaint()
	{
        if (PacketSyncInfo.getInstance.IsAiMode() == false)
        {
            NetCheck();
		}

        	// Makes the waiting text bounce: when the system time mod 500 is below 250 it is drawn
        	// 10 px lower. Example: time 1230 gives 230, so it is drawn 10 px lower; 1480 gives
        	// 480, so it sits at the centre.
        	if(m_bWaitText == true)
        	{
				if(fontReceiving != null)
						fontReceiving.drawString(GameManager.cx, GameManager.cy + ((def.getSystemTime() % 500L) < 250L ? 10 : 0), exPlane.Anchor.MidCenter).setZ(Image2D.depth);
		}
		else
		{
			if(fontReceiving != null)
			{
				fontReceiving.destroy();
                fontReceiving = null;
			}
        }   
        
	    // Before the first deal, or after ReStartGame, there are no seats or floor, so the rest of
	    // the frame must not run.
	    if (m_bCardDraw == false)
	    {
	        base.onPaint();
		    procBtnNotification();

		    return;
	    }
        
		float deltaTime = 0.0f;
		
		// deltaTime stays 0 during the ready or floor-restart animation, so the show-open, wait,
		// miss, AI and push timers all pause then.
		if (bReadyStartAni == false && bFloorNotStartAni == false )
		{
			deltaTime = Time.deltaTime;

			if(PacketSyncInfo.getInstance.IsAiMode() == true)
				StageInfo.getInstance.AddNetNowTime(deltaTime);


			if (bReadyStartAni == false)
			{
				// While ready messages have been counted and no shuffle has reset the count, this
				// timer runs; reaching its limit handles the opponent as disconnected.
				if( PacketSyncInfo.getInstance.getReadyCount() > 0)
				{

				PacketSyncInfo.getInstance.AddShowOpenTime(deltaTime);

				if(PacketSyncInfo.getInstance.getShowOpenTime() >= PacketSyncInfo.getInstance.getShowOpenLimitTime())
				{
                    Debug.Log("5 Minute Disconnect!!!!!");

                    MainApp.getInstance.gameOtherDisconnect( m_bGameStart );
                    m_bGameStart = false;

				    PacketSyncInfo.getInstance.InitReadyCount();
				    PacketSyncInfo.getInstance.InitShowOpenTime();

				}

				}

			}


			// The wait timer is reset by touches, auto-play and the end of the ready animation.
			// When it reaches its limit without input, MyCardAutoCheck plays for this client.
			PacketSyncInfo.getInstance.AddWaitTime( deltaTime );
			
			if(PacketSyncInfo.getInstance.getWaitTime() >= PacketSyncInfo.getInstance.getWaitLimitTime() )
			{
				PacketSyncInfo.getInstance.InitWaitTime();
			
	
			if(bFloorNotStartAni == false && bReadyStartAni == false)
			{
                  Debug.Log("MyCardAutoCheck() Call!!");
				MyCardAutoCheck();
			}
			
			}
			
			// After a miss, this client's open cards stay turned and onPressed refuses touches
			// until the miss time limit has passed.
			if (PacketSyncInfo.getInstance.IsCardMiss() == true)
			{
			  PacketSyncInfo.getInstance.AddMissTime(deltaTime);
				if (PacketSyncInfo.getInstance.getMissTime() >= PacketSyncInfo.getInstance.getMissLimitTime())
				{
					OpenCardShow(GetPlayerMyIndex(), false);
					PacketSyncInfo.getInstance.InitMissTime();
					PacketSyncInfo.getInstance.SetCardMiss(false);
				}
				
			}
			
		}
		
		// The computer moves once every GetNetAiTime seconds of accumulated frame time, and stops
		// once seat 0 has finished.
		if (PacketSyncInfo.getInstance.IsAiMode() == true && IsMyGameOverCheck() == false && StageInfo.getInstance.GetNetNowTime() >= StageInfo.getInstance.GetNetAiTime())
		{
            StageInfo.getInstance.InitNetNowTime();

				if( bFloorNotStartAni == false && bReadyStartAni == false )
				{
					ComputerAICheck();
				}
		}
		
		
		
		
		bool bFloorCheck = false;
		
		// A true return from draw means the floor's reset move has finished. The round then ends
		// for the computer in AI mode, plays the floor-restart animation when nobody has finished,
		// or otherwise just releases the lock.
		if( m_pFloor.draw() == true)
		{
			m_pFloor.DeleteCard();
			
		    bFloorCheck = true;
			if (PacketSyncInfo.getInstance.IsAiMode() == true)
			{
				if (IsComputerGameOver() == true)
				{	
					if (m_bResultPopup == false)
					{
                    PacketSyncInfo.getInstance.SetShffle( false );
					m_bResultPopup = true;
                        m_bGameStart = false;
					OnResultPopup(Convert.ToInt32(StageInfo.getInstance.getOtherPID()));
                     SetHandCardTouchLock();
                           PacketSyncInfo.getInstance.SetWinID(Convert.ToInt32(StageInfo.getInstance.getOtherPID()));
					}
				}
				else if (IsPlayerGameOverCheck() == false)
				{
					bFloorNotStartAni = true;
				}
				else if(IsHandCardLock() == true)
			 {
				InitHanCardTouchLock();
			 }

			}
			else if (IsPlayerGameOverCheck() == false)
			{
				bFloorNotStartAni = true;
			}
			else if(IsHandCardLock() == true)
			{
				InitHanCardTouchLock();
			}
			
		}
		
		int nFloorIndex =0;
		
        // OnDeckCard only sets bDeckCardAni; the draw is carried out here. The particle starts if
        // none is running, and ChangeOpenCard moves a closed card into a free slot. A false return
        // ends the put and releases the lock.
        for (int i = 0; i < 2; i++)
        {
			if(bDeckCardAni[i] == true)
			{
				if(DeckCard[i] == null)
				{
					if (i == GetPlayerMyIndex())
					{
						DeckCard[i] = new EffectParticle("my_deck_ani");
					}
					else
					{
						DeckCard[i] = new EffectParticle("other_deck_ani");
					}
					DeckCard[i].play(false);
					bDeckCardAni[i] = false;

					if( m_pPlayer[i].ChangeOpenCard() == false )
					{
						if( IsHandCardLock() == true)
						{
							InitHanCardTouchLock();
						}

						m_pPlayer[i].InitPutCard();
					}
					
				}
				else
				{
					
					bDeckCardAni[i] = false;
					if( m_pPlayer[i].ChangeOpenCard() == false )
					{
						if( IsHandCardLock() == true)
						{
							InitHanCardTouchLock();
						}
						m_pPlayer[i].InitPutCard();
					}
				}
			}
			
			if(DeckCard[i] != null)
			{
				if(DeckCard[i].isPlay() == false)
				{
					DeckCard[i].destroy();
					DeckCard[i] = null;
				}
			}
		}

		
// On the frame the floor reset finished, neither seat's card logic runs, which keeps card moves
// from resolving against the floor in the same frame.
for (int i = 0 ; i < 2 ; i++) {
	if(bFloorCheck == true)
		continue;
		
                if (m_pPlayer[i].draw())
                {
                    m_pPlayer[i].draw2();

                    Card pPutCard = m_pPlayer[i].GetPutCard();
				if(pPutCard != null)
				{
					// The put card's m_nPrevState tells which move just finished: a kill move
					// shows the X on its pile, a miss only releases the lock, a center move places
					// the card, and a no-card deck move checks for a stuck position.
					switch (pPutCard.m_nPrevState)
					{
                    case Card.CARDANI_OPEN_CARD_KILL_MOVE:
							bShowXCardAni[pPutCard.nCenterPlace] = true;
					    m_pPlayer[i].InitPutCard();
						if( IsHandCardLock() == true)
						{
							InitHanCardTouchLock();
						}
							break;
                        case Card.CARDANI_OPEN_CARD_MISS:
						if( IsHandCardLock() == true)
						{
							InitHanCardTouchLock();
						}
							break;
					case Card.CARDANI_CENTER_MOVE:
                            // The pile is checked again on arrival because the piles may have
                            // changed while the card moved. A result of 2 means it no longer fits,
                            // so the card gets the miss state and an X instead of being placed.
                            int nCheckCardCenter = CheckFloor(pPutCard.idx, i);
                                Debug.Log("pPutCard.CARDANI_CENTER_MOVE nStateCheck = " + nCheckCardCenter);
							
							if( nCheckCardCenter == 2 )
							{
								int temp = pPutCard.m_nHandCard;

							bShowXCardAni[pPutCard.nCenterPlace] = true;
							if (m_pPlayer[ i ].m_pOpenCard[temp] != null )
							{
								m_pPlayer[ i ].m_pOpenCard[temp].setState(Card.CARDANI_OPEN_CARD_MISS);
							}
					    	m_pPlayer[i].InitPutCard();

					    	if( IsHandCardLock() == true)
						    {
							    InitHanCardTouchLock();
						    }

							}
							else
							{
								
								// nCheckCardCenter is 0 or 1 here: the card snaps to that pile and
								// a copy is added to the floor. The put card and the hand slot are
								// then cleared.
								int nCenterIndex = nCheckCardCenter;	
									
								pPutCard.SetPos( nCenterCardXpos[nCenterIndex], nCenterCardYpos[nCenterIndex], true);
											
								nFloorIndex = nCenterIndex;
											
								m_pFloor.AddCard( nFloorIndex, new Card( pPutCard.nCardNum, pPutCard.m_nXpos, pPutCard.m_nYpos, pPutCard.bBack, i, pPutCard.m_nCardPos, 0));

					    m_pPlayer[i].InitPutCard();

                        m_pPlayer[i].InitPutFloorHand( pPutCard.m_nHandCard );
					    
					    
					    for (int j = 0 ; j < 2 ; j++) {
						     m_pPlayer[j].ReomveShowCard(  );
					    }
					    
					    // When a seat has no cards left the floor is marked as having no open
					    // card, and the push image starts only if that seat is this client's.
					    if( m_pPlayer[i].IsGameOver() == true)
					    {
							if( m_pFloor != null )
							{
								m_pFloor.SetOpenCardEmpty(true);
							}

						    if (i == GetPlayerMyIndex())
						    {
							    m_bPushDraw = true;
						    }

					    }
					    
						// The computer draws automatically after each placed card while it has
						// closed cards and a free slot.
						if (PacketSyncInfo.getInstance.IsAiMode() == true && i == 1 && m_pPlayer[1].m_pCloseCard.Count > 0 && m_pPlayer[1].GetOpenCardCount() < 4)
						{
							bDeckCardAni[1] = true;			
						}

					    
					    // After every placed card both clients check for a stuck position, so in
					    // network mode each sends FLOOR_ADD_CARD, and the handler waits for both.
					    if( IsCheckNoCorrectCard() == true)
					    {
                            Debug.Log("CENTER_MOVE IsCheckNoCorrectCard() TRUE Call!!");

							if(m_bResultPopup == false)
							{
						    if (PacketSyncInfo.getInstance.IsAiMode() == true)
						    {
						        nFloorCheckCount = 0;
						        SetHandCardTouchLock();
                                Debug.Log("CENTER_MOVE OnFloorAddCard() Call!!");
						        OnFloorAddCard();
						    }
						    else
						    {
								MainApp.net.Talk((int)MSG_TYPE.FLOOR_ADD_CARD, MainApp.my.RID);
						    }
							}

							if(IsHandCardLock() == true)
							{
								InitHanCardTouchLock();
							}

					    }
						else if(IsHandCardLock() == true)
						{
							InitHanCardTouchLock();
						}

							}
							
							break;
							
							
					case Card.CARDANI_NO_CARD_DECK_MOVE:
							
                            m_pPlayer[i].InitPutCard();

					    if( IsCheckNoCorrectCard() == true)
					    {
                            Debug.Log(" NO_CARD_DECK_MOVE IsCheckNoCorrectCard() TRUE Call!!");
							if(m_bResultPopup == false)
							{							

						    if (PacketSyncInfo.getInstance.IsAiMode() == true)
						    {
						    	nFloorCheckCount = 0; 

						        SetHandCardTouchLock();
                                Debug.Log("NO_CARD_DECK_MOVE OnFloorAddCard() Call!!");
						        OnFloorAddCard();
						    }
						    else
						    {
								MainApp.net.Talk((int)MSG_TYPE.FLOOR_ADD_CARD, MainApp.my.RID);
						    }
							}

							if(IsHandCardLock() == true)
							{
								InitHanCardTouchLock();
							}

					    }
						else if(IsHandCardLock() == true)
						{
							InitHanCardTouchLock();
						}
							break;
						}
						
						
					}
				}
			else
			{
				m_pPlayer[i].draw2();
			}
		}
		
		
		
                imgComcard.drawFlipY(10f, 10f, true);

        base.onPaint();

		// Shown for every locale except Korea. The x offset shifts with the number of digits; a
		// betting of 0 is drawn as 1. Example: 0 is drawn as 1 at +28, 50 at +24, 150 at +20.
		if( bettingimg != null && Locale.isKorea() == false )
		{
			bettingimg.draw((GameManager.ASW - 256), 10);

            int nDiamondXpos = GameManager.ASW - 222;
			int nDiamondYpos = 40;

            if(nRoomBetting == 0)
            {
                numDiamond.draw( nRoomBetting + 1, nDiamondXpos + 28, (nDiamondYpos + 60), exPlane.Anchor.TopCenter);
            }  
            else if(nRoomBetting > 100)
            {
                numDiamond.draw( nRoomBetting, nDiamondXpos + 20, (nDiamondYpos + 60), exPlane.Anchor.TopCenter);
            }
            else
            {
                numDiamond.draw( nRoomBetting, nDiamondXpos + 24, (nDiamondYpos + 60), exPlane.Anchor.TopCenter);
            }

		}
		
		// Bobs the push image on a 0.6 s cycle in 4 px steps every 0.05 s: up from 370 to 350
		// during the first 0.3 s, then back down. Example: 0.12 s gives y 362 and 0.42 s gives y
		// 358.
		if( m_bPushDraw )
		{
			m_PushTime += deltaTime;
		
			if( m_PushTime > 0.6f )
				m_PushTime = 0f;

			if( m_PushTime < 0.3f)
			{
				
				if( m_PushTime < 0.05f )
					pushimg.draw(120, 370);
                else if (m_PushTime < 0.10f)
                    pushimg.draw(120, 366);
                else if (m_PushTime < 0.15f)
                    pushimg.draw(120, 362);
                else if (m_PushTime < 0.20f)
                    pushimg.draw(120, 358);
                else if (m_PushTime < 0.25f)
                    pushimg.draw(120, 354);
                else if (m_PushTime < 0.30f)
                    pushimg.draw(120, 350);
			}
			else
			{

				if( m_PushTime < 0.35f )
                    pushimg.draw(120, 350);
                else if (m_PushTime < 0.40f)
                    pushimg.draw(120, 354);
                else if (m_PushTime < 0.45f)
                    pushimg.draw(120, 358);
                else if (m_PushTime < 0.50f)
                    pushimg.draw(120, 362);
                else if (m_PushTime < 0.55f)
                    pushimg.draw(120, 366);
                else if (m_PushTime < 0.6f)
                    pushimg.draw(120, 370);

			}
		}
		


		// Each flag starts its particle once and is cleared at once; the effect is destroyed when
		// isPlay turns false. In AI mode, the end of a placement effect is also where the
		// computer's win is detected.
		for (int i = 0 ; i < 2 ; i++) {
			if(bShowCardAni[i] == true)
			{
				bShowCardAni[i] = false;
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
				if(ShowCard[i].isPlay() == false)
				{
					bShowCardAni[i] = false;
					ShowCard[i].destroy();
					ShowCard[i] = null;


                     if (PacketSyncInfo.getInstance.IsAiMode() == true)
                     {
					   if(IsComputerGameOver() == true)
						{

						if (m_bResultPopup == false)
						{
                        PacketSyncInfo.getInstance.SetShffle( false );
					    m_bResultPopup = true;
                            m_bGameStart = false;
					    OnResultPopup(Convert.ToInt32(StageInfo.getInstance.getOtherPID()));
                        SetHandCardTouchLock();
				        PacketSyncInfo.getInstance.SetWinID(Convert.ToInt32(StageInfo.getInstance.getOtherPID()));
						}
						}
					}
				}
			}
			


			// The X effect also plays the miss sound each time it starts.
			if(bShowXCardAni[i] == true)
			{
				bShowXCardAni[i] = false;
				if(ShowXCard[i] == null)
				{
					Ctrl.theSoundMgr.playFX( SoundManager.SND_MISS );
					
					ShowXCard[i] = new EffectParticle("miss");
					ShowXCard[i].setPosition(nCenterCardXpos[i] + 43, nCenterCardYpos[i] + 65);
					ShowXCard[i].play(false);
				}
			}
			
			if(ShowXCard[i] != null)
			{
				if(ShowXCard[i].isPlay() == false)
				{
					bShowXCardAni[i] = false;
					ShowXCard[i].destroy();
					ShowXCard[i] = null;
				}
			}
		}
		
		
		// Before the floor move starts, any pile effect still playing is removed, so effects from
		// the old pile cards do not stay on screen.
		if (bFloorCardMoveAni == true)
		{
			bFloorCardMoveAni = false;
			if(FloorCardMoveEff == null)
			{
										
				for (int i = 0 ; i < 2 ; i++)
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
		
		if( FloorCardMoveEff != null )
		{
			if( FloorCardMoveEff.isPlay() == false)
			{
				bFloorCardMoveAni = false;
				
				FloorCardMoveEff.destroy();
				FloorCardMoveEff = null;
			}
		}


		// Win and miss effects follow the same one-shot create, poll and destroy pattern as the
		// others.
		if(bWinAni == true)
		{
			bWinAni = false;
			if( WinEff == null )
			{
				WinEff = new EffectParticle("win");
				WinEff.play(false);
			}
		}


		if( WinEff != null )
		{
			if( WinEff.isPlay() == false)
			{
				bWinAni = false;
				
				WinEff.destroy();
				WinEff = null;
			}
		}
		
		if(bMissAni == true)
		{
				bMissAni = false;
				if(MissEff == null)
				{
					Ctrl.theSoundMgr.playFX( SoundManager.SND_MISS );
					
					MissEff = new EffectParticle("miss");
					MissEff.play(false);
				}
		}
		
		
		if( MissEff != null )
		{
			if( MissEff.isPlay() == false)
			{
				bMissAni = false;
				
				MissEff.destroy();
				MissEff = null;
			}
		}

		// new stage
        StageAnidraw();


		procBtnNotification();
	}
	
	
	/// <summary>
	/// Takes at most one message per frame. While a move animation holds the lock or the floor
	/// restart plays, only READY, RE_READY, RE_GAME_REQUST and QUIT go through; any other type
	/// waits at the head.
	/// </summary>
	private void NetCheck()
	{
            if (MainApp.getInstance.netMsgs.Count > 0)
            {
			// A message applied here may start an animation that sets the lock again, so the next
			// frame's message can then be held back.
			if (IsHandCardLock() == false && bFloorNotStartAni == false)
			{
				OnNetMessage((csNetwork.typeNotify) MainApp.getInstance.netMsgs.Dequeue());
			}
			else if (((csNetwork.typeNotify) MainApp.getInstance.netMsgs.Peek()).nNotifyType == (int)MSG_TYPE.RE_READY)
			{
				    OnNetMessage((csNetwork.typeNotify) MainApp.getInstance.netMsgs.Dequeue());
			}           
			else if (((csNetwork.typeNotify) MainApp.getInstance.netMsgs.Peek()).nNotifyType == (int)MSG_TYPE.READY)
			{
				   OnNetMessage((csNetwork.typeNotify) MainApp.getInstance.netMsgs.Dequeue());
			}           
			else if (((csNetwork.typeNotify) MainApp.getInstance.netMsgs.Peek()).nNotifyType == (int)MSG_TYPE.RE_GAME_REQUST)
			{
				   OnNetMessage((csNetwork.typeNotify) MainApp.getInstance.netMsgs.Dequeue());
			}           
			else if (((csNetwork.typeNotify) MainApp.getInstance.netMsgs.Peek()).nNotifyType == (int)MSG_TYPE.QUIT)
			{
				   OnNetMessage((csNetwork.typeNotify) MainApp.getInstance.netMsgs.Dequeue());
			}           
		}
	}

	/// <summary>
	/// Plays the round-start animation, or the floor-restart animation, one at a time through
	/// ReadyStartEff. When either ends, its flag is cleared and setBack(false) is called; the floor
	/// restart also releases the touch lock.
	/// </summary>
	private void StageAnidraw()
	{
		if(bReadyStartAni == true)
		{

			if(ReadyStartEff == null)
			{
				Ctrl.theSoundMgr.playFX( SoundManager.SND_START );

				ReadyStartEff = new EffectParticle("ready_start");
				ReadyStartEff.play(false);
			}

			if( ReadyStartEff != null )
			{
				if( ReadyStartEff.isPlay() == false)
				{
					PacketSyncInfo.getInstance.InitWaitTime();            // 다시 Waiting Time 시작.

					bReadyStartAni = false;
					
					ReadyStartEff.destroy();
					ReadyStartEff = null;
					// This undoes the setBack(true) from OnStartCardPosition.
					setBack(false);
				}
			}
		}
		else if(bFloorNotStartAni == true)
		{

			if(ReadyStartEff == null)
			{
				Ctrl.theSoundMgr.playFX( SoundManager.SND_START2 );

				ReadyStartEff = new EffectParticle("ready_start2");
				ReadyStartEff.play(false);
			}

			if( ReadyStartEff != null )
			{
				if( ReadyStartEff.isPlay() == false)
				{
					
					bFloorNotStartAni = false;
					if(IsHandCardLock() == true)
					{
						InitHanCardTouchLock();
					}			
					ReadyStartEff.destroy();
					ReadyStartEff = null;
					setBack(false);
				}
			}
		}
	}

	/// <summary>
	/// Passes a pending notification id to MainApp as the next scene and resets it to -1, so each
	/// id is passed once.
	/// </summary>
	private void procBtnNotification()
	{
		if (nNotificationID < 0)
			return;

		MainApp.getInstance.nScene = nNotificationID;
		nNotificationID = -1;
	}
	
	/// <summary>
	/// True when nHandCard is one above or one below nFloorCard, with wrap-around between 13 and 1.
	/// Example: floor 5 matches 4 or 6; floor 13 matches 12 or 1; floor 1 matches 2 or 13.
	/// </summary>
	public bool CheckCard(int nFloorCard , int nHandCard)
	{
		bool bCardCheck = false;
		int[] nCheck = {0,0};
		
		nCheck[0] = nFloorCard + 1;
		if(nCheck[0] == 14)
			nCheck[0] = 1;
		
		nCheck[1] = nFloorCard - 1;
		if(nCheck[1] == 0)
			nCheck[1] = 13;

		
		if( nHandCard == nCheck[0] || nHandCard == nCheck[1])
		{
			bCardCheck = true;
		}
		
		return bCardCheck;
		
	}

	
	/// <summary>
	/// Looks only at seat 0, which is this client's seat in AI mode, where it is used.
	/// </summary>
	public bool IsMyGameOverCheck()
	{
		bool bCheck = false;
        if (m_pPlayer[0] != null && m_pPlayer[0].IsGameOver() == true)
		{
			bCheck = true;
		}

		return bCheck;
	}

	/// <summary>
	/// True if either seat has no cards left.
	/// </summary>
	public bool IsPlayerGameOverCheck()
	{
		bool bCheck = false;
	
                for (int i = 0; i < 2; i++)
                {
            if (m_pPlayer[i] != null && m_pPlayer[i].IsGameOver() == true)
            {
				bCheck = true;
			}
			
		}

		return bCheck;
	}
	
	/// <summary>
	/// Returns the pile index (0 or 1) where the card can go, or 2 if none. While one pile is empty
	/// and nobody has finished, a player may only use their own pile. Otherwise empty piles come
	/// first, then the first pile whose number fits.
	/// </summary>
	public int CheckFloor(int nCardNum, int nPlayerKind)
	{
		int nFloorCard = 2;		
		bool bCheckMaster = false;
		
		// Example: floor [0, 7] with nobody finished. Seat 0 gets pile 0 because it is empty. Seat
		// 1 with card 8 gets pile 1, since 7 and 8 fit; with card 3 it gets 2.
		if( m_pFloor.GetCardNumber(0) == 0 || m_pFloor.GetCardNumber(1) == 0  )
						bCheckMaster = true;
		
		for(int i = 0 ; i < 2 ; i++)
		{
			if( m_pPlayer[i] != null && m_pPlayer[i].IsGameOver() == true)
			{
				bCheckMaster = false;
			}
		}
			
		if(bCheckMaster == true)
		{
			if(m_pFloor.GetCardNumber(nPlayerKind) == 0)
			{
			   	 nFloorCard = nPlayerKind;
				return nFloorCard;
			}

			if( CheckCard(m_pFloor.GetCardNumber(nPlayerKind), nCardNum) == true)
			{
			   	 nFloorCard = nPlayerKind;
				return nFloorCard;
			}
		}
		else
		{
			// With both piles empty, the card goes to the player's own pile.
			if( m_pFloor.GetCardNumber(0) == 0 && m_pFloor.GetCardNumber(1) == 0)
			{
			   	 nFloorCard = nPlayerKind;
				return nFloorCard;
			}
			
			
			for(int i = 0 ; i < 2 ; i++)
			{
				if(m_pFloor.GetCardNumber(i) == 0)
				{
					nFloorCard = i;
					return nFloorCard;
				}
			}
            for (int i = 0; i < 2; i++)
            {
				if( CheckCard(m_pFloor.GetCardNumber(i), nCardNum) == true)
				{
					nFloorCard = i;
					return nFloorCard;
				}
			}
		}
			
		return nFloorCard;
	}
	
	
	
	/// <summary>
	/// Touches are refused before the shuffle, during start animations and during a miss. A hit on
	/// one of this client's open cards is consumed even after the result is shown. In network mode
	/// the touch is only sent, and it takes effect when HAND_CARD_TOUCH comes back through
	/// NetCheck.
	/// </summary>
	public override bool onPressed(int px, int py) {
        Debug.Log("onPress TOUCH!!");
		if( PacketSyncInfo.getInstance.IsShffleSend() == false) 
		{
			Debug.Log("IsShffleSend() == false" );
		return true;
		}

		
		if( bReadyStartAni == true || bFloorNotStartAni == true)
		{
            Debug.Log("onPressed() bReadyStartAni = " + bReadyStartAni + "bFloorNotStartAni = " + bFloorNotStartAni);
			return true;
		}
		

		if(PacketSyncInfo.getInstance.IsCardMiss() == true)
		{
            Debug.Log("onPressed() IsCardMiss() = " + PacketSyncInfo.getInstance.IsCardMiss());
				return true; // HandCard Touch 자르기.
		}
        try
        {
            for (int i = 0; i < 4; i++)
            {
                if (m_pPlayer[GetPlayerMyIndex()] != null && m_pPlayer[GetPlayerMyIndex()].m_pOpenCard[i] != null)
                {
                    if (m_pPlayer[GetPlayerMyIndex()].m_pOpenCard[i].IsTouch(px, py) == true) // Card Touch Check
                    {
                        if (m_bResultPopup == false)
                        {
                            Debug.Log("SEND HAND_CARD_TOUCH i = " + i + " MyIndex = " + GetPlayerMyIndex());

                            if (PacketSyncInfo.getInstance.IsAiMode() == true)
                                OnHandCardTouch(i, GetPlayerMyIndex());
                            else
                                MainApp.net.Talk((int)MSG_TYPE.HAND_CARD_TOUCH, i, GetPlayerMyIndex());

                            // A touch resets the wait timer so auto-play does not also act on this
                            // turn.
                            PacketSyncInfo.getInstance.InitWaitTime();

                        }
                        return true;
                    }
                }
            }
        }
        catch( NullReferenceException e)
        {
            Debug.Log("Press NullReferenceException = " + e);
        }

		return base.onPressed(px, py);
	}

	
	public override bool onDragged(int px, int py)
	{		
		return base.onDragged(px,py);
	}
	
	/// <summary>
	/// Releases are also consumed while a start animation plays, matching onPressed.
	/// </summary>
	public override  bool onReleased(int px, int py)
	{
        Debug.Log("onPress Released!!");

		if( bReadyStartAni == true || bFloorNotStartAni == true)
		{
			return true;
		}
		return base.onReleased(px,py);
	}
	
	
	/// <summary>
	/// Notification 700 is passed on at once rather than on the next frame.
	/// </summary>
	public void OnResultPopup(int nPlayerID)
	{
        if (MainApp.my.RID == nPlayerID)
            m_bMyWin = true;
        else
            m_bMyWin = false;

        nNotificationID = 700;
        procBtnNotification();
	}



	/// <summary>
	/// Starts the floor reset: the sound, the no-card effect and floor state 3. Callers set the
	/// touch lock before calling, and onPaint releases it when the floor's draw reports the move
	/// done.
	/// </summary>
	public void OnFloorAddCard()
	{
        Debug.Log("OnFloorAddCard Call!!");

		Ctrl.theSoundMgr.playFX( SoundManager.SND_CARDCHANGE );
		bFloorCardMoveAni = true;
		m_pFloor.SetCardState( 3 );
	}
	
	public void OnDeckCard(int nPlayerIndex)
	{
	    bDeckCardAni[nPlayerIndex] = true;
	}
	
	/// <summary>
	/// Starts the chosen open card toward a pile, or into the kill move when no pile fits. A
	/// missing card just releases the lock, so NetCheck is not left blocked.
	/// </summary>
	public void OnHandCardTouch(int i, int nPlayerIndex)
	{
		if( m_pPlayer[nPlayerIndex].m_pOpenCard[i] == null)
		{

			if(IsHandCardLock() == true)
			{
				InitHanCardTouchLock();
			}

			return;
		}

		int nCenterNum = CheckFloor(m_pPlayer[nPlayerIndex].m_pOpenCard[i].idx, nPlayerIndex);
		switch(nCenterNum)
		{
		case 0:
                // bPlayerDraw is false while the card's state and the put card are being changed,
                // and set back to true at the end.
                MainApp.getInstance.bPlayerDraw = false;
                m_pPlayer[nPlayerIndex].m_pOpenCard[i].setCenterPlace( nCenterNum );
                m_pPlayer[nPlayerIndex].m_pOpenCard[i].setState(Card.CARDANI_CENTER_MOVE);
                m_pPlayer[nPlayerIndex].SetPutCard(i);
                m_pPlayer[nPlayerIndex].GetPutCard().m_nPrevState = Card.CARDANI_CENTER_MOVE;
                bShowCardAni[nCenterNum] = true;
                MainApp.getInstance.bPlayerDraw = true;
			break;

		case 1:
                MainApp.getInstance.bPlayerDraw = false;
                m_pPlayer[nPlayerIndex].m_pOpenCard[i].setCenterPlace( nCenterNum );
                m_pPlayer[nPlayerIndex].m_pOpenCard[i].setState(Card.CARDANI_CENTER_MOVE);
                m_pPlayer[nPlayerIndex].SetPutCard(i);
                m_pPlayer[nPlayerIndex].GetPutCard().m_nPrevState = Card.CARDANI_CENTER_MOVE;
                bShowCardAni[nCenterNum] = true;
                MainApp.getInstance.bPlayerDraw = true;
			break;

		// Only this client's own misses turn its cards and start the miss timer; an opponent's
		// miss plays just the kill move.
		case 2:		
		  if(nPlayerIndex == GetPlayerMyIndex())
		  {
		  	OpenCardShow(GetPlayerMyIndex(), true);
		  	PacketSyncInfo.getInstance.SetCardMiss(true);
		  }
                MainApp.getInstance.bPlayerDraw = false;
                m_pPlayer[nPlayerIndex].m_pOpenCard[ i ].setState(Card.CARDANI_OPEN_CARD_KILL_MOVE);
                m_pPlayer[nPlayerIndex].SetPutCard(i);
                m_pPlayer[nPlayerIndex].GetPutCard().m_nPrevState = Card.CARDANI_OPEN_CARD_KILL_MOVE;
                MainApp.getInstance.bPlayerDraw = true;
			break;
		}
	}
}
