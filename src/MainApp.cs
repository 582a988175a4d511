/*
 * Runs a card game's app loop from one shared instance. A queue of JOB values connects to the game
 * server, logs in and retries matchmaking, one job per update while level 1 is loaded. onPaint
 * runs a two-level state machine: nGameState picks a screen handler and nScene picks the step
 * inside it, while dialogs opened by LoadQuestion run through SystemQWindow and hand control back
 * by copying nNextScene into nScene when they close. Server replies arrive as TextFile scenes at
 * OnNetwork_AckURL and fill the static player record, the rank list and the counters. Peer
 * messages are queued in netMsgs for the network game controller, and settings and counters
 * persist in RMS records and PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Only getInstance can create it, because the constructor is private. Many fields are static, so
/// the job queue, the player records and the game id are shared with the controller classes, which
/// reach this object through Ctrl.
/// </summary>
public class MainApp : MainBase
{
	//DIALOG FLAGS// 
	public enum DLG_TYPE : int				{ DLG_NETWORKFAIL=0, DLG_MATCH, DLG_MATCHFAIL, DLG_RECOVERFAIL, DLG_SIMPLE_TEXT, DLG_ACHIVEMENT, DLG_INAPP_CONFIRM, DLG_INAPP_COMPLETE,	DLG_ASP = 1000 };
	/// <summary>
	/// Keys read from argument 0 of scene 1 in every server reply; OnNetwork_AckURL casts that
	/// number to this enum to pick a parser, and any value without a case, including Version,
	/// reaches the logged default.
	/// </summary>
	private enum ASP : int					{ LogIn = 1, Report, UpdateInfo, RankInfo = 6, Error = 117, Version = 777 };
	/// <summary>
	/// Work items for MainJob. OnMainMenu takes one item per call, and IDLE_1SEC blocks the queue
	/// for one second, so enqueueing IDLE_1SEC and then another job delays that job by about a
	/// second.
	/// </summary>
	public enum JOB : int					{ IDLE,IDLE_1SEC, CONNECT, CONNECTING, CONNECT_FAIL, HANDSHAKE, AFTER_HANDSHAKE,  FIND_MATCH, FIND_MATCH_FAIL, SHOW_OPPONENT, START_GAME, 
											  RECOVER_FAIL, SHOW_INAPPS, VICTORY_CEREMONY, SERVER_MSG, CLEAR, SAVE_GAMERID, UPDATE_AC };
	/// <summary>
	/// Values carried in nNotifyType of peer messages; OnNetwork_Talk compares the head of netMsgs
	/// against these to decide what may pass while a popup or result screen is up, and
	/// OnPlayerDisconect builds a QUIT message itself.
	/// </summary>
	public enum MSG_TYPE : int				{ READY, CARD_SHUFFLE, HAND_CARD_TOUCH, DECK_CARD, FLOOR_ADD_CARD,	RESULT_POPUP, RE_READY, RE_GAME_REQUST, FORMATION, 
											  MOVEFOCUS, NEXTFOCUS, CLEARFOCUS, LEFTTIME, MOVE, QUIT, EXPIRED, SKIP_TURN };	
	public enum QUIT_TYPE : int 			{ NO_DIALOG        = -1, 
											  GIVEUP           = 0,       DICONNECT       = 1,   NO_GAME         = 2, 
											  CHECKMATE        = 3,  TIMEOUT         = 4,      STALEMATE_NOMOVE = 5, 
											  STALEMATE_IDLE   = 6,        STALEMATE_NOARM = 7 };	
	
	//--------------------------------------------------------------------
	public static bool bLogin				= false;
	public static int nPurchased_Item		= 0;
	
	
	public static int MARKET					= 0;
	public static string VERSION_NAME			= "1.00.06";
	public static string VERSION_CODE			= "20131008";
	
	/// <summary>
	/// Shared connection. Its callbacks are set in the constructor, in onAwake and in each Connect
	/// call, and onUpdate polls it once per frame after the job step.
	/// </summary>
	public static csNetwork net				= new csNetwork();
	/// <summary>
	/// Local player record: the UUID comes from PlayerPrefs and the remaining fields from the login
	/// reply in parseLogIn.
	/// </summary>
	public static player my					= new player();
	public static player otherplyaer		= new player();
	/// <summary>
	/// Free-counter count as reported by the server; parseLogIn converts it into nCloverCount, and
	/// parseInfo can overwrite it with the long value from scene 2.
	/// </summary>
	public static int nStar 				= 0;
	
	/// <summary>
	/// Scene indices pushed by CallLevel before each level load.
	/// </summary>
	public static Stack LevelHistory		= new Stack();
	/// <summary>
	/// Server id of the recorded game in progress, persisted under 'idLastGame'; zero means none.
	/// UpdateGameResult zeroes it before reporting, so a result goes out at most once.
	/// </summary>
	public static int nGameRID				= 0;
	
	// Find Match
	private static csNetwork.typeFindMatch fmcon;	
	/// <summary>
	/// Number of FindMatch attempts in the current search. Zero means no search is running, which
	/// OnNetwork_FindMatch treats as cancelled; the twentieth attempt switches to an AI opponent.
	/// </summary>
	private int nFMTimes					= 0;
	
	//--------------------------------------------------------------------
	// text file
	private static TextFile aspMsg			= null;
	/// <summary>
	/// Handed to Ctrl's static slots in the constructor so that controllers reach storage, text and
	/// sound without a MainApp reference.
	/// </summary>
	public RMS g_rms = new RMS();
	public SoundManager g_snd = new SoundManager();
	public TextFile g_text = new TextFile();

	//--------------------------------------------------------------------
	public static Queue MainJob 			= new Queue();
	/// <summary>
	/// Short server notices, appended by OnNotificaiton and OnSystemNotify.
	/// </summary>
	public static Queue ShortMsgQue 		= new Queue();
	/// <summary>
	/// Peer messages in arrival order, including the QUIT entries added by OnPlayerDisconect, so a
	/// disconnect is seen only after the moves that came before it.
	/// </summary>
	public Queue netMsgs 					= new Queue();
	public Queue netVoice					= new Queue();
	//--------------------------------------------------------------------
	private static bool bCreated 			= false;
	private static bool bDirty 				= true;
	/// <summary>
	/// Realtime deadline before which OnMainMenu runs no job; IDLE_1SEC sets it one second ahead.
	/// </summary>
	private static float tmJobBlock			= 0f;
	
	/// <summary>
	/// Wait animation shown while a store purchase is pending; ShowWait creates and destroys it.
	/// </summary>
	private EffectParticle DeckAlarm		= null;
	
	
	//Player Slot
	public bool bPlayerDraw					= true;
	
	/// <summary>
	/// Name typed on the ID input screen; gameIdInput rejects it when empty and commits it
	/// otherwise.
	/// </summary>
	public string strIDText					= string.Empty;
	public GUIText IDText					= null;
	public bool isTyping					= false;
	public bool isKeyboardShow				= false;
	private string inputStr					= string.Empty;
	private string pTempStr					= "*";
	
	public long nLevel 						= 1;
	
	/// <summary>
	/// Seconds until the next free counter, as sent by the server. onPaint caps it at 300 and
	/// counts it down by frame time.
	/// </summary>
	public float tmGetClover				= 0.0f;
	public long nElroroCount 			= 0;
	/// <summary>
	/// Free play counters, held in the form produced by def.protectData and read through
	/// def.getProtectData. Playing takes from these first.
	/// </summary>
	public long nCloverCount 				= 0;
	/// <summary>
	/// Purchased or earned counters in the same protected form; they are spent only once the free
	/// count is zero.
	/// </summary>
	public long nCloverCount2 				= 0;
	public long nReserved 					= 0;
	public long nReserved2	 				= 0;

	public long nGameScore					= 0;
	public long nGetMoney 					= 0;
	public long nExp 						= 0;
	public long nBestScore 					= 0;
	
	
	public long nWinCount					= 0;
	public long nLossCount					= 0;
	/// <summary>
	/// Betting balance, stored as a plain value in the game-data record; network results add or
	/// subtract the room bet.
	/// </summary>
	public long nDiamondCount 				= 0;
	public bool bDiamondInit				= false;
	
	public string strUserName				= string.Empty;
	public string strContryCode				= "KR";
	
	public static bool bGift 				= false;
	
	/// <summary>
	/// True when the saved day differs from today; gameTitle consumes it once and, outside the
	/// Korean locale, opens the slot machine state.
	/// </summary>
	public bool bAttendance					= false;
	/// <summary>
	/// Date written into the game-data record and compared with today at the next load to set
	/// bAttendance.
	/// </summary>
	private int nNowMonth					= 0;
	private int nNowDay						= 0;
	
	public int nSpecialItem					= 0;
	public int nTuto						= 0;
	public string strGameID					= string.Empty;
	public bool bAgree						= false;
	public long nSendFBScore				= 0;
	public long nSendScore					= 0;
	
	public long _nRunTimeBestScore			= 0;
	
	public int nTapPoints					= 0;
	public int nBuySpItem					= 0;
	
	private float NowTime					= 0f;
	private float nT = 0f;
	
	//--------------------------------------------------------------------
	int nPopupState							= 0;
	/// <summary>
	/// Text scene of the open dialog. Values of 5000 and up also show an elapsed timer, and 330,
	/// 340, 410 and 450 get special handling.
	/// </summary>
	int nQScene								= 0;

	/// <summary>
	/// Substitution strings for dialog text; callers put the message in index 0 before calling
	/// LoadQuestion.
	/// </summary>
	public string[] strRData				= new string[10];

	NumberSprite numSpade					= null;
	NumberSprite numDiamond					= null;
	
	MSFont myIDFont							= null;
	MSFont mylevelFont						= null;
	
	MSFont ImageLoadingFont					= null;
	int nLodingToggle						= 0;
	
	Vector3 guiscale 						= Vector2.zero;
	
	private EffectParticle TitleFireEff		= null;
	
	public bool				m_bMyImageDownLoad		= false;
	public bool				m_bMyImageDownLoading	= false;
	public bool				m_bOtherImageDownLoad	= false;

	public Image2D			imgMyPhoto				= null;
	public Image2D			imgPopupMyPhoto			= null;
	public Texture2D		imgMyPhotoTexture2D		= null;

	public Image2D			imgOtherPhoto			= null;
	public Texture2D		imgOtherPhotoTexture2D	= null;

	public Image2D 			imgGameBG				= null;
	public Image2D 			introclipimg			= null;
	public int				nClipCount				= 0;
	
	//--------------------------------------------------------------------
	//--------------------------------------------------------------------
	public CtrlMainMenu			ctrlMainMenu		= null;
	public CtrlSingleGame		ctrlSingleGame		= null;
	public CtrlNetworkGame		ctrlNetworkGame		= null;
	public Image2D				option_popup		= null;
	
	long savedTime									= 0L;
	int nTimeManagerState							= 0;
	
	//--------------------------------------------------------------------
	//--------------------------------------------------------------------
	MSFont fontTime									= null;
	int nTempTime									= 0;
	
	bool bRetry										= false;
	
	//--------------------------------------------------------------------
	//--------------------------------------------------------------------
	CtrlGameMain		 ctrlGameMain				= null;
	public CtrlOption	ctrlOption					= null;
	CtrlGameInMenu		ctrlGameInMenu				= null;
	CtrlResult			ctrlResult					= null;
	
 	/// <summary>
 	/// Slots 0–4 hold empty hearts and slots 5–9 full hearts, which are drawn on top of the empty
 	/// ones at the same positions.
 	/// </summary>
 	Image2D[] imgHeart								= new Image2D[10];
 	
 	//---------------------------------------------------------------------------------
	int nNextScene									= 0;
	/// <summary>
	/// Choice made in the last dialog, taken from the text box's nSelected; -1 marks a timeout or a
	/// forced close.
	/// </summary>
	int nParam										= 0;
	
	/// <summary>
	/// Seconds since the current dialog opened, used by the timed dialogs.
	/// </summary>
	private float Matingtimer						= 0f;
	
	private float WatingTimer						= 0f;
	//---------------------------------------------------------------------------------
	
	private MainApp()
    {
		// ID('*' replace)
		strIDText								= string.Empty;
		isTyping								= false;
		isKeyboardShow							= false;
		ImageLoadingFont						= null;
		NowTime									= 0f;
		nLodingToggle							= 0;
		nT 										= 0f;
		m_bMyImageDownLoad = false;
		imgMyPhoto = null;
		imgMyPhotoTexture2D = null;
		m_bOtherImageDownLoad = false;
        m_bMyImageDownLoading = false;
		imgOtherPhoto = null;
		imgOtherPhotoTexture2D = null;
		TitleFireEff							= null;
		
		nNowMonth 								= 0;
		nNowDay	 								= 0;
		
		// Ctrl's slots are filled before loadConfiguration, which itself reads Ctrl.theRMS and
		// Ctrl.theSoundMgr, so these assignments have to stay ahead of it.
		Ctrl.theMainApp = this;
		Ctrl.theRMS = g_rms;
		Ctrl.theText = g_text;
		Ctrl.theSoundMgr = g_snd;
		
		// Masking the tick count to its low 28 bits keeps the seed a non-negative int.
		// Random.Range with ints excludes the upper bound, so def.PROTECTION_DATA lands in
		// 162..1151 and differs from launch to launch.
		Random.seed = (int)(System.DateTime.Now.Ticks & 0x0FFFFFFF);
		def.PROTECTION_DATA = 152 + Random.Range(10, 1000);
		
		// When the config record is missing, loadConfiguration has applied setDefault, and saving
		// at once creates the record for later loads.
		if(!loadConfiguration()) 
		{
			saveConfiguration();
		}
		
		// Both callbacks write into netMsgs, so peer traffic is queued even before a network game
		// controller exists.
		net.cbTalk = OnNetwork_Talk;
		net.cbDisconnect = OnPlayerDisconect;
		
	}
	
	
	/// <summary>
	/// Rebinds the connect and system-notice callbacks only on a live connection; a new connection
	/// gets its callbacks from the Connect call in the CONNECT job.
	/// </summary>
	public void onAwake() {
		if (net.isConnected()) net.SetCallBacks(OnConnected, OnSystemNotify);
		else { }
	}
	
	void OnApplicationQuit() {
		Debug.Log("Disconnect() called OnApplicationQuit()");
		net.Disconnect();
	}
	//--------------------------------------------------------------------
	public static bool getUserData() {
		// PlayerPrefs.GetString returns an empty string for a missing key, so the result is false
		// until a UUID has been saved once.
		my.UUID = PlayerPrefs.GetString("UUID");
		MainApp.nGameRID = PlayerPrefs.GetInt("idLastGame");

		return my.UUID != string.Empty;
	}
	
	public static void resetUserData() {
		// A fresh account uses the device identifier as its UUID, zero records and RP 1500, and is
		// written at once so that getUserData finds it on the next start.
		my.UUID			 = SystemInfo.deviceUniqueIdentifier;
		my.Win			 = 0;
		my.Lose			 = 0;
		my.Victory		 = 0;
		my.Purchased	 = 0;
		
		my.RP			 = 1500;
		my.UsedStar		 = 0;
		
		MainApp.setUserData();
	}
	
	public static void setUserData() {
		// PlayerPrefs.Save writes to disk immediately instead of waiting for the application to
		// exit.
		PlayerPrefs.SetString("UUID", my.UUID);
		PlayerPrefs.SetInt("idLastGame", nGameRID);
		PlayerPrefs.Save();
	}
	
	public void OnStart() {
		// Called from the title screen after loadGameData. A player without a stored UUID gets one
		// here, before any login request uses it.
		MainApp.getUserData();
		if(MainApp.my.UUID != string.Empty) { }
		else MainApp.resetUserData();
		
		// Clearing the block lets the first job run at once. A pending CONNECT_FAIL is left for
		// OnMainMenu to handle instead of queueing another connection attempt.
		tmJobBlock  = 0.0f;
		if (!MainJob.Contains(JOB.CONNECT_FAIL)) {
			if (net.isConnected()) MainJob.Enqueue(JOB.HANDSHAKE); 
			else MainJob.Enqueue(JOB.CONNECT);
		}	
	}
	
	public static void CallLevel(int nLevel) {
		Debug.Log("CallLevel nLevel = " + nLevel);
		// Loading the level that is already loaded is skipped, so the history never records a
		// level followed by itself.
		if (Application.loadedLevel == nLevel) return;
		LevelHistory.Push(Application.loadedLevel);
		Application.LoadLevel(nLevel);
	}
	
	public static void returnLevel() {
		Debug.Log("returnLevel() call!!!");
		
	}

	public override void onUpdate() {
		// Only level 1 runs the job queue; on every other level the only job check is for a
		// pending CONNECT_FAIL.
		int nLevel = Application.loadedLevel;
		switch(nLevel) {
		case 1 : OnMainMenu(); break;
		default : OnDefault(); break;
		}

		// Polling after the job step lets callbacks fired during the poll enqueue work that the
		// next frame picks up.
		net.Poll();
	}
	
	private void OnDefault() {
		if(0 < MainJob.Count && MainJob.Contains(JOB.CONNECT_FAIL)) {
			Debug.Log("OnDefault() call returnLevel()");
			MainApp.returnLevel();
		}	
	}
	
	private void OnMainMenu() {

		// While an IDLE_1SEC wait is active nothing is dequeued. One job runs per call, so a queue
		// of IDLE_1SEC followed by X runs X on the first frame after the second has passed.
		if (tmJobBlock >= Time.realtimeSinceStartup) return;
		
		if (0 < MainJob.Count) {
			switch((JOB)MainJob.Dequeue()) {
				case JOB.CONNECT:
						TStoreInAppManager.Instance.getKRCode();
						net.Connect("203.0.113.10", 17470, OnConnected, OnNotificaiton);
						
						// IDLE_1SEC followed by CONNECTING re-checks the link once a second;
						// OnConnected clears the queue when the attempt resolves, which ends this
						// loop.
						MainJob.Enqueue(JOB.IDLE_1SEC); MainJob.Enqueue(JOB.CONNECTING); break;
				case JOB.CONNECTING:
						// CONNECTING ends silently once connected, because HANDSHAKE is queued by
						// OnConnected and not here.
						if (!net.isConnected()) {
							MainJob.Enqueue(JOB.IDLE_1SEC); MainJob.Enqueue(JOB.CONNECTING);
						}
						break;
				case JOB.CONNECT_FAIL:
						Debug.Log("CONNECT_FAIL");
						// During a network game the failure tears the room down. Elsewhere any
						// open dialog is closed, then the network-failure question opens with next
						// scene 10000, which onPaint turns into quitting (choice 0) or
						// reconnecting (choice 1).
						if ( ctrlNetworkGame != null || IsNetworkGame()) {
							Debug.Log("RoomDisconnectLeave()");
							RoomDisconnectLeave();
						} else { 
							if (nPopupState == def.ONWINDOW) {
								closePopup();
								Debug.Log("Close Window Popup!");
							}
							nScene = 1;
							strRData[0] = def.getString(defText.Type.NETWORK_NOT_CONNECT);
							LoadQuestion(360, 10000);
							Debug.Log("CONNECT_FAIL POPUP SHOW");
						}
						break;

				case JOB.HANDSHAKE:
							// Reloading the config restores the counters from storage. Saving game
							// data and then loading it back writes today's date, so bAttendance is
							// false after this step.
							if (!loadConfiguration()) saveConfiguration();
							
							saveGameData();
							loadGameData();
							
							net.SetLocale();
							net.EnterRoom(0);
							// The login reply returns to OnNetwork_AckURL under the LogIn key,
							// where parseLogIn fills the player record and queues AFTER_HANDSHAKE.
							net.ReqURL("ACC_LogIn.asp?UDID=" + my.UUID + "&TM=" + MARKET + "&VN=" + VERSION_NAME, OnNetwork_AckURL);
							break;
				case JOB.AFTER_HANDSHAKE:							
							// A non-zero stored game id means a game was in progress when the app
							// last ran; ResumeMatch is called for it.
							if (0 != nGameRID) ResumeMatch();
							else { }
							break;

				case JOB.SHOW_INAPPS: break;
				case JOB.IDLE_1SEC: tmJobBlock = Time.realtimeSinceStartup + 1.0f; break;
				case JOB.FIND_MATCH:
						// A new attempt is made only while the matching dialog is open. If it was
						// closed, the count resets to 0, and OnNetwork_FindMatch then treats the
						// search as cancelled.
						Debug.Log("OnMainMenu() In FindMatch() CAll");
						if (nPopupState == def.ONWINDOW) FindMatch();
						else { nFMTimes = 0; 
							Debug.Log("Diskiko");
							Debug.Log("Diskiko");
							Debug.Log("Diskiko");
							Debug.Log("Diskiko");
							Debug.Log("Diskiko");
						}
						break;

				case JOB.FIND_MATCH_FAIL: break;
				// AI strength follows the AI index in bands of five: 0–4 sets other-win 11 and AI
				// time 4, 5–9 sets 31 and 3, 10–14 sets 51 and 2, 15–19 sets 71 and 1, and 20 or
				// more changes neither. Index 7, for example, sets 31 and 3.0. AI games carry no
				// bet.
				case JOB.START_GAME:
						Debug.Log("START_GAME Call!!");
						if (ctrlSingleGame == null) {
							if (ctrlNetworkGame == null) {
								if (PacketSyncInfo.getInstance.IsAiMode()) {
									CtrlNetworkGame.nRoomBetting = 0;
									if (PacketSyncInfo.getInstance.getAiIndex() < 5) {
										StageInfo.getInstance.SetOtherWin(11);
										StageInfo.getInstance.SetNetAiTime(4);
									} else if (PacketSyncInfo.getInstance.getAiIndex() < 10) {
										StageInfo.getInstance.SetOtherWin(31);
										StageInfo.getInstance.SetNetAiTime(3.0f);
									} else if (PacketSyncInfo.getInstance.getAiIndex() < 15) {
										StageInfo.getInstance.SetOtherWin(51);
										StageInfo.getInstance.SetNetAiTime(2.0f);
									} else if (PacketSyncInfo.getInstance.getAiIndex() < 20) {
										StageInfo.getInstance.SetOtherWin(71);
										StageInfo.getInstance.SetNetAiTime(1.0f);
									}
								}
								Debug.Log("JOB.START_GAME IN");
								// With no network controller yet, the first match starts through
								// scene 7777 in gameMainMenu. If a dialog is showing, scene 9990
								// lets SystemQWindow close it first and then set 7777.
								if (nPopupState == def.ONWINDOW) {
									Debug.Log("First Match def.QWINDOW closepopup()");
									nScene = 9990;
								} else {
									Debug.Log("First Match 7777");
									nScene = 7777;
								}
							} else if (PacketSyncInfo.getInstance.IsAiMode()) {
								// A controller already exists here (a rematch), so only AI mode
								// restarts, directly through closeNetAiModeNetworkIn, with the
								// same strength bands as above.
								CtrlNetworkGame.nRoomBetting = 0;
								if (PacketSyncInfo.getInstance.getAiIndex() < 5) {
									StageInfo.getInstance.SetOtherWin(11);
									StageInfo.getInstance.SetNetAiTime(4);
								} else if (PacketSyncInfo.getInstance.getAiIndex() < 10) {
									StageInfo.getInstance.SetOtherWin(31);
									StageInfo.getInstance.SetNetAiTime(3.0f);
								} else if (PacketSyncInfo.getInstance.getAiIndex() < 15) {
									StageInfo.getInstance.SetOtherWin(51);
									StageInfo.getInstance.SetNetAiTime(2.0f);
								} else if (PacketSyncInfo.getInstance.getAiIndex() < 20) {
									StageInfo.getInstance.SetOtherWin(71);
									StageInfo.getInstance.SetNetAiTime(1.0f);
								}
								closeNetAiModeNetworkIn();
							}
						}
						break;
				case JOB.CLEAR:
						MainJob.Clear();
						Debug.Log("JOB.CLEAR!!");
						break;
				
				case JOB.SERVER_MSG: break;
			}
		}
		
		if(bDirty) { bDirty = false; }
	}
	
	/// <summary>
	/// Maps dialog result codes: -999 quits the application, 998 resets the stored account before
	/// calling returnLevel, and 999 only calls returnLevel. Every path returns false.
	/// </summary>
	public static bool OnEventResult(int nResult, TextFile src) {
		switch(nResult) {
			case -999: Application.Quit(); return false;
			case 998: MainApp.resetUserData(); 
					Debug.Log("OnEventResult 998 returnLevel() returnLevel() call");
					returnLevel(); return false;
			case 999: 
					Debug.Log("OnEventResult 999 returnLevel() returnLevel() call");
					returnLevel(); return false;
		}
		
		return false;
	}
	
	public static void OnConnected(bool bConnected) {
		// Clearing first discards the pending CONNECTING poll, which stops the connect loop. A
		// failed connection waits one second before CONNECT_FAIL runs.
		MainJob.Clear();

		if(bConnected) MainJob.Enqueue(JOB.HANDSHAKE);
		else { MainJob.Enqueue(JOB.IDLE_1SEC); MainJob.Enqueue(JOB.CONNECT_FAIL); }
	}
	
	public static void OnSystemNotify(csNetwork.typeNotify msg) {
		switch(msg.nNotifyType) {
			// Notice type 1 with a positive parameter is shown in whole minutes by integer
			// division, so 150 gives 2; a parameter of zero or less disconnects at once.
			case 1 :
				if(msg.nParam1 <= 0) { net.Disconnect(); }
				else ShortMsgQue.Enqueue(string.Format(csText.@get(csText.Type.SERVER_DOWN), msg.nParam1/60));
				break;
			default : break;
		}
	}
	
	public static void OnNotificaiton(string strMessage) {
		ShortMsgQue.Enqueue(strMessage);
	}
	
	public void OnNetwork_AckURL(TextFile src) {
		// Every reply opens with scene 1, whose first argument is the ASP key; a reply without
		// scene 1 is ignored. The Error case keeps the reply in aspMsg and queues SERVER_MSG.
		if(src.readScene(1) == false) return;
				
		ASP nScene = (ASP)src.getIntArg(0);
		Debug.Log("nSceneKey = " + nScene);
		switch(nScene) {
			case ASP.LogIn :
				{
					Debug.Log("OnNetwork_AckURL() NSceneKey ASP.LogIn");
					parseLogIn(src);	
					MainJob.Enqueue(JOB.AFTER_HANDSHAKE);
				}
				break;
			case ASP.UpdateInfo: parseInfo(src); break;
			case ASP.RankInfo	: parseRankInfo(src); break;
			case ASP.Report		: parseRecord(src); break;
			case ASP.Error		: aspMsg = src; MainJob.Enqueue(JOB.SERVER_MSG); break;
			default				: Debug.LogError("Unknown Scene Key" + nScene); break;
		}
	}
	
	//---------------------------------------------------------------------------------------------------
	private int GetStageAC(long lAC) {
		// Only exact values in the series 0, 2, 6, 14 … 1022, where each value is double the
		// previous one plus 2, map to stages 1 through 10, and 2046 or anything above maps to 10.
		// Any other value, such as 15 or 100, falls to the default of 1.
		int nStageAC = 1;
		switch(lAC) {
		case 0 : nStageAC = 1; break;
		case 2 : nStageAC = 2; break;
		case 6 : nStageAC = 3; break;
		case 14 : nStageAC = 4; break;
		case 30 : nStageAC = 5; break;
		case 62 : nStageAC = 6; break;
		case 126 : nStageAC = 7; break;
		case 254 : nStageAC = 8; break;
		case 510 : nStageAC = 9; break;
		case 1022 : nStageAC = 10; break;
		case 2046 : nStageAC = 10; break;
		default : nStageAC = 1; break;
		}
	
		if(lAC > 2046) nStageAC = 10;
		return nStageAC;
	}
	
	private void parseLogIn(TextFile src) {
		// FB Login 체크한다.
		if (PacketSyncInfo.getInstance.IsFbData()) {
			Debug.Log("Send FB Ranking()");
			SendFBRanking("Rank_Result.asp?S=0&L=100&FFID=" + PacketSyncInfo.getInstance.getfbjsonData());
		}
		
		// Scene 2 holds the name on its first line and ten numeric arguments in a fixed order;
		// reading them in any other order would shift every field.
		if (src.readScene(2) == false) return;

		my.Name			= src.readNextLine();
		
		my.RID 			= src.getIntArg(0);
		my.RP 			= src.getIntArg(1);
		my.LC 			= src.getIntArg(2);
		my.Victory 		= src.getIntArg(3);
		my.Win			= src.getIntArg(4);
		my.Lose			= src.getIntArg(5);
		nStar			= src.getIntArg(6);
		my.Purchased	= src.getIntArg(7);
		long nAC		= src.getLongArg(8);
		 
		tmGetClover		= src.getIntArg(9);
		
		int nACStage = GetStageAC(nAC);
		Debug.Log("nAC = " + nAC + "nACStage = " + nACStage + "parseLogIn() tmGetClover = " + tmGetClover);
		StageInfo.getInstance.SetStage(nACStage);
		bLogin = true;
		
		Debug.Log("my.Purchased  = " + my.Purchased);
		// A negative purchase count from the server is reported back as a positive purchase and
		// then treated as zero locally. For example, -5 calls UpdatePurchased(5), which has no
		// price entry and sends price 0.
		if (my.Purchased < 0) {
			UpdatePurchased(-1 * my.Purchased);
			my.Purchased = 0;
		}
		// Both counters are rebuilt from the server values here, replacing whatever
		// loadConfiguration restored.
		nCloverCount 	= def.protectData(nStar);
		nCloverCount2 	= def.protectData(my.Purchased);
		getInstance.nWinCount 	= my.Win;
		// Both branches take the balance from the Victory field; the branch only decides whether
		// the init flag is cleared first.
		if (getInstance.bDiamondInit) { getInstance.bDiamondInit = false; getInstance.nDiamondCount = my.Victory; }
		else getInstance.nDiamondCount 	= my.Victory;
		
		getInstance.strUserName = my.Name;
		StageInfo.getInstance.SetMyID(my.Name);
		Debug.Log("Login Info SetMyID = " + my.Name);
		Debug.Log("tmGetClover = " + tmGetClover + "nStar = " + nStar + "Name = " + my.Name + "my.RID = " + my.RID + "my.RP = " + my.RP + "my.LC = " + my.LC + "my.Victory = " +  my.Victory 
		+ "my.Win = " +  my.Win + "my.Lose = " +  my.Lose + "my.Purchased = "+ my.Purchased + "nClovercount = " + def.getProtectData(nCloverCount2));
		StageInfo.getInstance.SetMyPID("" + my.RID);
		// A stored ID, or a non-empty Facebook name, requests a download of the player's own
		// photo.
		if (StageInfo.getInstance.getMyID() != string.Empty) {
			m_bMyImageDownLoad = true;
		}
		
		if (PacketSyncInfo.getInstance.IsFbData() && PacketSyncInfo.getInstance.getfbname() != string.Empty) {
			m_bMyImageDownLoad = true;
		}
		
		bDirty = true;
		
		Debug.Log("0Login Info Create Time SendRanking Call!");
		// Ranks are requested only when the main menu exists and has not yet shown them.
		if (ctrlMainMenu != null) {
			Debug.Log("1Login Info Create Time SendRanking Call!");
			if (!CtrlMainMenu.bShowRank) {
				Debug.Log("2Login Info Create Time SendRanking Call!");
				SendRanking();
			}
		}
		// MatchedRID is replaced before the optional scene 20 is checked, so without that scene it
		// holds three zeros.
		fmcon.MatchedRID				= new int[3];
		
		if (false == src.readScene(20)) return;

		
		for(int i = 0; i < 3; ++i) fmcon.MatchedRID[i] = src.getIntArg(i);
	}
	
	private void parseRankInfo(TextFile src) {
		// Scene 11 carries the player's own rank. Each later scene is one entry of three numbers
		// and two text lines, plus a third line (the Facebook id) only when Facebook data is
		// active, so the reply has to match that flag or every later line shifts.
		if(src.readScene(11) == false) return;
		
		
		int nMyRank 	= src.getIntArg(0);
		Debug.Log("nMyRank = " + nMyRank);
		int nRank 		= 0;
		int nWin 		= 0;
		int nDaller		= 0;
		string strLoc	= string.Empty;
		string strName	= string.Empty;
		string strFID	= string.Empty;
		int i			= 0;
		
		while(src.readNextScene() == true) {	
			nRank 		= src.getIntArg(0);
			nWin 		= src.getIntArg(1);
			nDaller 	= src.getIntArg(2);
			strLoc		= src.readNextLine();
			strName		= src.readNextLine();
			
			if (PacketSyncInfo.getInstance.IsFbData()) {
				strFID		= src.readNextLine();
				Debug.Log("strFID = " + strFID);
			}
			
			// The rank number sent for each entry is only logged; the entry's position in the
			// reply decides the rank shown, as i + 1.
			if(ctrlMainMenu != null)
			{
				CtrlMainMenu.rankList[i].nData = nDaller;
				CtrlMainMenu.rankList[i].nLv = getLevel(nWin);
				CtrlMainMenu.rankList[i].nRank = (i + 1);
				if (strName.Length > 0) {
					CtrlMainMenu.rankList[i].strID = strName;
					CtrlMainMenu.rankList[i].strUserName = strName;
				}
					
				if (PacketSyncInfo.getInstance.IsFbData()) {
					CtrlMainMenu.rankList[i].strFID = strFID;
				}
				
				// Country codes of one or two letters are upper-cased, and empty or longer values
				// fall back to 'KR'. For example, 'us' becomes 'US' and 'kor' becomes 'KR'.
				if(strLoc.Length >= 0) {
					if (strLoc.Length > 2 || strLoc.Length == 0) {
						CtrlMainMenu.rankList[i].strLanguage = "KR";
					} else {
						CtrlMainMenu.rankList[i].strLanguage = strLoc.ToUpper();
					}
				}
			}
			i++;
			Debug.Log("RankINfo nRank = " + nRank + "nWin = " + nWin + "nDaller = " + nDaller + "strLoc = " + strLoc + "strName = " + strName);
		}
		
		// nMaxRank is one more than the entry count, so 100 entries give 101; GetMyRank stops its
		// scan at nMaxRank - 1 for that reason.
		CtrlMainMenu.nMaxRank = i + 1;
		Debug.Log("nMyRank = " + nMyRank + "nMaxRank = " + CtrlMainMenu.nMaxRank);
		// Without a stored ID the player's rank is set to the entry count. Otherwise a rank up to
		// 100 is refined by name, and that entry's country code becomes the player's.
		if(StageInfo.getInstance.getMyID() == string.Empty) {
			CtrlMainMenu.nMyRank = i;
		} else {
			if (nMyRank < 101) nMyRank = GetMyRank(nMyRank);
			CtrlMainMenu.nMyRank = nMyRank;
			if (nMyRank < 101)
				getInstance.strContryCode = CtrlMainMenu.rankList[nMyRank - 1].strLanguage;
		}
		
		CtrlMainMenu.bShowRank = true;
		Debug.Log ("RankInfo Receive bShowRank = TRUE");
	}
	
	private int GetMyRank(int nMyRank) {
		// Searches entries from index nMyRank up to nMaxRank - 2 for a name equal to strUserName,
		// trimming each stored name in place. A match at index i returns i + 1, so server rank 3
		// with the name found at index 5 gives 6. With no match the server rank stands.
		int nAreaMyRank = nMyRank;
		Debug.Log("GetMyRank() nMyrank = " + nMyRank + "nMaxRank = " + CtrlMainMenu.nMaxRank);
		for (int i = nMyRank; i < CtrlMainMenu.nMaxRank - 1; i++) {
			CtrlMainMenu.rankList[i].strUserName = CtrlMainMenu.rankList[i].strUserName.Trim();
			if (CtrlMainMenu.rankList[i].strUserName.CompareTo(getInstance.strUserName) == 0) {
				nAreaMyRank = i + 1;
				Debug.Log("GetMyRank nAreaMyRank = " + nAreaMyRank);
				return nAreaMyRank;
			}
		}
		return nAreaMyRank;
	}
	
	private void parseInfo(TextFile src) {
		// The header arguments come from scene 1, which OnNetwork_AckURL has already opened: 1 is
		// the type, 2 the job to re-queue, 3 purchases, 4 free counters and 5 the timer. They are
		// applied even when scene 2 turns out to be missing.
		int nType		= src.getIntArg(1);
		JOB nJob		= (JOB)src.getIntArg(2);
		my.Purchased	= src.getIntArg(3);
		int nStar		= src.getIntArg(4);
		nCloverCount	= def.protectData(nStar);
		tmGetClover		= src.getIntArg(5);
		
		if(src.readScene(2) == false) return;

		long nV 		= src.getLongArg(0);
		long nVOId		= src.getLongArg(1);
		Debug.Log("parseInfo nType = " + nType + "tmGetClover = " + tmGetClover + "nStar = " + nStar + "nJob = " + nJob + "my.Purchased = " + my.Purchased + "nV = " + nV + "nVOId = " + nVOId);
		// Type 1 renames. Types 2 and 3 store a non-negative value as nStar and re-queue a
		// non-zero job, and type 5 queues UPDATE_AC when the two longs differ. UseTurn sends the
		// job number as JK, and the job re-queued here is the number read from argument 2.
		switch(nType) {
			case 1 : my.Name 									= src.readNextLine(); 
						Debug.Log("UpdateName() SetMyID = " + my.Name);
						StageInfo.getInstance.SetMyID(my.Name); 
						bDirty = true; break;
			case 2 : 
			case 3 : if(0 <= nV) { MainApp.nStar = (int)nV; if(nJob != 0) MainJob.Enqueue(nJob); }
						else if(nJob != 0) MainJob.Enqueue(nJob);
						bDirty = true;
						break;
			case 4 : bDirty = true; break;
			case 5 : if(nVOId != nV) { bDirty = true; MainJob.Enqueue(JOB.UPDATE_AC); } break;
		}
	}
	
	
	
	public void parseRecord(TextFile src) {
		// Handles report replies: type 1 opens a recorded game, type 2 closes it and type 3 checks
		// whether it can be recovered.
		int nType		= src.getIntArg(1);
		switch(nType) {
			case 1 :
					nGameRID		= src.getIntArg(2);
				
				// Scene 48 carries the room bet, followed by one row per player: id, wins, losses,
				// stage and balance. Rows for other ids set the opponent's win count, and the
				// player's own row overwrites the balance and the win count.
				if (src.readScene(48)) {
					int nRoomBetting = -1;
					nRoomBetting = src.getIntArg(0);
					CtrlNetworkGame.nRoomBetting = nRoomBetting;
					
					while(src.readNextScene() == true)
					{
						int nPID = src.getIntArg(0);
						int nWin = src.getIntArg(1);
						int nLose = src.getIntArg(2);
						int nStage = src.getIntArg(3);
						int nDollars = src.getIntArg(4);
						if (nPID != System.Convert.ToInt32(StageInfo.getInstance.getMyPID())) {
							StageInfo.getInstance.SetOtherWin(nWin);
						}
						else {
							getInstance.nDiamondCount = nDollars;
							getInstance.nWinCount = nWin;
						}		
					}
					// Only a rematch triggers ReadySend and START_GAME here, since
					// OnNetwork_FindMatch starts the first match. The flag is cleared afterwards
					// so that the next record counts as a rematch.
					if (!PacketSyncInfo.getInstance.IsFirstMatch() && CtrlNetworkGame.p1 != null && ctrlNetworkGame != null) ctrlNetworkGame.ReadySend();
					if (!PacketSyncInfo.getInstance.IsFirstMatch())
						MainJob.Enqueue(JOB.START_GAME);
					
					PacketSyncInfo.getInstance.setFirstMatch(false);
				}
				break;

			case 2 :
					// Closing the game drops the stored id before anything else runs.
					nGameRID = 0; 
					MainJob.Enqueue(JOB.SAVE_GAMERID);
					
					// An argument 3 equal to 1 counts as a victory.
					if(src.getIntArg(3) == 1) { my.Victory++; MainJob.Enqueue(JOB.VICTORY_CEREMONY); UpdateAC(csText.Type.CITY_ROMA);}
					if (src.readScene(2)) {
						if (src.getIntArg(0) >= 3) {
							UpdateAC(csText.Type.CITY_LONDON);
						}
						if (src.getIntArg(2)>= 3) {
							UpdateAC(csText.Type.CITY_BARCELONA);
						}	
					}
					
					break;
				
			// A missing scene 49 means the game cannot be recovered, so the id is dropped and
			// RECOVER_FAIL is queued.
			case 3 : if(src.readScene(49) == false) { nGameRID = 0; MainJob.Enqueue(JOB.RECOVER_FAIL); }
					
						break;
			default : break;
		}
	}
	
	public void FB_Login() {
		// Sends the same login request as the handshake, plus the Facebook id; the reply follows
		// the same LogIn path.
		net.ReqURL("ACC_LogIn.asp?UDID=" + my.UUID + "&TM=" + MARKET + "&VN=" + VERSION_NAME + "&FID=" + PacketSyncInfo.getInstance.getfbid(), OnNetwork_AckURL);
		Debug.Log ("Login Send Info = ACC_LogIn.asp?UDID=" + my.UUID + "&TM=" + MARKET + "&VN=" + VERSION_NAME + "&FID=" + PacketSyncInfo.getInstance.getfbid());
	}
	
	public void SendFBRanking(string strParam) {
		net.ReqURL(strParam, OnNetwork_AckURL);
		Debug.Log ("SendFBRanking str = "+ strParam);
	}
	
	public void SendRanking(int nStart = 0, int nEnd = 100) {
		// While logged in to Facebook this sends nothing; in that case the friend-ranking request
		// from parseLogIn fetches the ranks when Facebook data is present.
		if (!TStoreInAppManager.Instance.FB_IsLogin()) {
			net.ReqURL("Rank_Result.asp?S=" + nStart + "&L=" + nEnd, OnNetwork_AckURL);
		}
		Debug.Log ("SendRanking nStart = "+ nStart + " nEnd = " + nEnd);
	}
	
	public void UpdateDollar(int nAdd) {
		net.ReqURL("INFO_Update.asp?Type=7&Param=" + nAdd, OnNetwork_AckURL);
		Debug.Log ("UpdateDollar ADD = "+ nAdd);
	}
	
	public void RequestAccountReset() {
		net.ReqURL("ACC_LogIn.asp?RE=1&UDID=" + my.UUID + "&TM=" + MARKET + "&VN=" + VERSION_NAME, OnNetwork_AckURL);
	}
	
	public void UpdateName() {
		// The ID is sent as URL-safe Base64 so that any characters survive the query string.
		net.ReqURL("INFO_Update.asp?Type=1&Param=" + TextFile.StringToBase64URLSafe(StageInfo.getInstance.getMyID()), OnNetwork_AckURL);
	}
	
	public void UpdateTurn() {
		net.ReqURL("INFO_Update.asp?Type=2", OnNetwork_AckURL);
	}
	
	public void UseTurn(JOB todo, int nTurn = 1) {
		// Type 3 marks a counter spent to start a game and type 2 any other use; the job number
		// travels as JK.
		int nType = 2;
		if (todo == JOB.START_GAME) nType = 3;
		
		net.ReqURL("INFO_Update.asp?Type=" + nType + "&Param=" + nTurn + "&JK=" + (int) todo, OnNetwork_AckURL);
	}
	
	
	public void UpdatePurchased(int n) {
		Debug.Log("UpdatePurchased n = " + n);
		int nPrice = 0;
		// Pack sizes 20, 50, 80 and 150 carry a fixed price. Any other count, including spends
		// such as -1, reports price 0.
		switch(n) {
			case 20 : nPrice = 1100;
				break;
			case 50 : nPrice = 2200;
				break;
			case 80 : nPrice = 3300;
				break;
			case 150 : nPrice = 5500;
				break;
		}
		
		UpdatePurchased(n, nPrice);
	}
	
	public void UpdatePurchased(int n, int nPrice) {
		net.ReqURL("INFO_Update.asp?Type=4&Param=" + n + "&Price=" + nPrice, OnNetwork_AckURL);
	}
	
	public void UpdateAC(int nStage) {
		Debug.Log("UpdateAC() = " + nStage);
		net.ReqURL("INFO_Update.asp?Type=5&Param=" + nStage, OnNetwork_AckURL);
	}
	
	public void UpdateAC(csText.Type nEventType) {
	}
	
	public void UpdateGameResult(int nP1Result) {
		// The id is copied and zeroed before the request is sent, so a second call for the same
		// game sends nothing.
		int nGameRID = MainApp.nGameRID;
		if(0 < nGameRID) {
			MainApp.nGameRID = 0;
			net.ReqURL("GAME_Report.asp?N=2&R=" + nGameRID + "&P1=" + nP1Result, OnNetwork_AckURL);
		}
	}
	
	public void UpdateAIGameResult() {
		Debug.Log("UpdateAIGameResult() Call!!");
		// AI games have no recorded id, so -1 is sent with P3=1. This version reports result 1 and
		// the loss version below reports -1.
		int nResult = 1;
		int nRID = -1;
		net.ReqURL("GAME_Report.asp?N=2&R=" + nRID + "&P1=" + nResult + "&P3=1", OnNetwork_AckURL);
	}
	
	public void UpdateAILossGameResult() {
		Debug.Log("UpdateAILossGameResult() Call!!");
		int nResult = -1;
		int nRID = -1;
		net.ReqURL("GAME_Report.asp?N=2&R=" + nRID + "&P1=" + nResult + "&P3=1", OnNetwork_AckURL);
	}
	
	public void UpdateGameRecord(bool bSide, string strParam, int nLT) {
		// Sent only while a game id exists. P1 is 0 when bSide is true and 1 otherwise, and the
		// move text travels as URL-safe Base64.
		if(0 < nGameRID) net.ReqURL("GAME_Report.asp?N=0&R=" + nGameRID + "&P1=" + ((bSide)?0:1) + "&P2=" + nLT +
												"&P=" + TextFile.StringToBase64URLSafe(strParam), OnNetwork_AckURL);
	}
	
	
	public short getAppropriateDiamond() {
		// Scans the five betting levels from index 4 down and returns the first one the balance
		// covers, or 0 when even index 0 is too high; OptionInfo.bettingMoney therefore needs at
		// least five entries.
		int nAppropriateDiamond = 0;
		int nDefiedValue = 0;
		for (int i = 4; i > -1; i--) {
			if (OptionInfo.bettingMoney[i] <= getInstance.nDiamondCount) {
				nAppropriateDiamond = OptionInfo.bettingMoney[i];
				return (short)nAppropriateDiamond;
			}
		}
		
		return (short)nAppropriateDiamond;
	}
	
	public void FindReMatch() {	
		// MaxRP carries the opponent's RID negated and MinRP is zero. The requested bet is lowered
		// to the highest affordable level when the balance falls short.
		fmcon.MaxRP						= (short)(CtrlNetworkGame.pOther.RID * -1);
		fmcon.MinRP						= 0;

		short nDefiedValue =  (short)OptionInfo.getInstance.getBetting();
		if (nDefiedValue > getInstance.nDiamondCount ) {
			nDefiedValue = getAppropriateDiamond();
		}
		
		fmcon.MinLC						= nDefiedValue; 
		
		Debug.Log("Send RE Betting() = " + nDefiedValue);
		
		net.FindMatch(fmcon, OnNetwork_FindMatch);
	}
	//--------------------------------------------------------------------
	public void FindMatch() {	
		// Counts the attempts. Only the first attempt enters room 1 and sets the bet in MinLC;
		// later attempts resend the same fmcon.
		nFMTimes++;
		
		fmcon.MaxRP						= 0;
		fmcon.MinRP						= 0;
		Debug.Log("FindMatch() CAll!! nFMTimes = " + nFMTimes);
		if (nFMTimes == 1) {
			net.EnterRoom(1);
			fmcon.MinLC						= (short)OptionInfo.getInstance.getBetting();
			Debug.Log("Send Betting() = " + OptionInfo.getInstance.getBetting());
		}
		
		net.FindMatch(fmcon, OnNetwork_FindMatch);
	}
	
	public void InitNetMsgs() {
		if (null != netMsgs) {
			netMsgs.Clear();
		}
	}
	
	public void InitQuitNetMsgs() {
		InitNetMsgs();
	}
	
	public void OnNetwork_FindMatch(player p1, player p2) {
		Debug.Log("OnNetwork_FindMatch() Call!");
		// A null first player means no opponent yet. A count of 0 (search cancelled) or a room id
		// of 0x10000000 or more ends here with no retry. Attempts 1 through 19 retry after a
		// one-second wait, and attempt 20 switches to AI mode and continues below with p1 still
		// null.
		if (p1 == null) {
			Debug.Log("Finding..." + nFMTimes);
			if (nFMTimes == 0 || 0x10000000 <= csNetwork.nRoomID) 
			{ 
				if(0x10000000 <= csNetwork.nRoomID) 
				{ 
					Debug.Log("csNetwork.nRoomID = " + csNetwork.nRoomID + "csNetwork.nRoomID = " + csNetwork.nRoomID);
				}
				
				return;
			} else if (0 < nFMTimes && nFMTimes < 20) {
				MainJob.Enqueue(JOB.IDLE_1SEC);  MainJob.Enqueue(JOB.FIND_MATCH); 
				Debug.Log("OnNetwork_FindMatch()  FIND MATCH!! Call");
				return;
			} else { //ai mode Playing
				Debug.Log("AI MODE OUTPUT!!");
				net.EnterRoom(0);
				PacketSyncInfo.getInstance.setAiMode(true);
				MainJob.Enqueue(JOB.IDLE_1SEC);  
			}
		}
		// Any match, human or AI, clears pending jobs and the attempt count.
		MainJob.Clear();
		nFMTimes = 0;
		
		CtrlNetworkGame.player2 = CtrlNetworkGame.PLAYER_TYPE.NONE;
		CtrlNetworkGame.player1 = CtrlNetworkGame.PLAYER_TYPE.NONE;
		// A stored first player with the same RID means a rematch in the existing room. The
		// opponent is whichever player's RID differs from the player's own, and the game restarts
		// through _startGame without creating a new controller.
		if ((CtrlNetworkGame.p1 != null) && (p1.RID == CtrlNetworkGame.p1.RID)) {
			CtrlNetworkGame.p1 = p1;
			CtrlNetworkGame.p2 = p2;
			
			Debug.Log("CtrlNetworkGame.m_bGameStart = true");
			CtrlNetworkGame.m_bGameStart = true;
			
			Debug.Log("FIND RE MATCH!!");
			InitNetMsgs();
			
			if (p1.RID == System.Convert.ToInt32(StageInfo.getInstance.getMyPID())) 
			{
				StageInfo.getInstance.SetOtherPID("" + p2.RID);
				StageInfo.getInstance.SetOtherID(p2.Name);
				getInstance.nWinCount = p1.Win;
				CtrlNetworkGame.pOther = p2;
			} 
			else
			{
				StageInfo.getInstance.SetOtherPID("" + p1.RID);
				StageInfo.getInstance.SetOtherID(p1.Name);
				getInstance.nWinCount = p2.Win;
				CtrlNetworkGame.pOther = p1;
		    }
			
			
			
			// An open dialog is closed through SystemQWindow's scene 999 path, which sets nParam
			// to -1 and restores nNextScene.
			if (nPopupState == def.ONWINDOW) { //popup window open
				nScene = 999;
				Debug.Log("Popup Close Call!!");
			}
			PacketSyncInfo.getInstance.InitRequestCount();
			
			MainJob.Enqueue(JOB.IDLE_1SEC);
			_startGame(0, 1, true, true);
		} else {
			CtrlNetworkGame.p1 = p1;
			CtrlNetworkGame.p2 = p2;
			Debug.Log("FIRST FIND MATCH!!");
			InitQuitNetMsgs();

			CtrlNetworkGame.m_bGameStart = true;
			// In AI mode with no stored previous player, a placeholder opponent with RID -1 is
			// created, named from def.strAiName at the current AI index.
			if (PacketSyncInfo.getInstance.IsAiMode()) {
				getInstance.ReleaseOtherPhoto();
				getInstance.m_bMyImageDownLoad = true;
				if (p1 == null) {
					Debug.Log("p1 is NULL!!");
					p1 = new player();
					p1.Name = def.strAiName[PacketSyncInfo.getInstance.getAiIndex()];
					p1.RID = -1;
					CtrlNetworkGame.p1 = p1;
					StageInfo.getInstance.SetOtherID(p1.Name);
					StageInfo.getInstance.SetOtherPID("" + p1.RID);
					CtrlNetworkGame.pOther = p1;
				}
			
			
				MainJob.Enqueue(JOB.START_GAME);
			} else {
				// Against a person, the other player's id and name go to StageInfo, and the
				// player's own win count comes from their own entry in the pair.
				if (p1.RID == System.Convert.ToInt32(StageInfo.getInstance.getMyPID())) 
				{
					StageInfo.getInstance.SetOtherPID("" + p2.RID);
					StageInfo.getInstance.SetOtherID(p2.Name);
					getInstance.nWinCount = p1.Win;
					CtrlNetworkGame.pOther = p2;
				} 
				else
				{
					StageInfo.getInstance.SetOtherPID("" + p1.RID);
					StageInfo.getInstance.SetOtherID(p1.Name);
					getInstance.nWinCount = p2.Win;
						CtrlNetworkGame.pOther = p1;
			    }
				
				getInstance.ReleaseOtherPhoto();
				getInstance.m_bMyImageDownLoad = true;
				
				MainJob.Enqueue(JOB.START_GAME);
			}
		}
	}
	
	public void OnCancelRoom(int nRoomID) {
		Debug.Log("OnCancelRoom int nRoomID = " + nRoomID);
		// Ignored once a game has started. Returning to room 0 while the matching dialog is open
		// sets scene 2 with selection 1, which SystemQWindow handles as choice 1: the dialog
		// closes and the popup flag is cleared.
		if(CtrlNetworkGame.m_bGameStart) return;
		
		switch(nRoomID) {
			case 0 : 
					if(nPopupState == def.ONWINDOW) {
						Debug.Log ("OnCancelRoom Call!!");
						nScene = 2;
						focusedCtrl.nSelected = 1;
					}
					break;
		}
	}
	
	public void OnEnterRoom(int nRoomID) {
		Debug.Log("OnEnterRoom int nRoomID = " + nRoomID);
		switch(nRoomID)
		{
			// Entering the lobby ends any search, dropping pending jobs and the attempt count.
			case 0 : MainJob.Clear(); nFMTimes = 0; break;
		}
	}
	//--------------------------------------------------------------------
	//--------------------------------------------------------------------

	
	public void ResumeMatch() {
	}
	//--------------------------------------------------------------------
	public void OnNetwork_ResumeMatch(player p1, player p2) {
		// A failed resume queues RECOVER_FAIL; a successful one only clears pending jobs.
		if(p1 == null) { MainJob.Enqueue(JOB.RECOVER_FAIL);return; }
		MainJob.Clear();
	}
	
	public void OnNetwork_Talk(int idFrom, csNetwork.ContentsType type, byte[] src) {
		switch(type) {
			case csNetwork.ContentsType.Audio : break;
			case csNetwork.ContentsType.Binary :
				// Every binary message is queued first; the code below only decides whether the
				// head of the queue goes to the controller right now. A second typeNotify is
				// parsed from the same bytes for the log line.
				netMsgs.Enqueue(new csNetwork.typeNotify(src));
				csNetwork.typeNotify msg = new csNetwork.typeNotify(src);
			
				Debug.Log ("!!RECEIVE type=" + (MainApp.MSG_TYPE)msg.nNotifyType + ":p1=" + msg.nParam1 + ":p2=" + msg.nParam2 + "Count = " + netMsgs.Count);
			
			if(ctrlNetworkGame != null && PacketSyncInfo.getInstance.IsNetworkComplete())
			{
				// While the result popup shows, a stale card or result message at the head is
				// discarded and a rematch request is passed on. Each call removes at most one
				// message in this step.
				if(ctrlNetworkGame.m_bResultPopup && netMsgs.Count > 0)
				{
					if(((csNetwork.typeNotify)netMsgs.Peek()).nNotifyType == (int)MainApp.MSG_TYPE.DECK_CARD || ((csNetwork.typeNotify)netMsgs.Peek()).nNotifyType == (int)MainApp.MSG_TYPE.HAND_CARD_TOUCH ||
						((csNetwork.typeNotify)netMsgs.Peek()).nNotifyType == (int)MainApp.MSG_TYPE.FLOOR_ADD_CARD || ((csNetwork.typeNotify)netMsgs.Peek()).nNotifyType == (int)MainApp.MSG_TYPE.RESULT_POPUP)
						netMsgs.Dequeue();
					else if(((csNetwork.typeNotify)netMsgs.Peek()).nNotifyType == (int)MainApp.MSG_TYPE.RE_GAME_REQUST && ctrlNetworkGame != null)
					{
						ctrlNetworkGame.OnNetMessage((csNetwork.typeNotify)netMsgs.Dequeue());  
					}
				}
				
				// While a dialog, menu or result screen is up, the head message is passed on if
				// the hand is unlocked. While the hand is locked, only READY, RE_READY, rematch
				// requests and QUIT pass, and anything else stays queued.
				if(getInstance.IsNetworkPopUp()) 
				{
					if(netMsgs.Count > 0 ) {
						if(ctrlNetworkGame != null && !ctrlNetworkGame.IsHandCardLock())
						{
							if(ctrlNetworkGame != null)
								ctrlNetworkGame.OnNetMessage((csNetwork.typeNotify)netMsgs.Dequeue());
						} else {
							if(((csNetwork.typeNotify)netMsgs.Peek()).nNotifyType == (int)MainApp.MSG_TYPE.RE_READY || ((csNetwork.typeNotify)netMsgs.Peek()).nNotifyType == (int)MainApp.MSG_TYPE.READY 
								|| ((csNetwork.typeNotify)netMsgs.Peek()).nNotifyType == (int)MainApp.MSG_TYPE.RE_GAME_REQUST || ((csNetwork.typeNotify)netMsgs.Peek()).nNotifyType == (int)MainApp.MSG_TYPE.QUIT)
							{
								if(ctrlNetworkGame != null)
									ctrlNetworkGame.OnNetMessage((csNetwork.typeNotify)netMsgs.Dequeue());
							}
						}
					}
				}
				else { }
			}
			break;
		}
	}
	
	public void OnPlayerDisconect(int id) {
		// Builds a QUIT message with the departed id in nParam1 and queues it behind earlier peer
		// messages, so the controller sees it in order.
		csNetwork.typeNotify typeMsg;
		typeMsg = new csNetwork.typeNotify();
		typeMsg.nNotifyType = (int)MainApp.MSG_TYPE.QUIT;
		typeMsg.nParam1 = id;
		typeMsg.nParam2 = 0;
		
		netMsgs.Enqueue(typeMsg);
		Debug.Log("OnPlayerDisconect  id = " + id);
	}
	
	public int getLevelGage(long nWin, bool bAddgage = false) {
		int nTempGage = 0;
		// Level is log base 1.3 of (wins × 50 + 1300) / 1000, and the gauge is its fractional part
		// in percent, capped at 100. Ten wins give a ratio of 1.8 and a value of 2.24, so level 2
		// with gauge 24. With bAddgage, a win that just crossed a level shows a full gauge.
		float fLevel = Mathf.Log(((nWin*50)+1300f)/1000f)/Mathf.Log(1.3f);
		
		fLevel -= getLevel(nWin);
		
		nTempGage =  (int)(fLevel *100);
		if (nTempGage >100) nTempGage = 100;
		if (bAddgage && IsLevelUp(nWin)) nTempGage = 100;
		
		return nTempGage;
	}
	
	public bool IsLevelUp(long nWin) { 
		bool bLevelUP = false;
		// Compares the whole level for nWin - 1 and nWin wins: 17 wins give 2.92 (level 2) and 18
		// give 3.005 (level 3), so IsLevelUp(18) returns true.
		int nPreLv =(int) (Mathf.Log((((nWin - 1)*50)+1300f)/1000f)/Mathf.Log(1.3f));
		int nNowLv =(int)(Mathf.Log(((nWin*50)+1300f)/1000f)/Mathf.Log(1.3f));
		if (nPreLv != nNowLv) bLevelUP = true;
		return bLevelUP; 
	}
	
	public int getLevel(long nWin) { 
		int nTempLevel = 0; 
		// Zero wins give a ratio of exactly 1.3, so level 1; the result is capped at 9999.
		nTempLevel = (int)(Mathf.Log(((nWin*50)+1300f)/1000f)/Mathf.Log(1.3f)); 
		if (nTempLevel > 9999) nTempLevel = 9999;
		
		return nTempLevel; 
	}
	
	public int getMyLevel() { 
		int nMyLevel = getLevel(nWinCount);
		return nMyLevel; 
	}
	
	public int  getOtherLevel() {
		int nOtherLevel = 1;
		nOtherLevel = getLevel(StageInfo.getInstance.getOtherWinCount());
		return nOtherLevel;	
	}

	public long getDiamondCount() { return nDiamondCount; }
	
	//---------------------------------------------------------------------------------
	public bool saveConfiguration() {
		// Field order is BGM volume, effect volume, locale, the five counters passed through
		// def.getProtectData, then the sound switch; loadConfiguration has to read them in exactly
		// this order.
		if(Ctrl.theRMS.open(def.strCFG, true) == false) return false;
		
		Ctrl.theRMS.writeInt(Ctrl.theSoundMgr.volBGM);
		Ctrl.theRMS.writeInt(Ctrl.theSoundMgr.volFX);
		Ctrl.theRMS.writeInt(Locale.getLocale());
		Ctrl.theRMS.writeLong(def.getProtectData(nCloverCount));
		Ctrl.theRMS.writeLong(def.getProtectData(nCloverCount2));
		Ctrl.theRMS.writeLong(def.getProtectData(nElroroCount));
		Ctrl.theRMS.writeLong(def.getProtectData(nReserved));
		Ctrl.theRMS.writeLong(def.getProtectData(nReserved2));
		Ctrl.theRMS.writeBool(OptionInfo.getInstance.IsSoundOn());
		
		Ctrl.theRMS.close();
		return true;
	}
	
	public bool loadConfiguration() {
		if(Ctrl.theRMS.open(def.strCFG) == false) { setDefault(); return false; }
		
		Ctrl.theSoundMgr.volBGM = Ctrl.theRMS.readInt();
		Ctrl.theSoundMgr.volFX = Ctrl.theRMS.readInt();
		// The stored locale is read so that the stream advances, but the device default set right
		// after is the locale that stays.
		Locale.setLocale(Ctrl.theRMS.readInt()); Locale.setLocale(Locale.getDefaultLocale());
		
		// Values read back pass through def.protectData, the counterpart of the def.getProtectData
		// used when writing.
		nCloverCount = def.protectData(Ctrl.theRMS.readLong());
		nCloverCount2 = def.protectData(Ctrl.theRMS.readLong());
		
		nElroroCount = def.protectData(Ctrl.theRMS.readLong());
		nReserved = def.protectData(Ctrl.theRMS.readLong());
		nReserved2 = def.protectData(Ctrl.theRMS.readLong());
		OptionInfo.getInstance.SetSoundOn(Ctrl.theRMS.readBool());
		
		Ctrl.theRMS.close();
		return true;
	}
	
	private void setDefault() {
		// A first run starts with 5 free counters and no purchased ones, both volumes at 50 and
		// sound on.
		nCloverCount 	= def.protectData(5);
		nCloverCount2 	= def.protectData(0);
		
		
		Locale.setLocale(Locale.getDefaultLocale());
		nElroroCount = 0;
		Ctrl.theSoundMgr.volBGM = 50;
		Ctrl.theSoundMgr.volFX = 50;
		OptionInfo.getInstance.SetSoundOn(true);
	}
	
	//---------------------------------------------------------------------------------
	
	public bool saveGameData2() {
		// Separate record: purchase count, points, two protected scores, then the agreement flag,
		// read back in the same order by loadGameData2.
		if(Ctrl.theRMS.open(def.strGameData2, true) == false) return false;
		
		Ctrl.theRMS.writeInt(nBuySpItem);
		Ctrl.theRMS.writeInt(nTapPoints);
		Ctrl.theRMS.writeLong(def.getProtectData(nSendFBScore));
		Ctrl.theRMS.writeLong(def.getProtectData(nSendScore));
		Ctrl.theRMS.writeBool(bAgree);
		
		Ctrl.theRMS.close();
		return true;
	}
	
	public bool loadGameData2() {
		// Without the record, the agreement flag is false and a default record is written at once;
		// gameLogo, which loads this record, then sends a Korean-locale player to the agreement
		// screen.
		if(Ctrl.theRMS.open(def.strGameData2) == false) { bAgree = false; nSendScore = 0; nTapPoints = 0; nBuySpItem = 0; saveGameData2();return false; }
		
		nBuySpItem = Ctrl.theRMS.readInt();
		nTapPoints = Ctrl.theRMS.readInt();
		nSendFBScore = def.protectData(Ctrl.theRMS.readLong());
		nSendScore = def.protectData(Ctrl.theRMS.readLong());
		bAgree = Ctrl.theRMS.readBool();
		
		Ctrl.theRMS.close();
		return true;
	}
	
	//---------------------------------------------------------------------------------
	public bool saveGameData() {
		// Order is balance, month, day, stage, name. The name is taken from StageInfo at save
		// time, so strUserName follows the current ID.
		if(Ctrl.theRMS.open(def.strGameData, true) == false) return false;

		Ctrl.theRMS.writeLong(nDiamondCount);
		
		Debug.Log ("save nMonth = " + nNowMonth + "nDay = " + nNowDay); 
		Ctrl.theRMS.writeInt(nNowMonth);
		Ctrl.theRMS.writeInt(nNowDay);
		Ctrl.theRMS.writeInt(StageInfo.getInstance.GetStage());
		strUserName = StageInfo.getInstance.getMyID();
		
		Ctrl.theRMS.writeVarString(strUserName);

		Ctrl.theRMS.close();
		return true;
	}
	
	public bool loadGameData() {
		Debug.Log("loadGameData() - Call!");
		// A missing record starts a new profile with zero balance, stage 1, today's date and
		// attendance due, writes it, and clears the UUID held in memory.
		if(Ctrl.theRMS.open(def.strGameData) == false) { nLevel = def.protectData(1); nBestScore = nDiamondCount = nExp = 0;
			bDiamondInit = true;
			strGameID = "elroro";
			strUserName = string.Empty; 
			nNowMonth = System.DateTime.Now.Month; nNowDay = System.DateTime.Now.Day;
			Debug.Log("init nMonth = " + nNowMonth + "nDay = " + nNowDay); 
			bAttendance = true;
			Debug.Log("LoadGameData NOT FILE SetMyID = " + strUserName);
			StageInfo.getInstance.SetMyID(strUserName);
			StageInfo.getInstance.SetStage(1);
			
			saveGameData();
			MainApp.my.UUID = string.Empty;
			return false;
		}

		nDiamondCount = Ctrl.theRMS.readLong();
		int nMonth = Ctrl.theRMS.readInt(); int nDay = Ctrl.theRMS.readInt();
		Debug.Log("Load nMonth = " + nMonth + "nDay = " + nDay); 
		Debug.Log("System Load nMonth = " + System.DateTime.Now.Month + "nDay = " + System.DateTime.Now.Day);
		// Attendance is due when the saved month and day differ from today's. The date held in
		// memory then moves to today and is written on the next save.
		if(nMonth == System.DateTime.Now.Month && nDay == System.DateTime.Now.Day) { bAttendance = false; }
		else { bAttendance = true; Debug.Log("Set bAttendance TRUE"); }
		nNowDay =	System.DateTime.Now.Day;
		nNowMonth =	System.DateTime.Now.Month;
		StageInfo.getInstance.SetStage(Ctrl.theRMS.readInt());
		strUserName = Ctrl.theRMS.readVarString();
		if(null != strUserName) strUserName = strUserName.Trim();
		Debug.Log("loadGameData() -strUserName:" + strUserName);
		StageInfo.getInstance.SetMyID(strUserName);
		Debug.Log("LoadGameData SetMyID = " + strUserName);
		Ctrl.theRMS.close();
		return true;
	}
	
	public void InitGameData() {
		// Resets the config record and the game data to first-run values, the same values as the
		// missing-record path in loadGameData, and writes both.
		setDefault();
		saveConfiguration();

		nLevel = def.protectData(1); nBestScore = nDiamondCount = nExp = 0;
		bDiamondInit = true;
		strGameID = "elroro";
		strUserName = string.Empty; 
		nNowMonth = System.DateTime.Now.Month; nNowDay = System.DateTime.Now.Day;
		Debug.Log("init nMonth = " + nNowMonth + "nDay = " + nNowDay);
		bAttendance = true;
		Debug.Log("InitGameData SetMyID = " + strUserName);
		StageInfo.getInstance.SetMyID(strUserName);
		StageInfo.getInstance.SetStage(1);
		
		saveGameData();
		MainApp.my.UUID = string.Empty;
		
	}
	//--------------------------------------------------------------------------
	// for dualism
	//--------------------------------------------------------------------------
	public static MainApp getInstance {
		get {
			// The lock means concurrent first calls build a single instance; building it also
			// loads, and may write, the configuration.
			lock(syncRoot) {
				if(instance == null) instance = new MainApp();
				return instance;
			}
		}
	}

	private static MainApp instance = null;
    private static object syncRoot = new object();
	//--------------------------------------------------------------------
	 // 이미지의 다운이 완료 되면 실행 됨.
    public void setMyPopupPhoto( Texture2D pTexture, int nWidth, int nHeight)
    {
        // The first non-null texture is kept and later ones are ignored until ReleaseMyPhoto
        // clears it; passing null builds the popup image from the texture already cached.
        if (pTexture != null && imgMyPhotoTexture2D == null) {
             imgMyPhotoTexture2D  =  pTexture;
		}
		
		if (imgPopupMyPhoto == null && imgMyPhotoTexture2D != null) {
			 imgPopupMyPhoto = new Image2D(imgMyPhotoTexture2D, nWidth, nHeight );
		}
    }
	
	
	public bool IsSingleGame() {
		bool bProc = false;
		
		// Popup, result and in-menu states count as single-game states here even when they were
		// reached from a network game.
		if (getInstance.nGameState == def.GAMESTATE_POPUP ||
				getInstance.nGameState == def.GAMESTATE_INRESULT ||
				getInstance.nGameState == def.GAMESTATE_INMENU ||
				getInstance.nGameState == def.GAMESTATE_SINGLEPLAY)				
				bProc = true;
		
		return bProc;
	}
	
	public bool IsNetworkPopUp() {
		bool bPop = false;
		
		// Counts as a network popup when the state is result or in-menu, or when any dialog is
		// open; OnNetwork_Talk uses this to decide whether messages are passed on straight away.
		if (getInstance.nGameState == def.GAMESTATE_INRESULT ||
			getInstance.nGameState == def.GAMESTATE_INMENU ||
			nPopupState == def.ONWINDOW)				
			bPop = true;
		
		return bPop;
	}
	
	/// <summary>
	/// Same level formula as getLevel, applied to an int; Level keeps the fraction and neither
	/// version is capped.
	/// </summary>
	public float Level (int Exp) { 	return Mathf.Log(((Exp*50)+1300f)/1000f)/Mathf.Log(1.3f); }
	public static int GetLevel(int Exp){ return (int)(Mathf.Log(((Exp*50)+1300f)/1000f)/Mathf.Log(1.3f)); }	
	public bool IsNetworkGame() {
		bool bProc = false;
		
		if (getInstance.nGameState == def.GAMESTATE_NETWORK_PLAY)
			bProc = true;
		
		return bProc;
	}
	
	public void ReleaseMyPhoto() {
		// Dropping the texture lets the next download replace it, since setMyPhoto keeps only the
		// first texture it receives.
		imgMyPhotoTexture2D = null;
        if (imgMyPhoto != null) {
			imgMyPhoto.destroy();
			imgMyPhoto = null;
		}
		
		if (imgPopupMyPhoto != null) {
			imgPopupMyPhoto.destroy();
			imgPopupMyPhoto = null;
		}
	}
	
	public void ReleaseOtherPhoto() {
		imgOtherPhotoTexture2D = null;
		if (imgOtherPhoto != null) {
			imgOtherPhoto.destroy();
			imgOtherPhoto = null;
		}	
	}
	
    // 이미지의 다운이 완료 되면 실행 됨.
    public void setMyPhoto( Texture2D pTexture, int nWidth, int nHeight)
    {
        // Keeps only the first texture and builds the image once. Screens pass null with a size to
        // build the image from the texture cached earlier.
        if (pTexture != null && imgMyPhotoTexture2D == null) {
             imgMyPhotoTexture2D  =  pTexture;
		}
		
		if (imgMyPhoto == null) {
			 imgMyPhoto = new Image2D(imgMyPhotoTexture2D, nWidth, nHeight );
		}
    }
	
    public void setOtherPhoto( Texture2D pTexture, int nWidth = 56, int nHeight = 62)
    {
        if (pTexture != null && imgOtherPhotoTexture2D == null) {
             imgOtherPhotoTexture2D  =  pTexture;
		}
		
		if (imgOtherPhoto == null) {
			 imgOtherPhoto = new Image2D(imgOtherPhotoTexture2D, nWidth, nHeight );
		}
    }
	
	public void returnState2() {
		returnState();
	}

	public override void onPaint() {
		// The free-counter timer runs only while it is non-negative, so it crosses below zero
		// once. If fewer than 5 free counters are held at that point, UpdateTurn is requested, and
		// its reply in parseInfo sets a fresh timer.
		if(tmGetClover >= 0) {
			if(tmGetClover > 300f) tmGetClover = 300f;
			tmGetClover -= Time.deltaTime;
			if(tmGetClover < 0f && def.getProtectData(nCloverCount) < 5) UpdateTurn();
		}
		OnNextFrame();


		// With a dialog open, only SystemQWindow advances; the focused control is painted
		// afterwards in either case.
		switch(nPopupState) {
			case def.ONSCENE  : 
				switch(nScene) {
					// Scene 10000 is the answer to the network-failure question: choice 0 quits,
					// and choice 1 queues HANDSHAKE or CONNECT depending on the link.
					case 10000	: nScene = 1;
								if(nParam == 0) Application.Quit();
								else if(nParam == 1)
								{
									if(net.isConnected()) {
										Debug.Log("JOB_HANDSHAKE CALL!!");
										MainJob.Enqueue(JOB.HANDSHAKE);
									} else {
										Debug.Log("JOB.CONNECT CALL!!");
										MainJob.Enqueue(JOB.CONNECT);
									}
								} 
								return;
					// Scene 5678 leaves the result screen and opens the rematch-offer question
					// (text scene 330), whose answer returns as scene 4567.
					case 5678 : nScene = 1;
									returnState();
									ctrlResult = null;
									Debug.Log ("paint In case 5678 focus Count = " + getfocusingCount());
									strRData[0] = "    [" + StageInfo.getInstance.getOtherID() + "]" + def.getString(defText.Type.REMATCH_RECEIVE) + "(" + def.getString(defText.Type.REMATCH_RECEIVE_COUNT);
									LoadQuestion(330, 4567);
									return;
					
					case 4567	: 
									Debug.Log ("paint In 4567 call!!");
									nScene = 1;
									// Declining (choice 0) goes to scene 1000. Accepting needs at
									// least one counter of either kind; otherwise the no-counter
									// question opens with next scene 1000.
									if(nParam == 0) {
										nScene = 1000;
									} else if(nParam == 1) {
										if(def.getProtectData(nCloverCount) + def.getProtectData(nCloverCount2) == 0) {
											strRData[0] = def.getString(defText.Type.SPADE_NOT_IN);
											LoadQuestion(320, 1000);
										} else {
											ctrlResult = null;
											ctrlNetworkGame.ReStartGame();
											ctrlNetworkGame.ReGameSend();
										}
										
									}
									return;
					default : 
						
						// Scene 77788 is checked ahead of the state switch, so it runs whatever
						// the current state is.
						if (nScene == 77788) {
										Debug.Log("Paint IN 77788");
										nScene = 1;
										if (ctrlNetworkGame != null)
										{
											_startGame(0, 1, true, true);
											ctrlNetworkGame.ReAiMode();
										}
									}
						
						// nGameState picks the screen handler, and each handler reads and rewrites
						// nScene.
						switch(nGameState) {
							case def.GAMESTATE_POPUP 				: gameSinglePopup(); break;
							case def.GAMESTATE_AGREE				: gameAgree(); break;
							case def.GAMESTATE_INRESULT			: gameInResult(); break;
							case def.GAMESTATE_INMENU 				: gameInMenu(); break;
							case def.GAMESTATE_NETWORK_PLAY		: gameNetwork(); break;
							case def.GAMESTATE_SINGLEPLAY			: gameSingle(); break;
							case def.GAMESTATE_INTRO				: gameLoading(); break;
							case def.GAMESTATE_DEFAULT				: gameLogo(); break;
							case def.GAMESTATE_TITLE				: gameTitle(); break;
							case def.GAMESTATE_MAINMENU			: gameMainMenu(); break;
							case def.GAMESTATE_CONFIGURATION		: gameOption(); break;
							case def.GAMESTATE_SHOP				: gameShop(); break;
							case def.GAMESTATE_IDINPUT				: gameIdInput(); break;
							case def.GAMESTATE_SLOTMACHINE			: gameSlotMachine(); break;
							case def.GAMESTATE_INGAME				: 
																	gameMain(); 
							break;
							case def.GAMESTATE_STAGECLEAR			:
																	gameResult();
							break;
							case def.GAMESTATE_SELECT_CHARACTER	: gameCharacterSelect(); break;
						}

						break;
				}
				break;
			case def.ONWINDOW : SystemQWindow(); break;
		}
		
		if(focusedCtrl != null) focusedCtrl.onPaint();
	}
	
	public override void onGUI() {
		if(focusedCtrl != null) focusedCtrl.onGUI();
		if (nGameState == def.GAMESTATE_IDINPUT) {
	    }
	}
	
	// GameState : GAMESTATE_SELECT Draw BackGround register
	public void InitBackGroundImage() {
		if (imgGameBG != null) {
			imgGameBG.destroy();
			imgGameBG = null;
		}
	}
	
	/// <summary>
	/// Destroys any previous background and creates a new image, returning it so callers can chain
	/// draw and setZ.
	/// </summary>
	private Image2D setBackGroundImage(int nAtlas, string strImg,  bool bInsert = true) {
		bInsert = true;
		
		if (imgGameBG != null) {
			imgGameBG.destroy();
			imgGameBG = null;
		}
		
		
		if(imgGameBG == null) {
			imgGameBG = new Image2D(nAtlas, strImg, bInsert);
		} else {
			imgGameBG.setTexture(nAtlas, strImg);
		}
		
		return imgGameBG;
	}
	
	private long readLocalTime() {
		// Falls back to the current system time when no '_lt' record exists.
		long t = def.getSystemTime();
	
		if(Ctrl.theRMS.open("_lt", false) == true) {
			t = Ctrl.theRMS.readLong();
			Ctrl.theRMS.close();
		}
		
		return t;
	}
	
	private long writeLocalTime() {
		long t = def.getSystemTime();
		if(Ctrl.theRMS.open("_lt", true) == true) {
			Ctrl.theRMS.writeLong(t);
			Ctrl.theRMS.close();
		}
		
		return t;
	}
	
	private void writeLocalTime(long t) {
		if(Ctrl.theRMS.open("_lt", true) == true) {
			Ctrl.theRMS.writeLong(t);
			Ctrl.theRMS.close();
		}
	}
	
	private int cloverTimeManager() {
		// Returns 0, which drawSeedStatus treats as permission to draw the timer.
		return 0;
	}
	
	//-------------------------------------
	private void _saveTime() {
		// Checked after a deduction, so the time is stamped in '_lt' when the free count drops to
		// 4, for example from 5 to 4.
		if(def.getProtectData(nCloverCount) == 4) savedTime = writeLocalTime();
	}
	
	// 메인 화면 사용 이미지들 해제.
	private void freeSeedStatus() {
		if (fontTime != null) fontTime.destroy();
		fontTime 		= null;

		for(int i = 0; i < 10; ++i) {
			if(imgHeart[i] != null) imgHeart[i].destroy();
			imgHeart[i] 	= null;
		}
		
		if (numSpade != null) {
			numSpade.destroy();
			numSpade = null;
		}
		
		if (numDiamond != null) {
			numDiamond.destroy();
			numDiamond = null;
		}
		
		if (myIDFont != null) {
			myIDFont.destroy();
			myIDFont = null;
		}
		
		if (mylevelFont != null) {
			mylevelFont.destroy();
			mylevelFont = null;
		}
		
		if (ImageLoadingFont != null) {
			ImageLoadingFont.destroy();
			ImageLoadingFont = null;
		}
		
	}
	//-------------------------------------
	private void _startGame(int nMana, int nClover, bool bFree, bool bNetwork = false) {
		// Free counters are spent before purchased ones. Network starts never report the spend
		// from here; other starts report a free spend through UseTurn and a purchased spend
		// through UpdatePurchased(-1).
		if(bFree) freeSeedStatus();
		
		bool bSave = false;
		
		if(0 < nMana) { nElroroCount -= def.protectData(nMana); bSave = true; }
		if(0 < nClover) {
			long lTemp = def.protectData(nCloverCount);
			// In AI mode the counter is deducted locally, without any server report.
			if (PacketSyncInfo.getInstance.IsAiMode()) {
				if (lTemp > 0) {
					if(bNetwork) { }
					nCloverCount -= def.protectData(nClover);
				} else {
					nCloverCount2 -= def.protectData(nClover);
				}
			} else {
				if(lTemp > 0) {
					nCloverCount -= def.protectData(nClover);
					if(bNetwork) { }
					else UseTurn(JOB.START_GAME, 1); 
				} else {
					nCloverCount2 -= def.protectData(nClover);
					if(bNetwork) { }
					else UpdatePurchased(-1);
				}
			}
			
			_saveTime();
			
			bSave = true;
		}
		
		if(bSave) saveConfiguration();
	}
	public void ReleaseMainData()
	{
		// Unlike freeSeedStatus, this also drops the player's own photo but leaves the
		// loading-text font. The fonts and number sprites are freed on the first pass of the loop,
		// and later passes find them null.
		if (imgMyPhoto != null) {
			imgMyPhoto.destroy();
			imgMyPhoto = null;
		}
		for(int i = 0; i < 5; ++i) {
			if(imgHeart[i] != null) imgHeart[i].destroy();
			imgHeart[i] 	= null;
			if(imgHeart[i + 5] != null) imgHeart[i + 5].destroy();
			imgHeart[i + 5]	= null;
			if (numSpade != null) {
				numSpade.destroy();
				numSpade = null;
			}
			
			if (numDiamond != null) {
				numDiamond.destroy();
				numDiamond = null;
			}
			
			if (myIDFont != null) {
				myIDFont.destroy();
				myIDFont = null;
			}
			
			if (mylevelFont != null) {
				mylevelFont.destroy();
				mylevelFont = null;
			}
			
			if (fontTime != null) fontTime.destroy();
			fontTime 		= null;
		}
		
	}
	
	public void drawSeedStatus() { // 메인화면 초기화 함수.
		// Images are created once, keyed on heart slot 0 being null, so freeSeedStatus or
		// ReleaseMainData has to run before they can be rebuilt.
		int nSpade = (int)def.getProtectData(nCloverCount);
		int nPurchaseSpade = (int)def.getProtectData(nCloverCount2);

		if(imgHeart[0] == null) {
			for(int i = 0; i < 5; ++i) {
				imgHeart[i] = new Image2D(2, "heart_empty", true);
				imgHeart[i + 5] = new Image2D(2, "heart_full", true);
			}
			
			numSpade = new NumberSprite(12, -1, 4);
			numDiamond = new NumberSprite(17, -1, 12, true);

			if (myIDFont == null) { 
				myIDFont = new MSFont("");
				myIDFont.setColor(0xFFFFFFFF);
			}
			if (mylevelFont == null) { 
				mylevelFont = new MSFont("");
				mylevelFont.setScale(new Vector2(1.4f, 1.4f));
				mylevelFont.setColor(0xFFFFFF00);
			}
		}
		
		// Five empty hearts sit 34 units apart, and a full heart is drawn over each slot below the
		// free count; with a count of 3, slots 0–2 show full and slots 3–4 hide theirs.
		for(int i = 0; i < 5; ++i) {
			imgHeart[i].draw(GameManager.ASW - 334 + (i * 34), 392);
			if(i < def.getProtectData(nCloverCount)) imgHeart[i + 5].draw(GameManager.ASW - 334 + (i * 34), 392);
			else imgHeart[i + 5].hide();
		}
		
		// The number beside the hearts is the purchased count.
		numSpade.draw(nPurchaseSpade, GameManager.ASW - 334 + 210 + nAddXpos, 402, exPlane.Anchor.TopCenter);

		
		if (PacketSyncInfo.getInstance.IsFbData()) {
			if (PacketSyncInfo.getInstance.getfbname() != string.Empty) {
					myIDFont.drawString(PacketSyncInfo.getInstance.getfbname(), GameManager.ASW - 220, 96, exPlane.Anchor.TopCenter).setZ(Image2D.depth);
			}
		} else {
			if (StageInfo.getInstance.getMyID() != string.Empty) {
					myIDFont.drawString (StageInfo.getInstance.getMyID(), GameManager.ASW-220, 96, exPlane.Anchor.TopCenter).setZ(Image2D.depth);
			}
		}
		mylevelFont.drawString("Level " + getInstance.getMyLevel(), GameManager.ASW - 218, 312, exPlane.Anchor.TopCenter).setZ(Image2D.depth);
		
		if(0 <= cloverTimeManager()) {
			if(fontTime ==null) { fontTime = new MSFont(""); fontTime.setScale(new Vector2(1.2f, 1.2f)); fontTime.setColor(0xFFFFFFFF); }
			// At 5 or more free counters the timer shows MAX; otherwise it shows minutes and
			// seconds, so 125.4 seconds displays as '02:05'.
			if (def.getProtectData(nCloverCount) >= 5) fontTime.drawString("MAX", GameManager.ASW - 204, 434, exPlane.Anchor.TopCenter).setZ(Image2D.depth);
			else {
				nTempTime = (int)(tmGetClover/ 60.0f);
				fontTime.drawString(string.Format("{0:00}:{1:00}", nTempTime, tmGetClover % 60.0f), GameManager.ASW - 204, 434, exPlane.Anchor.TopCenter).setZ(Image2D.depth);
			}
		}
	}
	/////////////////////////////////////////////////////////////////////////////////////
	private void gameAgree() {
		// Scene 73562 shows the agreement notice with next scene 1, and scene 100 records the
		// agreement, saves it and moves to the title.
		switch(nScene) {
			case 0 : {
						focusingCtrl(new CtrlAgree());
						setBackGroundImage(22, "agree", false).draw(4, 0).setZ(150);
						nScene++; 
					}
					break;
			case 73562 : 
					strRData[0] = def.getString(defText.Type.INFO_AGREE);
					LoadQuestion(430, 1);
					break;
			case 100: Ctrl.theMainApp.bAgree = true; Ctrl.theMainApp.saveGameData2(); 
							unfocusingCtrl(); nGameState = def.GAMESTATE_TITLE;  break;	
		}	
	}
	
	private void gameLoading() {

		switch(nScene) {
			case 0 : {
					setBackGroundImage(1, "intro_BG_1", true).draw(4, 0).setZ(150);
					nScene = 1; 
					introclipimg	= new Image2D(1, "intro_0", true);
					// The clip counter starts at the image height and drops by 2 per frame,
					// revealing 2 more rows each frame; a 100-unit image finishes in about 50
					// frames and then moves to the main menu.
					nClipCount = (int)(introclipimg.getHeight());
					
					Ctrl.theSoundMgr.playBG(SoundManager.SND_TITLE);
				} break;
			case 1 : 
						Graphics2D.drawCacheImage(1, "intro_1", 770, 390);
						introclipimg.setClipping(0, 0, (int)introclipimg.getWidth(), (int)(introclipimg.getHeight() - nClipCount));
						introclipimg.draw(770, 390);
						if(0 <= nClipCount) nClipCount -= 2;
						if(nClipCount < 0) { nClipCount = 0; nScene = 2; }
			
						break;
			case 2 : Graphics2D.release();introclipimg.destroy(); nGameState = def.GAMESTATE_MAINMENU; break;
			default : break;
		}
	}
	
	private void gameLogo() {

		switch(nScene) {
			case 0 : nScene = 1; setBackGroundImage(22, "Default", false).draw(4, 0).setZ(150);break;
			case 1 : {
				nScene = 1;
				float fTemp = 0.0f;
				fTemp = Time.deltaTime;
				PacketSyncInfo.getInstance.AddLogoTime(fTemp);
				// Waits until the accumulated frame time reaches the logo limit, then loads the
				// second data record, which tells whether a Korean-locale player still has to
				// agree.
				if (PacketSyncInfo.getInstance.getLogoTime() >= PacketSyncInfo.getInstance.getLogoLimitTime()) {
					Debug.Log ("gameLogo call!");
					PacketSyncInfo.getInstance.InitLogoTime();
					loadGameData2();
					if (Locale.isKorea() && !bAgree) {
						nGameState = def.GAMESTATE_AGREE ;						
					} else {
						nGameState = def.GAMESTATE_TITLE ;
					}
				}
			}
			break;
		}
	}
	
	private void gameTitle() {

		switch(nScene) {
			case 0 : 
					setBackGroundImage(1, "title", false).draw(4, 0).setZ(150);
					
					if (null == TitleFireEff) {
						TitleFireEff = new EffectParticle("fire"); 
						TitleFireEff.play(false);
					}
					// Loading game data before OnStart sets bAttendance and the ID ahead of the
					// first login.
					loadGameData();
					OnStart();
					nScene = 1;
					break;
			case 1 : 
					// Attendance is consumed once; outside the Korean locale it opens the slot
					// machine state.
					if(bAttendance) nScene = 2; else nScene = 1;
					break;
			case 2 : nScene = 1; 
					if(bAttendance) { 
							bAttendance = false;
							if (!Locale.isKorea()) {
								callState(def.GAMESTATE_SLOTMACHINE, false); 
							}
					} 
					break;
			default : break;
		}
	}
	
	private void gameCharacterSelect() {
	}
	
	/// <summary>
	/// Routes an opponent disconnect. After the start it sets 3999 when a dialog is open
	/// (SystemQWindow turns this into 888) or 888, a win by disconnect. Before the start it sets
	/// 8989 with a dialog (which becomes 2999), 1999 from result or menu, and 2999 from play. Any
	/// other state keeps scene 1.
	/// </summary>
	public void gameOtherDisconnect(bool bGameStart) {
		nScene = 1;
		Debug.Log ("gameOtherDisconnect() CALL!!1");
		if (bGameStart) {
			Debug.Log ("bGameStart TRUE");
			if (nPopupState == def.ONWINDOW) 
				nScene = 3999;
			else {
				switch (nGameState){
				case def.GAMESTATE_INRESULT :
					Debug.Log ("GAMESTATE_INRESULT");
					nScene = 888;
					break;
				case def.GAMESTATE_INMENU :
					Debug.Log ("GAMESTATE_INMENU");
					nScene = 888;
					break;
				case def.GAMESTATE_NETWORK_PLAY :
					Debug.Log ("GAMESTATE_NETWORK_PLAY");
					nScene = 888;
					break;
				} 
			}
		} else {
			Debug.Log ("bGameStart FALSE");	
			nScene = 1;
			if (nPopupState == def.ONWINDOW) {
				nScene = 8989;
			} else {
				switch (nGameState){
				case def.GAMESTATE_INRESULT :
					Debug.Log ("GAMESTATE_INRESULT");
					nScene = 1999;
					break;
				case def.GAMESTATE_INMENU :
					Debug.Log ("GAMESTATE_INMENU");
					nScene = 1999;
					break;
				case def.GAMESTATE_NETWORK_PLAY :
					Debug.Log ("GAMESTATE_NETWORK_PLAY");
					nScene = 2999;
					break;
				} 	
			}
			
		}
	}
	
	private void gameNetwork() {
		switch(nScene) {
			case 0 : 
					nScene = 1;
					// The controller is created only when nothing has focus, and the photos are
					// built from textures downloaded earlier.
					if(focusedCtrl == null) {
						Debug.Log ("gameNetwork 22");
						ctrlNetworkGame = null;
						focusingCtrl(ctrlNetworkGame = new CtrlNetworkGame());
						setBackGroundImage(1, "game_back", false).draw(4, 0).setZ(150);
					}else {
						Debug.Log ("gameNetwork 333");
					}
					if(imgMyPhotoTexture2D != null && imgMyPhoto == null) { setMyPhoto(null, 56, 62); }
					if(imgOtherPhotoTexture2D != null && imgOtherPhoto == null) {setOtherPhoto(null, 56, 62);}
					break;
			case 1	:
					if(imgMyPhoto != null) { imgMyPhoto.draw(772, 418);}
					if(imgOtherPhoto != null) { imgOtherPhoto.draw(96, 120);}			
					break;
				
			// Scene 10 checks for game over. In AI mode the result popup opens once, with the
			// player as winner; against a person the result is sent to the peer.
			case 10 : 
					nScene = 1;
					if(ctrlNetworkGame != null && ctrlNetworkGame.IsGameOverCheck())
					{
						Ctrl.theSoundMgr.playFX(SoundManager.SND_BELL);
						
						if (PacketSyncInfo.getInstance.IsAiMode()) {
							if (!ctrlNetworkGame.m_bResultPopup) {
								PacketSyncInfo.getInstance.SetShffle(false);
								ctrlNetworkGame.m_bResultPopup = true;
								CtrlNetworkGame.m_bGameStart = false;
								ctrlNetworkGame.OnResultPopup(my.RID);
								ctrlNetworkGame.SetHandCardTouchLock();
								PacketSyncInfo.getInstance.SetWinID(my.RID);
							}
						} else {
							ctrlNetworkGame.SendResult();
						}
					}
					break;
			case 20 : 
					nScene = 1;
					if(ctrlNetworkGame != null && PacketSyncInfo.getInstance.IsCardMiss() == false)
					{
						ctrlNetworkGame.BringDeckCard();
					}
					break;
			case 30 : //In Menu
					Debug.Log ("Network GAMEIN MENU CALL");
					if(ctrlNetworkGame != null)
					{
						ctrlNetworkGame.clearEffectAll();
					}
					callState(def.GAMESTATE_INMENU, false);
					nScene = 1;
					break;
			case 700 : //In Result
					nScene = 1;
					if(ctrlNetworkGame != null)
					{
						ctrlNetworkGame.clearEffectAll();
					}
					callState(def.GAMESTATE_INRESULT, false); break;
			case 2010 : nScene = 1; break;

			default : break;
			case 77788:  {
				Debug.Log("Game NetworkGame In case 77788");
								nScene = 1;
								
								_startGame(0, 1, true, true);
								{
									if(ctrlNetworkGame != null)
										ctrlNetworkGame.ReAiMode();
								}
							}
							break;
							
			// Shows the disconnect notice with next scene 6000, which leaves the room.
			case 2999 :
					nScene = 1;
					if (ctrlNetworkGame != null) ctrlNetworkGame.clearEffectAll();
					strRData[0] = def.getString(defText.Type.OTHER_DISCONNECT);
					LoadQuestion(350, 6000);
				break;
			// Scene 888 records a win by disconnect before the result screen opens.
			case 888 :
					nScene = 1;
					if (ctrlNetworkGame != null) {
							 ctrlNetworkGame.clearEffectAll();
							 ctrlNetworkGame.m_bGameInDisconnect = true;
							 ctrlNetworkGame.m_bMyWin = true;
							 PacketSyncInfo.getInstance.SetWinID(my.RID);
					}
					callState(def.GAMESTATE_INRESULT, false); 
					break;
				
			case 999 :
				nScene = 1;
				break;
			case 1000 :
			// With a match player stored, the room is left with a result report; without one, only
			// the pre-start cleanup runs.
			case 6000 : 
				nScene = 1;
				if (CtrlNetworkGame.p1 != null) {
					RoomLeave();	
				} else {
					RoomStartPrevLeave();
				}
				
				if (imgMyPhoto != null) { imgMyPhoto.destroy(); imgMyPhoto = null; }
				if (imgOtherPhoto != null) { imgOtherPhoto.destroy(); imgOtherPhoto = null; }
				ctrlResult = null;
				break;
		}
	}
	
	public void SleepLeave() {
		if (ctrlNetworkGame != null) {
			nScene = 1;
			RoomDisconnectLeave();
		} else {
			EnterLobby();
		}
	}
	
	/// <summary>
	/// Closes a dialog or pops the result or menu state, optionally tells the peer, and reports the
	/// result with the opponent's PID. It then resets both players, the photos and the controller,
	/// and returns to the main menu.
	/// </summary>
	public void RoomDisconnectLeave(bool bQuitMessage = true) {
		nScene = 1;
		if (nPopupState == def.ONWINDOW) {
			Debug.Log("RoomDisconnectLeave closePopup()");
			closePopup();
		} else {
			switch ( nGameState) {
				case def.GAMESTATE_INRESULT :
					Debug.Log ("RoomDisconnectLeave GAMESTATE_INRESULT");
					
					returnState();
					ctrlResult = null;
					break;
				case def.GAMESTATE_INMENU :
					Debug.Log ("RoomDisconnectLeave GAMESTATE_INMENU");
					
					returnState();
					ctrlGameInMenu = null;
					break;
				case def.GAMESTATE_NETWORK_PLAY :
					Debug.Log ("RoomDisconnectLeave GAMESTATE_NETWORK_PLAY");
					break;
			} 
		}
		if (ctrlNetworkGame != null) {
			if (bQuitMessage) {
				ctrlNetworkGame.QuitGame();
				Debug.Log ("Server Send QUIT MESSGAE!!");
			}
			ctrlNetworkGame.kikoGameResult(System.Convert.ToInt32(StageInfo.getInstance.getOtherPID()));
			ctrlNetworkGame.clearEffectAll();
		}
			
		
		CtrlNetworkGame.p1 = null;
		CtrlNetworkGame.p2 = null;
		if (imgMyPhoto != null) { imgMyPhoto.destroy(); imgMyPhoto = null; }
		if (imgOtherPhoto != null) { imgOtherPhoto.destroy(); imgOtherPhoto = null; }
		
		callState(def.GAMESTATE_MAINMENU, true);
		ctrlNetworkGame = null;
		Debug.Log ("RoomDisconnectLeave END!!");
	}
	
	/// <summary>
	/// Used when leaving before a match has started: no result is reported, and HANDSHAKE is queued
	/// to refresh the login data.
	/// </summary>
	private void RoomStartPrevLeave() {
		returnState();
		MainJob.Enqueue(JOB.HANDSHAKE);
		CtrlNetworkGame.p1 = null;
		CtrlNetworkGame.p2 = null;
		if (ctrlNetworkGame != null) ctrlNetworkGame.clearEffectAll();
		callState(def.GAMESTATE_MAINMENU, true);
		ctrlNetworkGame = null;
	}
	
	/// <summary>
	/// Leaves from the result screen: a human game reports the recorded winner, while an AI game
	/// reports nothing here.
	/// </summary>
	private void ResultPopupMainMove() {
		ctrlNetworkGame.QuitGame();
		if (!PacketSyncInfo.getInstance.IsAiMode()) {
			ctrlNetworkGame.kikoGameResult(PacketSyncInfo.getInstance.getWinID());
		}
		returnState();
		MainJob.Enqueue(JOB.HANDSHAKE);
		CtrlNetworkGame.p1 = null;
		CtrlNetworkGame.p2 = null;
		if (ctrlNetworkGame != null) ctrlNetworkGame.clearEffectAll();
		callState(def.GAMESTATE_MAINMENU, true);
		ctrlNetworkGame = null;
	}
	
	/// <summary>
	/// The winner reported depends on context: in AI mode kikoGameResult2 gets the opponent's PID,
	/// after a result popup kikoGameResult gets the recorded winner, and otherwise kikoGameResult2
	/// gets the player's own RID.
	/// </summary>
	private void RoomLeave() {
		ctrlNetworkGame.QuitGame();
		if ( PacketSyncInfo.getInstance.IsAiMode()) ctrlNetworkGame.kikoGameResult2(System.Convert.ToInt32(StageInfo.getInstance.getOtherPID()));
		else if (ctrlNetworkGame.m_bResultPopup) ctrlNetworkGame.kikoGameResult(PacketSyncInfo.getInstance.getWinID());
		else ctrlNetworkGame.kikoGameResult2(my.RID);
		
		returnState();
		MainJob.Enqueue(JOB.HANDSHAKE);
		CtrlNetworkGame.p1 = null;
		CtrlNetworkGame.p2 = null;
		if (ctrlNetworkGame != null) ctrlNetworkGame.clearEffectAll();
		callState(def.GAMESTATE_MAINMENU, true);
		ctrlNetworkGame = null;
	}
	
	private void gameSingle() {
		switch(nScene) {
			case 0 : 
					nScene = 1;
					if(focusedCtrl == null) {
						focusingCtrl(ctrlSingleGame = new CtrlSingleGame());
						setBackGroundImage(1, "game_back", false).draw(4, 0).setZ(150);
					}else {
					}
					if(imgMyPhotoTexture2D != null && imgMyPhoto == null) { setMyPhoto(null, 56, 62); }  
					break;
			case 1	:
					if(imgMyPhoto != null) { imgMyPhoto.draw(772, 418);}
					break;
				
			case 10 : 
					if(null != ctrlSingleGame && ctrlSingleGame.IsGameOverCheck())
					{
						Ctrl.theSoundMgr.playFX(SoundManager.SND_BELL);

						ctrlSingleGame.m_bMyWin = true;
						
						// Winning the highest unlocked stage reports it, unlocks the next stage
						// and grants 5 purchased counters, which are reported and saved; replaying
						// an older stage grants nothing.
						if(StageInfo.getInstance.GetNowStage() == StageInfo.getInstance.GetStage())
						{
							getInstance.UpdateAC(StageInfo.getInstance.GetStage());
							StageInfo.getInstance.IncrementStage();
							PacketSyncInfo.getInstance.setStageClearAni(true);
							Ctrl.theMainApp.nCloverCount2 += def.protectData(5);
							getInstance.UpdatePurchased(5);
							Ctrl.theMainApp.saveConfiguration();
							saveGameData();
						}
						ctrlSingleGame.clearEffectAll();
						callState(def.GAMESTATE_INRESULT, false); 
					}
					nScene = 1; break;
			case 20 : 
					nScene = 1;
					if(ctrlSingleGame != null && PacketSyncInfo.getInstance.IsCardMiss() == false)
					{
						ctrlSingleGame.BringDeckCard();
					}
					break;
			case 30 : 
					nScene = 1;
					if(ctrlSingleGame != null)
					{
						ctrlSingleGame.clearEffectAll();
					}
					callState(def.GAMESTATE_INMENU, false); break;
			case 700 : 
					nScene = 1;
					Debug.Log("SingleGame case 700!!");
					if(ctrlSingleGame != null)
					{
						ctrlSingleGame.m_bMyWin = false;
						ctrlSingleGame.clearEffectAll();
					}
					callState(def.GAMESTATE_INRESULT, false); break;
			case 2010 : nScene = 1; break;

			default : break;
		}
	}
	
	/// <summary>
	/// Without a link, CONNECT_FAIL runs after a one-second wait; with one, any network game is
	/// abandoned and the lobby is entered.
	/// </summary>
	public void SleepCheck() {
		if(!net.isConnected()) {
			Debug.Log("SleepCheck Disconnect!!");
			MainJob.Enqueue(JOB.IDLE_1SEC);  MainJob.Enqueue(JOB.CONNECT_FAIL);
			
		}
		else {
			if (ctrlNetworkGame != null) {
				  		nScene = 1;
						RoomDisconnectLeave();
						EnterLobby();
			} else EnterLobby();
		}
		nScene = 1;
		nNextScene = 1;
	}
	
	/// <summary>
	/// Room 0 is the lobby, and resetting the attempt count cancels any search in progress.
	/// </summary>
	public void EnterLobby() {
		net.EnterRoom(0);
		nFMTimes = 0;
	}
	
	private void gameMainMenu() {
		switch(nScene) {
			case 0 :  
						EnterLobby();
						nScene = 1;
						setBackGroundImage(1, "back", false).draw(4, 0).setZ(150);
						
						TStoreInAppManager.Instance.ShowChartboost();
						// A change in Facebook state drops the cached photo, the menu control and
						// the status images so they are rebuilt for the new account.
						if (PacketSyncInfo.getInstance.IsChnageFB() || TStoreInAppManager.Instance.FB_IsLogin() || TStoreInAppManager.Instance.FB_GetState() == 0) {
							PacketSyncInfo.getInstance.setFbData(false);
							PacketSyncInfo.getInstance.setChnageFB(false);
							
							ReleaseMyPhoto();
							
							if (ctrlMainMenu != null) {
								unfocusingCtrl();
								ctrlMainMenu = null;
							}
							freeSeedStatus();
						}
						
						
						if(ctrlMainMenu == null) {	
							// The menu variant depends on the Facebook login state at the moment
							// it is created.
							ctrlMainMenu = TStoreInAppManager.Instance.FB_IsLogin() ? new CtrlMainMenuFB() : new CtrlMainMenu();
							focusingCtrl(ctrlMainMenu);
							nScene = 1;
							Debug.Log ("elrotor CONNECT CHECK!!!");
							if(!net.isConnected()) {
								MainJob.Enqueue(JOB.IDLE_1SEC);  MainJob.Enqueue(JOB.CONNECT_FAIL);
							}
						}
						Ctrl.theSoundMgr.playBG(SoundManager.SND_TITLE);
						getInstance.ReleaseOtherPhoto();
						
						if(imgMyPhotoTexture2D != null && imgMyPhoto == null) {setMyPhoto(null, 144, 148);}
						
						showLoadMyphoto();
						PacketSyncInfo.getInstance.setAiMode(false);
						break;
			case 77788 :  {
							Debug.Log("Game MainMenu In case 77788");
							nScene = 1;
							if (ctrlNetworkGame != null)
							{
								_startGame(0, 1, true, true);
								ctrlNetworkGame.ReAiMode();
							}
						}
						break;
			// Scene 7777 starts the first network match: it spends a counter without a server
			// report, switches to network play and frees the main-menu images.
			case 7777 :  {
								Debug.Log("Game MainMenu In case 7777");
								nScene = 1;
								
								_startGame(0, 1, true, true);
						
								callState(def.GAMESTATE_NETWORK_PLAY, true);
								if (ctrlMainMenu != null) {
									ctrlMainMenu = null;
								}
								  
								ReleaseMainData();
								if (imgMyPhoto != null) {
									imgMyPhoto.destroy();
									imgMyPhoto = null;
								}
							}
						break;
		  	
			case 2 : nScene = 1; 
						break;
			case 1 : 
					
					drawSeedStatus();
					if(imgMyPhoto != null) 
					{ 
						imgMyPhoto.draw(736, 164); 
						if (ImageLoadingFont != null) {
							ImageLoadingFont.destroy();
							ImageLoadingFont = null;
						}
					} else { 
							
						if (ImageLoadingFont == null) {
							 ImageLoadingFont = new MSFont(""); 
							 ImageLoadingFont.setScale(new Vector2(1.5f,1.5f));
							 ImageLoadingFont.setColor(0xFFFFFFFF);
						}
					if (getInstance.m_bMyImageDownLoading == true ) {
								if (ImageLoadingFont != null ) {
										// The loading text advances one step for every 0.2 seconds
										// of frame time, cycling from one to four dots.
										nT =Time.deltaTime;
										NowTime += nT;
			
										if (NowTime > 0.2f) {
											NowTime = 0;
											nLodingToggle++;
										}
			
										if (nLodingToggle >= 4) {
											nLodingToggle = 0;
										}	
			
										switch(nLodingToggle) {
											case 0: ImageLoadingFont.drawString("Loading.",GameManager.ASW-270 , 246, exPlane.Anchor.MidLeft).setZ(Image2D.depth); break;
											case 1: ImageLoadingFont.drawString("Loading..",GameManager.ASW-270, 246, exPlane.Anchor.MidLeft).setZ(Image2D.depth); break;
											case 2: ImageLoadingFont.drawString("Loading...",GameManager.ASW-270, 246, exPlane.Anchor.MidLeft).setZ(Image2D.depth); break;
											case 3: ImageLoadingFont.drawString("Loading....",GameManager.ASW-270, 246, exPlane.Anchor.MidLeft).setZ(Image2D.depth); break;	
											default : break;
										}
								}
					}
					}
					
						// An empty ID sends the player to ID input; a null ID makes CompareTo
						// throw NullReferenceException, which is handled the same way.
						try {
							if(StageInfo.getInstance.getMyID().CompareTo(string.Empty) == 0 && nGameState != def.GAMESTATE_IDINPUT)
							{
								nScene = 1;
								callState(def.GAMESTATE_IDINPUT, false);
							}
						}
						catch (System.NullReferenceException  ex){
							if(nGameState != def.GAMESTATE_IDINPUT)
							{
								nScene = 1;
								callState(def.GAMESTATE_IDINPUT, false);
							}
						
						}
			
						break;
			case 10 : nScene = 1;
								callState(def.GAMESTATE_CONFIGURATION, false);
								Debug.Log("Option Touch");
								break;
			case 20 :
							nScene = 1;
							// With both counter kinds at zero, the shop is offered and the answer
							// returns as scene 2000; otherwise stage selection opens.
							if(def.getProtectData(nCloverCount) + def.getProtectData(nCloverCount2) == 0)
							{
								if(Locale.isKorea())
								{
									strRData[0] = def.getString(defText.Type.SPADE_NOT_IN_SHOP);
								}
								else
								{
									strRData[0] = def.getString(defText.Type.SPADE_NOT_IN_SHOP);
								}
								
								LoadQuestion(310, 2000);
							}
							else
							{
								callState(def.GAMESTATE_POPUP, false); 
							}
							break;
			case 30 : Debug.Log (" VS Mode 30 Touch!!!");
						nScene = 1;
						break;
			case 40 : 
						nScene = 1;
						break;
			case 50 :
						nScene = 1;
						Debug.Log (" NetworkPlay Touch!!!");
						
						if(def.getProtectData(nCloverCount) + def.getProtectData(nCloverCount2) == 0)
						{
							if(Locale.isKorea())
							{
								strRData[0] = def.getString(defText.Type.SPADE_NOT_IN_SHOP);
							}
							else
							{
								strRData[0] = def.getString(defText.Type.SPADE_NOT_IN_SHOP);
							}
							LoadQuestion(310, 2000);
						}
						else 
						{
							// Network play needs stage 2 or higher. The popup flag blocks a second
							// matching dialog, and the AI index is drawn from 0–19 before the
							// search so a fallback opponent is ready; then the timed matching
							// dialog (text scene 5000) opens.
							if (StageInfo.getInstance.GetStage() < 2) {
								strRData[0] = def.getString(defText.Type.NETWORK_GAME_LIMIT);
								LoadQuestion(370, 1);
							} else {
								if (!PacketSyncInfo.getInstance.IsPopUpShow()) {
									PacketSyncInfo.getInstance.setPopUpShow(true);
									Debug.Log ("setPopupshow TRUE");
									
									int targetAiIndex = UnityEngine.Random.Range(0, 20);
									if (targetAiIndex == 20) targetAiIndex = 19;
									PacketSyncInfo.getInstance.setAiIndex(targetAiIndex);
									
									MainJob.Enqueue(JOB.FIND_MATCH); 
									Debug.Log("Network Select in FIND MATCH!! Call nFMTimes = " + nFMTimes);
									
									if(Locale.isKorea()){
										strRData[0] = def.getString(defText.Type.DLG_MATCH);
									}else
									{
										strRData[0] = def.getString(defText.Type.DLG_MATCH);
									}
									nFMTimes = 0; 
									LoadQuestion(5000, 1);
								} else {
									Debug.Log ("Network TOUCH REJECK setPopupshow TRUE");
								}
							}
						}
						
						break;
			case 60	: nScene = 1;
							callState(def.GAMESTATE_SHOP, false); break;
			case 70	:
					nScene = 1;
					strRData[0] = def.getString(defText.Type.INFO_RANK_INFOMATION);
					LoadQuestion(440, 1);
						 break;
		  	// Choice 0 on the shop offer opens the shop; any other choice only returns to scene 1.
		  	case 2000 :
						if (nParam == 0) {
							nScene = 1;
							callState(def.GAMESTATE_SHOP, false);	
						} else {
						}
						nScene = 1;
						break;
			default : break;
		}
	}
	
	
	public void GallayCall() {
		TStoreInAppManager.Instance.InitActivity();
	}
	
	public void ExitGame() {
		TStoreInAppManager.Instance.ExitGame();
	}
	public void AndroidLog(string strMessage) {
			m_bMyImageDownLoad = true;
	}
	
	public void showLoadMyphoto() {
		m_bMyImageDownLoad = true;
	}
	//Popup
	public void drawMenuPopup(int px, int py) {
		Graphics2D.drawCacheImage(2, "cashinfo", 10, 3);
		
		Graphics2D.drawCacheImage(2, "level", 20, py-68);
		
		Graphics2D.drawCacheImage(2, "popup", px, py);
		
		Graphics2D.drawCacheImage(2, "heartBack", 15, py-140);
	}


	/// <summary>
	/// A bet of zero or less counts as 1. A win adds the bet, and a loss subtracts it, clamped at
	/// zero, except that a bet of 1 costs nothing; losing a bet of 100 while holding 50 leaves 0.
	/// </summary>
	void calculationDiamond() {
		int nRoomBetting = 1;
			if (CtrlNetworkGame.nRoomBetting > 0) nRoomBetting = CtrlNetworkGame.nRoomBetting;
		
		if (ctrlNetworkGame.m_bMyWin) {
			getInstance.nDiamondCount += nRoomBetting;
		} else {
			if (nRoomBetting != 1) {
				getInstance.nDiamondCount -= nRoomBetting;
				if (getInstance.nDiamondCount < 0) getInstance.nDiamondCount = 0;
			}	
		}
	}
	
	private void gameInResult() {
		if (ctrlNetworkGame != null) {
			switch(nScene) {
				case 0 :
					nScene = 1;
					if (ctrlResult == null) {
							// The balance change is applied each time scene 0 creates a result
							// control.
							focusingCtrl(ctrlResult = new CtrlResult(ctrlNetworkGame.m_bMyWin, true, ctrlNetworkGame.m_bGameInDisconnect));
							Debug.Log ("calculationDiamond() call!!");
							calculationDiamond();
					} else {
						Debug.Log ("gameInResult() call ctrlResult NOT NULL!!");
						focusingCtrl(ctrlResult = new CtrlResult(ctrlNetworkGame.m_bMyWin, true, ctrlNetworkGame.m_bGameInDisconnect));
						calculationDiamond();
					}
					break;
				case 1 : break;
				case 10 : nScene = 1;
								returnState();
								ctrlResult = null;
								ctrlNetworkGame.ReStartGame();
						
						break;
				case 20 : nScene = 1;
									returnState();
									ctrlResult = null;
									ctrlNetworkGame.ReStartGame();
						
						break;
				// Rematch from the result screen. With no counters the no-counter question opens
				// (next scene 1000). In AI mode a new AI game starts with index 1; otherwise a
				// rematch is sent and the waiting dialog (text scene 340) opens, which closes
				// itself once more than five seconds have passed.
				case 800 :
						returnState();
						ctrlResult = null;
						Debug.Log ("Touch 2 case 800");
						if(def.getProtectData(nCloverCount) + def.getProtectData(nCloverCount2) == 0) {
							strRData[0] = def.getString(defText.Type.SPADE_NOT_IN);
							LoadQuestion(320, 1000);
						} else {
							ctrlResult = null;
							ctrlNetworkGame.ReStartGame();
							if (PacketSyncInfo.getInstance.IsAiMode()) {
								getInstance.ReleaseOtherPhoto();
								getInstance.m_bMyImageDownLoad = true;
								int nAiIndex = 1;
								if (nAiIndex == 3) nAiIndex = 2;
								PacketSyncInfo.getInstance.setAiIndex(nAiIndex);
								
								Debug.Log ("JOB_START_GAME CALL!!");
								MainJob.Enqueue(JOB.START_GAME);
							} else {
								
								ctrlNetworkGame.ReGameSend();
								if(Locale.isKorea()) strRData[0] = "[" + StageInfo.getInstance.getOtherID() + "]" + def.getString(defText.Type.REMATCH_WAITING);
								else
								{
			
									strRData[0] = def.getString(defText.Type.REMATCH_WAITING);
								}
								LoadQuestion(340, 1);
							}
						}
						
						break;
				case 898 :
						nScene = 1;
						// The Facebook post is made only once, guarded by the wall flag.
						if (!PacketSyncInfo.getInstance.IsFacebookWall()) {
							PacketSyncInfo.getInstance.setFacebookWall(true);
							TStoreInAppManager.Instance.FB_PostWall(def.getString(defText.Type.FB_APPNAME), 
																TStoreInAppManager.Instance.FB_GetFacebookMyName() + def.getString(defText.Type.FB_CAPTION_FIRST_LEVEL) + getInstance.getMyLevel() + def.getString(defText.Type.FB_CAPTION_LAST_LEVEL), 
																def.getString(defText.Type.FB_DESCRIPTION));
						}
						break; 
				case 888 :
						nScene = 1;
						returnState();
						ctrlResult = null;
						if (ctrlNetworkGame != null) {
							ctrlNetworkGame.m_bGameInDisconnect = true;
							ctrlNetworkGame.m_bMyWin = true;
							PacketSyncInfo.getInstance.SetWinID(my.RID);
							ctrlNetworkGame.clearEffectAll();
						} 
						callState(def.GAMESTATE_INRESULT, false);		
					break;
				// Scene 999 defers to scene 1001 on the next frame.
				case 999 :
					nScene = 1001;
					break;
				case 1999 :  
					nScene = 1;
					returnState();
					ctrlResult = null;
					strRData[0] = def.getString(defText.Type.OTHER_DISCONNECT);
					LoadQuestion(350, 6000);
					break;
				case 1001 : 
					nScene = 1;

				if (CtrlNetworkGame.p1 != null) {
					ResultPopupMainMove();
					ctrlResult = null;
				}
				if (imgMyPhoto != null) { imgMyPhoto.destroy(); imgMyPhoto = null; }
				if (imgOtherPhoto != null) { imgOtherPhoto.destroy(); imgOtherPhoto = null; }
				
				
					break;
				case 1000 : //Exit Game
					nScene = 1;

				if (CtrlNetworkGame.p1 != null) {
					RoomLeave();
					ctrlResult = null;
				}
				if (imgMyPhoto != null) { imgMyPhoto.destroy(); imgMyPhoto = null; }
				if (imgOtherPhoto != null) { imgOtherPhoto.destroy(); imgOtherPhoto = null; }
				
				
					break;
			}
		} else if (ctrlSingleGame != null) {
			
			switch(nScene) {
				case 0 :
					
					if (ctrlResult == null) { 
						focusingCtrl(ctrlResult = new CtrlResult(ctrlSingleGame.m_bMyWin, false, false)); 
					}
					else 
					{
						unfocusingCtrl(); 
						focusingCtrl(ctrlResult = new CtrlResult(ctrlSingleGame.m_bMyWin, false, false)); 
					}
					
					nScene = 1; 
			
				break;
				case 1 : break;
				case 10 : returnState();
								ctrlResult = null;
								ctrlSingleGame.ReStartGame();
								break;
				case 20 : returnState();
									ctrlResult = null;
									ctrlSingleGame.ReStartGame();
									break;
				case 898 :
						nScene = 1;
						if (!PacketSyncInfo.getInstance.IsFacebookWall()) {
							PacketSyncInfo.getInstance.setFacebookWall(true);
							// The posted stage is one below the current stage, which is the stage
							// just cleared when gameSingle has raised the current stage on a win.
							TStoreInAppManager.Instance.FB_PostWall(def.getString(defText.Type.FB_APPNAME), 
																TStoreInAppManager.Instance.FB_GetFacebookMyName() + def.getString(defText.Type.FB_CAPTION_FIRST_STAGE) + (StageInfo.getInstance.GetStage() - 1) + def.getString(defText.Type.FB_CAPTION_LAST_STAGE), 
																def.getString(defText.Type.FB_DESCRIPTION));
						}
						break; 
				case 999 :
					nScene = 1000;
					break;
				case 1000 : returnState();
								ctrlResult = null;
							 	callState(def.GAMESTATE_MAINMENU, true); 
										ctrlSingleGame = null;
								if (imgMyPhoto != null) { imgMyPhoto.destroy(); imgMyPhoto = null; }
								if (imgOtherPhoto != null) { imgOtherPhoto.destroy(); imgOtherPhoto = null; }
						
						
						break;
			}
		}
	}
	///////////////////////////////////////////////////////////////////////////////
	private void gameInMenu() {
		switch(nScene) {
			case 0 :  nScene = 1;
								if (ctrlGameInMenu == null) {
									focusingCtrl(ctrlGameInMenu = new CtrlGameInMenu());
								} else {
									unfocusingCtrl(); 
									focusingCtrl(ctrlGameInMenu = new CtrlGameInMenu()); 	
								}			

						break;
			case 1 : break;
			case 10 :  nScene = 1;
						returnState();
						ctrlGameInMenu = null;
						
						break;
				// Both sound buttons toggle the same switch.
				case 11 : nScene = 1; OptionInfo.getInstance.ToggleSound(); ctrlGameInMenu.settingSound(); break;
				case 12 : nScene = 1; OptionInfo.getInstance.ToggleSound(); ctrlGameInMenu.settingSound(); break;
				case 20 : UnityEngine.Debug.Log ("gameInResult() 20 Call!!"); nScene = 1; 
							
							returnState();
							ctrlGameInMenu = null;
							// Restarting stage 1 is free. Other stages spend one counter, free
							// before purchased, and each spend is reported to the server.
							if (StageInfo.getInstance.GetNowStage() == 1) {
								Debug.Log ("STAGE 1");
								ctrlSingleGame.ReStartGame();
							} else if(def.getProtectData(nCloverCount) + def.getProtectData(nCloverCount2) == 0) {
								strRData[0] = def.getString(defText.Type.GAMEIN_SPADE_NOT);
								LoadQuestion(400, 1);
							} else {
								long nTemp = def.protectData(nCloverCount);
								if (nTemp > 0) {
									nCloverCount -= def.protectData(1);
									UseTurn(JOB.START_GAME, 1);
								} else {
									nCloverCount2 -= def.protectData(1);
									UpdatePurchased(-1);
								}
								saveConfiguration();
								
								ctrlSingleGame.ReStartGame();
							}
						break;
			case 888 :
						nScene = 1;
						returnState();
						ctrlGameInMenu = null;
						if (ctrlNetworkGame != null) {
							ctrlNetworkGame.m_bGameInDisconnect = true;
							ctrlNetworkGame.m_bMyWin = true;
							PacketSyncInfo.getInstance.SetWinID(my.RID);
							ctrlNetworkGame.clearEffectAll();
						} 
						callState(def.GAMESTATE_INRESULT, false);		
					break;
				case 1999 :  
					nScene = 1;
					returnState();
					ctrlGameInMenu = null;
					strRData[0] = def.getString(defText.Type.OTHER_DISCONNECT);
					LoadQuestion(350, 6000);
					break;
				case 999 :
					nScene = 1000;
					break;
				case 1000 : //Exit Game
					nScene = 1;
				
				// A stored match player means a network game; otherwise the game is a single game.
				if (CtrlNetworkGame.p1 != null) {
					Debug.Log ("AI CHECK 1");
					ctrlGameInMenu = null;
					RoomLeave();	
				} else {
					Debug.Log ("AI CHECK 2");
					returnState();
					ctrlGameInMenu = null;
					callState(def.GAMESTATE_MAINMENU, true); 
					ctrlSingleGame = null;
				}
				if (imgMyPhoto != null) { imgMyPhoto.destroy(); imgMyPhoto = null; }
				if (imgOtherPhoto != null) { imgOtherPhoto.destroy(); imgOtherPhoto = null; }
				
				break;
		}
	}
	/////////////////////////////////////////////////////////////////////////////////////
	private void gameOption() {
		switch(nScene) {
			case 0 : nScene = 1; if(ctrlOption == null) focusingCtrl(ctrlOption = new CtrlOption());  break;
			case 1 : break;
			case 1001 : 	nScene = 1; OptionInfo.getInstance.ToggleSound(); ctrlOption.settingSound();
							break;
			case 1002 : 	nScene = 1; OptionInfo.getInstance.ToggleSound(); ctrlOption.settingSound(); 
							break;
			case 1003 : 	nScene = 1; 
							break;
			// Scene 1004 waits one frame in 6798, which then starts stage 1 as a single game at no
			// cost.
			case 1004 : 	nScene = 6798;
							break;
			case 6798 : 
							nScene = 1; 
							
							StageInfo.getInstance.SetNowStage(1);
							returnState(); 
							_startGame(0, 0, true, false);
							
							callState(def.GAMESTATE_SINGLEPLAY, true);
							
							if(imgMyPhoto != null) { imgMyPhoto.destroy(); imgMyPhoto = null; }
							
							ctrlOption = null; 
							ctrlMainMenu = null;
							break;
			case 1005 : 	nScene = 1; 
							strRData[0] = def.getString(defText.Type.DATA_INITIAL);
							LoadQuestion(380, 3300);
							break;
			case 1006 : 	nScene = 1; Debug.Log("ID & Photo Change");

							// Changing the ID needs at least 10 counters in total; with fewer, the
							// shop is offered.
							if(def.getProtectData(nCloverCount) + def.getProtectData(nCloverCount2) < 10) {
								if(Locale.isKorea())
								{
									strRData[0] = def.getString(defText.Type.SPADE_NOT_IN_SHOP);
								}
								else
								{
									strRData[0] = def.getString(defText.Type.SPADE_NOT_IN_SHOP);
								}
								LoadQuestion(310, 2000);
							} else {
								callState(def.GAMESTATE_IDINPUT, false);
							}
							nScene = 1; 
							break;
			case 1007 : 	nScene = 1;
							if(Locale.isKorea())
							{
								strRData[0] = "\n\n\n\n\n\n\n\n Version " + VERSION_NAME + ", Build " + VERSION_CODE + "\n Copyright(c)2013 ElroRo,Inc.";
								LoadQuestion(390, 1);
							}
							else  
							{
								strRData[0] = "\n                 Homepage\n\n         www.elroro.example\n\nVersion " + VERSION_NAME + ", Build " + VERSION_CODE + "\nCopyright(c)2013 ElroRo,Inc.";
								LoadQuestion(390, 1);
							}
							break;
			case 2000 :
						nScene = 1;
						if (nParam == 0) {
							callState(def.GAMESTATE_SHOP, false);	
						} else {
						}
						break;
			// A confirmed reset tells the server first, then rewrites the local data, deletes both
			// records and restarts from the title.
			case 3300 : 
						nScene = 1;
						if(nParam == 0) {
						} else {
							RequestAccountReset();
							InitGameData();
							RMS.delete(def.strCFG); RMS.delete(def.strGameData);
							ctrlOption = null;
							returnState();
							callState(def.GAMESTATE_TITLE, true); 
							ctrlMainMenu = null;
							ReleaseMainData();
						}
						break;
			case 999 : 	Debug.Log("Main Menu in Option Exit");
							nScene = 1;
							returnState(); 
							ctrlOption = null;
							Debug.Log("Main Menu in Option Exit Complete!!");
							break;
			case 10 : 
			case 30 : 
						Debug.Log ("FaceBook Login Option Exit");
						
						nScene = 1;
						callState(def.GAMESTATE_MAINMENU, true); 
						ctrlOption = null;
						
								Debug.Log("FaceBook Login Option Exit Complete!!");
						break;
		}
	}
	
	private void gameIdInput() {
		switch(nScene) {
			case 0 		: focusingCtrl(new CtrlIDInput());
						
						if(imgMyPhotoTexture2D != null && imgPopupMyPhoto == null) { setMyPopupPhoto(null, 120, 120); }
						nScene = 1;
						break;
			case 1 		: break;
			case 10 	: nScene = 1;
						 break;
			case 11 	: nScene = 1;

								// A non-empty ID calls InitActivity; an empty one shows the
								// missing-ID notice.
								if (getInstance.strIDText != string.Empty) {
									TStoreInAppManager.Instance.InitActivity();
								}
								else {	
								if (Locale.isKorea()) {
									strRData[0] = def.getString(defText.Type.ID_NOT_INPUT_ERROR);
								} else {
									strRData[0] = def.getString(defText.Type.ID_NOT_INPUT_ERROR);
								}
								LoadQuestion(300, 1);
						} 
						break;
				case 12 : nScene = 1; 
						if (null != imgPopupMyPhoto) {
							imgPopupMyPhoto.destroy();
							imgPopupMyPhoto = null;
							returnState();
						}
						break; 	
				case 20 : 
						nScene = 1;
						if (!isKeyboardShow) {
							Debug.Log ("isKeyboardShow is TRUE!!");
							isKeyboardShow = true;
							getInstance.strIDText = string.Empty;
						}
						break;
				case 888 :
						nScene = 1;
						if (null != imgPopupMyPhoto) {
							imgPopupMyPhoto.destroy();
							imgPopupMyPhoto = null;
						}
						Debug.Log("case 888");
						getInstance.strIDText = string.Empty;
						returnState();
						break;
				case 999 :
						Debug.Log ("999 GUI CHANGED id = " + getInstance.strIDText);
						nScene = 1;		
						if(getInstance.strIDText == string.Empty) {
							if (Locale.isKorea()) {
								strRData[0] = def.getString(defText.Type.ID_NOT_INPUT_ERROR);
							} else {
								strRData[0] = def.getString(defText.Type.ID_NOT_INPUT_ERROR);
							}
							LoadQuestion(300, 1);
						} 
						else {
							
							Debug.Log ("nCloverCount = " + def.getProtectData(nCloverCount) + "nCloverCount2 = " + def.getProtectData(nCloverCount2));
							// With purchased counters present, an ID change costs 10: all free
							// counters go first through UseTurn, and the rest come from purchased.
							// With 3 free, UseTurn(3) is sent and 7 purchased are removed and
							// reported as -7. With no purchased counters, the change is free here.
							if (def.getProtectData(nCloverCount2) > 0) {
								long nTemp = 10;
								if (nTemp > 0) {
									Debug.Log ("Prev nCloverCount = " + nCloverCount + "nCloverCount2 = " + nCloverCount2);
									long lTemp = def.getProtectData(nCloverCount);
									UseTurn(JOB.START_GAME, (int)lTemp);
									nCloverCount -= def.protectData(lTemp); 
									nTemp -= lTemp;
									nCloverCount2 -= def.protectData(nTemp);
									my.Purchased-= (int)nTemp;
									UpdatePurchased((int)(-1*nTemp));
									saveConfiguration();
									Debug.Log ("later nCloverCount = " + nCloverCount + "nCloverCount2 = " + nCloverCount2);
								} 
								Debug.Log ("MainApp.getInstance.strIDText = "+ getInstance.strIDText);
								StageInfo.getInstance.SetMyID(getInstance.strIDText);
								getInstance.strUserName = getInstance.strIDText;
								getInstance.saveGameData(); 
								UpdateName(); 
							} else {
								StageInfo.getInstance.SetMyID(getInstance.strIDText);
								getInstance.strUserName = getInstance.strIDText;
								getInstance.saveGameData(); 
								UpdateName();
							}
							if (null != imgPopupMyPhoto) {
								imgPopupMyPhoto.destroy();
								imgPopupMyPhoto = null;
							}
							returnState();
							// When ID input was reached from the options screen, returning lands
							// in the options state, which is then left as well for a full restart
							// at the title.
							if(nGameState == def.GAMESTATE_CONFIGURATION) { ctrlOption = null; 
								returnState(); 
								callState(def.GAMESTATE_TITLE, true); 
								ctrlMainMenu = null;
								ReleaseMainData();
							}
						}

						break;
		}

	}
	///////////////////////////////////////////////////////////////////////////////////
	private void gameSinglePopup() {
		switch(nScene) {
			case 0 		: focusingCtrl(new CtrlStageSelect());
						
						nScene++; break;
			case 1 		: break;
			
			// Stage buttons set scenes 11–20, and adding 100 gives 111–120 for the next frame,
			// where the stage is nScene - 110; so 13 becomes 113 and then stage 3. Stage 1 is
			// played without spending a counter.
			case 11 		: nScene += 100; break;
			case 12 		: nScene += 100; break;
			case 13 		: nScene += 100; break;
			case 14 		: nScene += 100; break;
			case 15 		: nScene += 100; break;
			case 16 		: nScene += 100; break;
			case 17 		: nScene += 100; break;
			case 18 		: nScene += 100; break;
			case 19 		: nScene += 100; break;
			case 20 		: nScene += 100; break;
				
			case 111 : 
			case 112 : 
			case 113 : 
			case 114 : 
			case 115 : 
			case 116 : 
			case 117 : 
			case 118 : 
			case 119 : 
			case 120 :  StageInfo.getInstance.SetNowStage(nScene - 110);
						nScene = 1;
						returnState(); 
						if (StageInfo.getInstance.GetNowStage() != 1) _startGame(0, 1, true, false);
						callState(def.GAMESTATE_SINGLEPLAY, true);
						if(ctrlMainMenu != null) {
							ctrlMainMenu = null;
						}
						
						ReleaseMainData();
						if (imgMyPhoto != null) {
							imgMyPhoto.destroy();
							imgMyPhoto = null;
						}
						break;

		  	case 999 : returnState(); break;
		}
	}
	
	private void gameSlotMachine() {
		switch(nScene) {
			case 0 		: focusingCtrl(new CtrlDayBonus()); nScene = 1; break;
			case 1 		: break;
		  	case 999 : returnState(); break;
		}
	}
	public void MeTapsResult(string strReturn) {
		strRData[0] = def.getString(defText.Type.INFO_TAP_COININFO1) + strReturn + def.getString(defText.Type.INFO_TAP_COININFO2);
		LoadQuestion(460, 1);
		
	}
	public void TapJoyResult(string strReturn) {
		strRData[0] = def.getString(defText.Type.INFO_TAP_COININFO1) + strReturn + def.getString(defText.Type.INFO_TAP_COININFO2);
		LoadQuestion(460, 1);
		
	}
	
	/// <summary>
	/// Granted only once, guarded by the reward flag: 5 purchased counters, reported to the server
	/// and saved.
	/// </summary>
	public void FB_reward() {
		int nTapPoint = 5;
		if (!PacketSyncInfo.getInstance.IsFBReward()) {
			PacketSyncInfo.getInstance.setFBReward(true);
			my.Purchased+=nTapPoint;
			UpdatePurchased(nTapPoint);
			nCloverCount2 += def.protectData(nTapPoint);
			saveConfiguration();
			TStoreInAppManager.Instance.showSimpleDialog(def.getString(defText.Type.FB_REWARD));
		}
		
	}
	
	
	/// <summary>
	/// Every call credits the points as purchased counters, reports them and saves; nothing limits
	/// how often this runs.
	/// </summary>
	public void TapJoyEarn(int nTapPoint) {
		Debug.Log("1TapJoyEarn nTapPoints = " + nTapPoint + "nCloverCount2 = " + def.getProtectData(nCloverCount2));
		my.Purchased+=nTapPoint;
		UpdatePurchased(nTapPoint);
		nCloverCount2 += def.protectData(nTapPoint);
		Debug.Log("2TapJoyEarn nTapPoints = " + nTapPoint + "nCloverCount2 = " + def.getProtectData(nCloverCount2));
		
		saveConfiguration();
	}
	
	private void gameShop() {
		switch(nScene) {
			case 0 		: focusingCtrl(new CtrlShop());  nScene = 1; break;
			case 1 		: break;
			case 10 	:	nScene = 1;
							// Item buttons 10–13 select in-app items 0–3 and build the
							// confirmation from the item's count and price, using price column 0
							// for Korea, 2 for Japan and 1 elsewhere; SystemQWindow handles the
							// answer under text scene 410.
							PacketSyncInfo.getInstance.setInAppItem(0);
							if (Locale.isKorea()) {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE2) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE) + def.strInappPrice[0, PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE1);
							} else if (Locale.isJapan()) {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE2) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE) + def.strInappPrice[2, PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE1);
							} else {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + " Spade?" + def.getString(defText.Type.INAPP_PURCHASE1) + def.strInappPrice[1, PacketSyncInfo.getInstance.getInAppItem()];
							}
							LoadQuestion(410, 1);
							returnState();
							break; 
			case 11 	:	nScene = 1;
							PacketSyncInfo.getInstance.setInAppItem(1);
							if (Locale.isKorea()) {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE2) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE) + def.strInappPrice[0, PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE1);
							} else if (Locale.isJapan()) {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE2) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE) + def.strInappPrice[2, PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE1);
							} else {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + " Spade?" + def.getString(defText.Type.INAPP_PURCHASE1) + def.strInappPrice[1, PacketSyncInfo.getInstance.getInAppItem()];
							}
							LoadQuestion(410, 1);
							returnState();
							break; 
			case 12 	:	nScene = 1;
							PacketSyncInfo.getInstance.setInAppItem(2);
							if (Locale.isKorea()) {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE2) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE) + def.strInappPrice[0, PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE1);
							} else if (Locale.isJapan()) {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE2) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE) + def.strInappPrice[2, PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE1);
							} else {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + " Spade?" + def.getString(defText.Type.INAPP_PURCHASE1) + def.strInappPrice[1, PacketSyncInfo.getInstance.getInAppItem()];
							}
							LoadQuestion(410, 1);
							returnState();
							break; 
			case 13 	:	nScene = 1;
							PacketSyncInfo.getInstance.setInAppItem(3);
							if (Locale.isKorea()) {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE2) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE) + def.strInappPrice[0, PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE1);
							} else if (Locale.isJapan()) {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE2) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE) + def.strInappPrice[2, PacketSyncInfo.getInstance.getInAppItem()] + def.getString(defText.Type.INAPP_PURCHASE1);
							} else {
								strRData[0] = def.getString(defText.Type.INAPP_PURCHASE) + def.nInappNumer[PacketSyncInfo.getInstance.getInAppItem()] + " Spade?" + def.getString(defText.Type.INAPP_PURCHASE1) + def.strInappPrice[1, PacketSyncInfo.getInstance.getInAppItem()];
							}
							LoadQuestion(410, 1);
							returnState();
							break; 
			case 14 	:	nScene = 1;
								// Scene 14 opens the offer dialog (text scene 450), which has
								// three choices.
								strRData[0] = string.Empty;
							LoadQuestion(450, 1);
							returnState();
							break; 
		  	case 999 : returnState(); break;
		}
	}
	
	public void MakeMoney(int nItemType) {
		Debug.Log("MakeMoney Call");
		// Moves to room -888 while the store purchase runs and shows the wait effect; the purchase
		// result returns through dighehsqjfdjTek, which enters room 0 again.
		net.EnterRoom(-888);
		TStoreInAppManager.Instance.MakeMoney(nItemType);
		ShowWait(true);
	}

	public void ShowWait(bool bShow) {
		if (bShow) {
			// The effect is created centred and playing; a later show request restarts it only if
			// it has stopped, and hiding destroys it.
			if (null == DeckAlarm) {
				DeckAlarm = new EffectParticle("deck_alarm"); DeckAlarm.setPosition(GameManager.cx, GameManager.cy); DeckAlarm.setZ(Image2D.depth - 199.1f); DeckAlarm.play(true);
			} else {
				if ( !DeckAlarm.isPlay())
					DeckAlarm.play(false);
			}	
		} else {
			if (null != DeckAlarm) {
				DeckAlarm.destroy();
				DeckAlarm = null;	
			}
		}
	}
	
	public void dighehsqjfdjTek(string strReturn) {
		Debug.Log("Unity dighehsqjfdjTek Call!!");
		net.EnterRoom(0);
		
		// Int32.Parse throws on text that is not a number. A non-negative value indexes
		// def.nInappNumer, and that count is credited to purchased counters, reported and saved; a
		// negative value only hides the wait effect and closes the dialog.
		int nInAppItem = System.Int32.Parse(strReturn);
		if (nInAppItem >= 0) {
			ShowWait(false);
			my.Purchased+=def.nInappNumer[nInAppItem];
			nCloverCount2 += def.protectData(def.nInappNumer[nInAppItem]);
			UpdatePurchased(def.nInappNumer[nInAppItem]);
			saveConfiguration();
			if (nPopupState == def.ONWINDOW) {
				Debug.Log ("close Popup CALL!!");
				closePopup();
			}
		} else {
			ShowWait(false);
			if (nPopupState == def.ONWINDOW) {
				Debug.Log ("close Popup CALL!!");
				closePopup();
			}
		}
		// Clearing the in-app flag lets the input handlers accept touches again.
		PacketSyncInfo.getInstance.setInAppProcess(false);
	}	
	///////////////////////////////////////////////////////////////////////////////////
	private void gameMain() {
		switch(nScene) {
			// A retry is applied once after the controller exists, when popupPause has set bRetry.
			case 0 : if(focusedCtrl == null) focusingCtrl(ctrlGameMain = new CtrlGameMain());
						
						if(bRetry) { ctrlGameMain.retry(); bRetry = false; }nScene = 1; break;
			case 1 : break;
			case 10 : nScene = 1; ctrlGameMain.pause(); callState(def.GAMESTATE_POPGAME, false); break;
			case 20 : nScene = 1; ctrlGameMain = null; callState(def.GAMESTATE_STAGECLEAR, true); break;
		}
	}
	///////////////////////////////////////////////////////////////////////////////////
	private void gameResult() {
		switch(nScene) {
			// Scene 100 returns one state back and scene 999 pops two states.
			case 0 :Graphics2D.release();
					setBackGroundImage(1, "menu_back", true); 
					focusingCtrl(new CtrlGameResult()); 
					nScene = 1; 
					break;
			case 1 : break;
			case 100 : nScene = 1; setBackGroundImage(1, "game_back", true); Graphics2D.release(); returnState(); break;
			case 999:for(int i = 0; i < 2; ++i) returnState(); break;
		}
	}
	
	/// <summary>
	/// Scene 100 leaves the game (two states back), 110 flags a retry for gameMain, and 999 resumes
	/// play.
	/// </summary>
	private void popupPause() {
		switch(nScene) {
			case 0 : focusingCtrl(new CtrlPopupPause()); nScene = 1; break;
			case 1 : break;
			case 100 : ctrlGameMain = null; for(int i = 0; i < 2; ++i) returnState();setBackGroundImage(1, "menu_back", true); break;
			case 110 : bRetry = true; returnState(); break;
			case 999 : ctrlGameMain.resume(); returnState(); break;
		}
	}
	
	// QWINDOW //
	public void LoadQuestion(int nQScene, int fn, int _nNextScene) {
		
		// Opening a dialog only records state; SystemQWindow builds the text box on the next paint
		// from Ctrl.theText at scene nQScene. The two-argument form opens text file 0.
		nPopupState = def.ONWINDOW;
		
		this.nQScene = nQScene;

		
		Ctrl.theText.open(fn.ToString());
		nNextScene = _nNextScene;
		nLastState = def.GO_BACK;
	}
	public void LoadQuestion(int nQScene, int _nNextScene) 
	{ 
		LoadQuestion(nQScene, 0, _nNextScene); 
	}

	private void SystemQWindow() {
		switch(nScene) {
			case 0 :  
				// The text box is built only when nAniTicker is 0, and the dialog timer resets
				// either way.
				if(nAniTicker == 0) {
					Ctrl.theText.readScene(nQScene);
					CtrlTextBox cb = new CtrlTextBox();
					
					cb.setNewText(Ctrl.theText, nQScene, strRData);
					focusingCtrl(cb);
					Matingtimer = 0f;
				} else {
					Matingtimer = 0f; 
				}
		   		nScene++; break;
			case 1 	:
					if (nQScene >= 5000) {
						Matingtimer += Time.deltaTime;
						
						
						// Timed matching dialogs append the elapsed time. The format puts argument
						// 1 (minutes) before argument 0 (seconds), so 75.3 seconds shows as
						// '01:15'.
						int nMinite = Mathf.FloorToInt( Matingtimer / 60f);
						int nSecond = Mathf.FloorToInt( Matingtimer - nMinite * 60f);
						
						string strTTemp;
						
						if(Locale.isKorea()) {
							strTTemp = string.Format(strRData[0] + "\n                 {1:00}:{0:00}", nSecond, nMinite);
						} else {
							strTTemp = string.Format(strRData[0] + "\n                 {1:00}:{0:00}", nSecond, nMinite);
						}
							((CtrlTextBox)focusedCtrl).setText(strTTemp);
					} else if (nQScene == 330) {
						// For the rematch offer in the Korean locale, the text counts down 5 minus
						// the seconds, clamped at 0; at 3.2 seconds it shows 2.
						if (Locale.isKorea()) {
							Matingtimer += Time.deltaTime;
							int nMinite = Mathf.FloorToInt( Matingtimer / 60f);
							int nSecond = Mathf.FloorToInt( Matingtimer - nMinite * 60f);

							if (nSecond > 5) nSecond = 5;
							
							int nTimer = 0;
							nTimer = 5 - nSecond;
							string strTemp = "[" + StageInfo.getInstance.getOtherID() + "]" + def.getString(defText.Type.REMATCH_RECEIVE) + "(" + nTimer + def.getString(defText.Type.REMATCH_RECEIVE_COUNT);
							((CtrlTextBox)focusedCtrl).setText(strTemp);
						}
					} else if (nQScene == 340) { //Waiting... Disconnect Auto Return Main
						Matingtimer += Time.deltaTime;
						int nMinite = Mathf.FloorToInt( Matingtimer / 60f);
						int nSecond = Mathf.FloorToInt( Matingtimer - nMinite * 60f);
						
						// The waiting dialog closes itself once the seconds count passes 5, that
						// is at 6 seconds, with choice -1 and scene 6000, which leaves the room.
						if (nSecond > 5) {
							 nParam = -1;
							 closeWatingPopup();	
						}
					}
					break;
			// Forced closes go to fixed scenes: 3999 to 888 (win by disconnect), 8989 to 2999, and
			// 1999 to 6000.
			case 3999 :  nParam = -1; Debug.Log ("SystemQ 3999 Call!"); closeGameInDisconnectPopup(); break;
			case 8989 :  nParam = -1; Debug.Log ("SystemQ 8989 Call!"); closeDisconnectPopup(); break;
			case 1999 :  nParam = -1; Debug.Log ("SystemQ 1999 Call!"); closeWatingPopup(); break;
			case 99000 :  Debug.Log ("SystemQ 99000 Call!"); closeNetAiModeNetworkIn(); break;
			case 99900 :  Debug.Log ("SystemQ 99900 Call!"); closelaterNetworkIn2(); break;
			case 9990 :  Debug.Log ("SystemQ 9990 Call!"); closelaterNetworkIn(); break;
			// Scene 2 means a release on the dialog. Text scenes 340, 410, 5000 and 450 interpret
			// the selection here; every other dialog stores it in nParam and closes, returning to
			// nNextScene.
			case 2 :  nScene = 1;
						if (nQScene == 340 || nQScene == 410 || nQScene == 5000 || nQScene == 450) {
							if (nQScene == 410) {
								nParam = focusedCtrl.nSelected;
								Debug.Log ("nQScene = " + nQScene);
								// Text scene 410 confirms a purchase: choice 0 closes the dialog,
								// and choice 1 starts the purchase and blocks input.
								if (nParam == 0) {
									closePopup();
								} else if(nParam == 1) {
									PacketSyncInfo.getInstance.setInAppProcess(true);
									MakeMoney(PacketSyncInfo.getInstance.getInAppItem());
								}
							} else if (nQScene == 5000) {
								nParam = focusedCtrl.nSelected;
								// Text scene 5000 is matchmaking: choice 0 cancels by entering the
								// lobby, after which OnCancelRoom closes the dialog; choice 1
								// closes it and allows a new one.
								if (nParam == 0) {
									if (!CtrlNetworkGame.m_bGameStart) {
										nFMTimes = 0;
										MainJob.Clear();
										net.EnterRoom(0, OnCancelRoom);
									} else {
									}
								} else if(nParam == 1){
									closePopup();
									PacketSyncInfo.getInstance.setPopUpShow(false);
									Debug.Log ("setPopupshow FALSE");
								}
							} else if (nQScene == 450) {
									nParam = focusedCtrl.nSelected;
								if (nParam == 0) {
										closePopup();
								} else if (nParam == 1) {
										TStoreInAppManager.Instance.TapJoyLink();
										closePopup();
								} else if (nParam == 2) {
										TStoreInAppManager.Instance.MeTapsLink();
										closePopup();
								}
							}
						} else {
							nParam = focusedCtrl.nSelected;
							Debug.Log ("SystemQ 2 nParam :" + nParam);
							closePopup();
						}
						break;
			case 999 : Debug.Log ("SystemQ case 999");
						nParam = -1; closePopup(); break;
		}
	}
	
	/// <summary>
	/// Closes the dialog without restoring nNextScene and jumps to 7777, so gameMainMenu starts the
	/// match.
	/// </summary>
	private void closelaterNetworkIn() {
		if(nPopupState == def.ONWINDOW) {
			nPopupState = def.NONWINDOW;
			unfocusingCtrl();
			nScene = 7777;
			Debug.Log("closelaterNetworkIn() Inner!!");
		} else {
			Debug.Log(" closelaterNetworkIn() nPopupState = " + nPopupState);
		}
	}
	
	
	/// <summary>
	/// Acts only when a controller is running: it spends a counter locally, restarts AI play and
	/// paints a full-screen black fill.
	/// </summary>
	private void closeNetAiModeNetworkIn() {
		Debug.Log("closeNetAiModeNetworkIn Inner!!");
		
		if (ctrlNetworkGame != null)
		{
			_startGame(0, 1, true, true);
			ctrlNetworkGame.ReAiMode();
			Graphics2D.setZ(Image2D.depth); Graphics2D.setColor(0); Graphics2D.fillRect(0f, 0f, GameManager.ASW, GameManager.ASH);
			Debug.Log ("_startGame CALL!!");
		}
	}
	
	private void closelaterNetworkIn2() {
		nScene = 7777;
		Debug.Log("closelaterNetworkIn()2 Inner!!");
	}
	/// <summary>
	/// Restores nNextScene, so the scene passed to LoadQuestion runs next; when no dialog is open
	/// the call only logs.
	/// </summary>
	private void closePopup() {
		if(nPopupState == def.ONWINDOW) {
			nPopupState = def.NONWINDOW;
			unfocusingCtrl();
			nScene = nNextScene;
		} else {
			Debug.Log(" closePopup() nPopupState = " + nPopupState);
		}
	}
	
	private void closeGameInDisconnectPopup() {
		if(nPopupState == def.ONWINDOW) {
			nPopupState = def.NONWINDOW;
			unfocusingCtrl();
			nScene = 888;
		} else {
			Debug.Log(" closeGameInDisconnectPopup() nPopupState = " + nPopupState);
		}
	}
	
	private void closeDisconnectPopup() {
		if(nPopupState == def.ONWINDOW) {
			nPopupState = def.NONWINDOW;
			unfocusingCtrl();
			nScene = 2999;
		} else {
			Debug.Log(" closeDisconnectPopup() nPopupState = " + nPopupState);
		}
	}
	
	private void closeWatingPopup() {
		if(nPopupState == def.ONWINDOW) {
			nPopupState = def.NONWINDOW;
			unfocusingCtrl();
			nScene = 6000;
		} else {
			Debug.Log(" closeWatingPopup() nPopupState = " + nPopupState);
		}
	}
	
	public override bool onPressed(int px, int py) {
		// Touches are ignored during a purchase; otherwise they reach the focused control only
		// when the scene is idle (1) both in this frame and in the last.
		if (PacketSyncInfo.getInstance.IsInAppProcess()) 
			return false;

		
		if(nScene == 1 && nLastScene == 1 && focusedCtrl != null) return focusedCtrl.onPressed(px, py);
		
		return false;
	}
	
	public override bool onDragged(int px, int py) {
		if (PacketSyncInfo.getInstance.IsInAppProcess()) 
			return false;
		
		if(nScene == 1 && nLastScene == 1 && focusedCtrl != null) return focusedCtrl.onDragged(px, py);
		
		return false;
	}
	
	public override bool onReleased(int px, int py) {
		if (PacketSyncInfo.getInstance.IsInAppProcess()) 
			return false;
		
		if(nGameState == def.GAMESTATE_DEFAULT) return false;

		// A release on the title screen after login goes straight to the main menu and destroys
		// the title effect.
		if(nGameState == def.GAMESTATE_TITLE && nPopupState != def.ONWINDOW && bLogin) {
			if(TitleFireEff != null) {
				TitleFireEff.destroy();
				TitleFireEff = null;
			}
			nGameState = def.GAMESTATE_MAINMENU;
			return false;
		}		
		
		if(nScene == 1 && nLastScene == 1) {

			if(focusedCtrl != null && focusedCtrl.onReleased(px, py) == true) { return true; }
			// An unconsumed release on a control without children advances nScene from 1 to 2,
			// which SystemQWindow treats as the dialog answer.
			if(focusedCtrl == null || focusedCtrl.child.Count <= 0) nScene++;
			
			return true;
		}
		
		return false;
	}
}
