/*
 * Connects the main game scene to the MainApp singleton. It forwards lifecycle, drawing, GUI and
 * touch callbacks to MainApp, and itself handles profile-photo downloads, on-screen keyboard name
 * entry, hardware exit keys and app pause and resume. MainApp flags drive the work each frame:
 * m_bMyImageDownLoad starts _GetPicture, and isKeyboardShow with isTyping opens the keyboard that
 * Update later polls.
 */
using UnityEngine;
using System.Collections;
public class SceneMainGame : GameManager {
	public MainApp			theMainApp;
	/// <summary>
	/// Holds the current or last request made by _GetPicture; PhotoProcess reads its texture, so it
	/// must run while this still holds the own-photo response.
	/// </summary>
	public WWW				www;

	/// <summary>
	/// Non-null while a keyboard session is open; Update polls it each frame and sets it back to
	/// null once input is done.
	/// </summary>
	private iPhoneKeyboard keyboard;
	private bool isBackKeyPressed;
	/// <summary>
	/// Base folder for player photos, named by player id plus ".jpg"; it also holds the default
	/// picture used as a fallback.
	/// </summary>
	string url = "http://www.gamehost.example/jsp/upfolder/";

	public SceneMainGame () {

	}

	public override void onStart () {
		base.onStart ();
		
		// The initial game state depends only on the locale check.
		if (Locale.isKorea()) MainApp.getInstance.nGameState = 978; // 한글로 설정해주기.
		else MainApp.getInstance.nGameState = 1;
	}
		
	public override void onAwake() {
		base.onAwake();
		MainApp.getInstance.onAwake ();
	}

	/// <summary>
	/// Keeps only characters from 0x00 to 0x7F and drops every other one, so "ab가c" becomes "abc".
	/// An empty input returns an empty string.
	/// </summary>
	public string checkUnicode(string argStr)
	{
		char[] word = argStr.ToCharArray();
		string newWord = string.Empty;
		for(int i=0 ; i < word.Length ; i++)
		{
			if(word[i] >= 0x0000 && word[i] <= 0x007F)
			{
				newWord = newWord + word[i];
			}
		}
		return newWord;
	}

	public override void Update() {
		base.Update ();
		MainApp.getInstance.onUpdate ();

		// Both branches do the same thing. The request flag is cleared before the coroutine
		// starts, so a later frame cannot start a second download for the same request.
		if(MainApp.getInstance.IsNetworkGame())
		{
			if(MainApp.getInstance.m_bMyImageDownLoad) {	
				MainApp.getInstance.m_bMyImageDownLoad = false;
				MainApp.getInstance.m_bMyImageDownLoading = true;
				StartCoroutine(_GetPicture());
			}
		}
		else {
			if(MainApp.getInstance.m_bMyImageDownLoad)
			{
				MainApp.getInstance.m_bMyImageDownLoad = false;
				MainApp.getInstance.m_bMyImageDownLoading = true;
				StartCoroutine(_GetPicture());
			}
		}
		// isTyping is set before the coroutine starts, so the keyboard opens once even while
		// isKeyboardShow stays true over many frames.
		if(MainApp.getInstance.isKeyboardShow && !MainApp.getInstance.isTyping)
		{
			MainApp.getInstance.isTyping = true;
			StartCoroutine(TextInput());
		}

		if(keyboard != null)
		{
			if(keyboard.done)
			{
				MainApp.getInstance.strIDText = checkUnicode(keyboard.text);

				// The name is filtered first and then cut to 8 characters, so "abcdefghij" becomes
				// "abcdefgh". Clearing both flags and the keyboard lets a later request open a
				// fresh keyboard.
				if(MainApp.getInstance.strIDText.Length > 8) MainApp.getInstance.strIDText = MainApp.getInstance.strIDText.Substring(0, 8);
				
				Debug.Log("GUI CHANGED id = " + MainApp.getInstance.strIDText);
				MainApp.getInstance.isKeyboardShow = false;
				MainApp.getInstance.isTyping = false;
				keyboard = null;
			}
		}
		// On Android the back key is read as Escape and exits through MainApp. On other platforms
		// Space quits at once. GetKey is true on every frame the key is held.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKey(KeyCode.Escape))
			{
				// exit application.
				MainApp.getInstance.ExitGame();
			}
		}
		else
		{
			if(Input.GetKey(KeyCode.Space))
			{
				// exit application.
				Application.Quit();
			}
		}
	}

	public override void onDraw() {
		// Nothing is drawn until isPrepared reports true; onGUI uses the same gate.
		if (isPrepared() == true) {
			MainApp.getInstance.onPaint();
		}
	}

	/// <summary>
	/// Opens a keyboard only if none is open. Completion is not handled here: Update detects it
	/// through keyboard.done.
	/// </summary>
	IEnumerator TextInput()
	{
		if(keyboard == null)
		{
			keyboard = iPhoneKeyboard.Open("", iPhoneKeyboardType.EmailAddress, false, false, false, false, def.getString(defText.Type.ID_CAN_INPUT));
			yield return keyboard;
		}
	}

	public override void onGUI() {
		if (isPrepared() == true) 
		{
			MainApp.getInstance.onGUI();
		}
	}

	/// <summary>
	/// Each touch handler returns MainApp's result unchanged.
	/// </summary>
	public override bool onPressed(int px, int py) {
		return MainApp.getInstance.onPressed(px, py);
	}

	public override bool onDragged(int px, int py) {
		return MainApp.getInstance.onDragged(px, py);
	}
	
	public override bool onReleased(int px, int py) {
		return MainApp.getInstance.onReleased(px, py);
	}
	/// <summary>
	/// On pause during a network game, it quits the match, reports the result under the player's
	/// RID, changes state, frees both photos and quits the application. On resume, if the options
	/// screen is open and PacketSyncInfo reports a change, it returns to scene 1. It then hides the
	/// wait indicator, resets the in-app flag, runs SleepCheck and, on the main menu with the rank
	/// view hidden, requests ranking entries 0 to 100.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log("UNITY OnApplicationPause CALL!!");
		if(pauseStatus)
		{
			Debug.Log("UNITY Pause CALL!!");
			if(MainApp.net != null)
			{
				if(MainApp.getInstance.ctrlNetworkGame != null)
				{
					MainApp.getInstance.ctrlNetworkGame.QuitGame();
					MainApp.getInstance.ctrlNetworkGame.kikoGameResult2(MainApp.my.RID);
					Debug.Log("ctrlNetworkGame Not NULL");
					
					
					MainApp.getInstance.callState(2, true);
					
					MainApp.getInstance.ctrlNetworkGame = null;
					if(MainApp.getInstance.imgMyPhoto != null)
					{
						MainApp.getInstance.imgMyPhoto.destroy();
						MainApp.getInstance.imgMyPhoto = null;
					}
					if(MainApp.getInstance.imgOtherPhoto != null)
					{
						MainApp.getInstance.imgOtherPhoto.destroy();
						MainApp.getInstance.imgOtherPhoto = null;
					}
					Application.Quit();
				}
			}
		}
		else
		{
			if(MainApp.getInstance.ctrlOption != null && PacketSyncInfo.getInstance.IsChnageFB())
			{
				Debug.Log("UNITY Resume ctrlOption Not NULL nScene = 30 call!!");
				Debug.Log("FaceBook Login Option Exit");
				MainApp.getInstance.nScene = 1;
				MainApp.getInstance.callState(2, true);
				MainApp.getInstance.ctrlOption = null;
				Debug.Log("FaceBook Login Option Exit Complete!!");
			}
			else
			{
				Debug.Log("UNITY Resume ctrlOption NULL call!!");
			}
			Debug.Log("UNITY Resume CALL!!");				

			MainApp.getInstance.ShowWait(false);
			PacketSyncInfo.getInstance.setInAppProcess(false);
			MainApp.getInstance.SleepCheck();

			if(MainApp.net != null)
			{	
				Debug.Log("0Resume Info Create Time SendRanking Call!");

				if(MainApp.getInstance.ctrlMainMenu != null)
				{
					Debug.Log("1Resume Info Create Time SendRanking Call!");
					if(CtrlMainMenu.bShowRank == false)
					{
						Debug.Log("2Resume Info Create Time SendRanking Call!");
						MainApp.getInstance.SendRanking(0,100);
					}	
				}
			}
		}
	}

	/// <summary>
	/// Replaces the own photo at 56x62 during a single or network game and at 144x148 otherwise,
	/// always adds a 120x120 popup copy, and then clears the downloading flag.
	/// </summary>
	public void PhotoProcess()
	{
		MainApp.getInstance.ReleaseMyPhoto();
		if(MainApp.getInstance.IsSingleGame() || MainApp.getInstance.IsNetworkGame()) MainApp.getInstance.setMyPhoto(www.texture, 56, 62);
		else MainApp.getInstance.setMyPhoto(www.texture, 144, 148);
		MainApp.getInstance.setMyPopupPhoto(www.texture, 120, 120);

		MainApp.getInstance.m_bMyImageDownLoading = false;

	}

	/// <summary>
	/// Loads the own photo from the Facebook graph picture when Facebook data exists, or else from
	/// the server file named by the player id. If that fails it tries the default picture, and if
	/// that also fails no photo is set. It then loads an opponent photo at 56x62, using the default
	/// name in AI mode or the other player's id otherwise.
	/// </summary>
	IEnumerator _GetPicture()
	{
		if(www != null) www = null;

		string pStr;
		
		if (PacketSyncInfo.getInstance.IsFbData () == true)
		{
			pStr = PacketSyncInfo.getInstance.getfbid();
			Debug.Log("MYPID = " + pStr);
			www = new WWW("https://graph.facebook.com/"+ pStr +"/picture?type=large");
		}
		else
		{
			pStr = StageInfo.getInstance.getMyPID();
			Debug.Log("MYPID = " + pStr);
			www = new WWW(url+pStr+".jpg");
		}
		yield return www;
			
		if (www.error != null)
		{	
			www = null;
			www = new WWW(url+"elroro2013.jpg");
			yield return www;

			if(www.error == null)
			{
				// 사진 정상 표기.
				PhotoProcess();
			}
		}
		else
		{
			Debug.Log("PhotoPrecess()");
			PhotoProcess();
		}
		
		// The opponent photo is loaded in a network game or once a network match has started;
		// otherwise only AI mode gets one.
		if (MainApp.getInstance.IsNetworkGame() || CtrlNetworkGame.m_bGameStart)
		{
			// OTHERID 
			if(www != null)
			{
				www = null;
			}
			string pStr2;
			
			if(PacketSyncInfo.getInstance.IsAiMode())
			{

				pStr2 = "elroro2013";
				Debug.Log("AIMODE getOtherID Call!!");
			}
			else
			{
				pStr2 = StageInfo.getInstance.getOtherPID();
				Debug.Log("AIMODE getOtherPID Call!!");
			}
			
			Debug.Log("OTHER PID = " + pStr2);
			www = new WWW(url+pStr2+".jpg");
			yield return www;

			
			if (www.error != null)
			{
				www = null;
				www = new WWW(url+"elroro2013.jpg");
				yield return www;
			
				if(www.error == null)
				{
					MainApp.getInstance.ReleaseOtherPhoto();
					MainApp.getInstance.setOtherPhoto(www.texture, 56, 62);
				}
			}
			else
			{
				MainApp.getInstance.ReleaseOtherPhoto();
				MainApp.getInstance.setOtherPhoto(www.texture, 56, 62);
			}
	
		}
		else if(PacketSyncInfo.getInstance.IsAiMode())
		{
			if(www != null)
				{
					www = null;
				}
				string pStr2;
				
				pStr2 = "elroro2013";
				
				Debug.Log("OTHER PID = " + pStr2);
				www = new WWW(url+pStr2+".jpg");
				yield return www;
				
				if (www.error != null)
				{
					www = null;
					www = new WWW(url+"elroro2013.jpg");
					yield return www;
				
					if(www.error == null)
					{
						MainApp.getInstance.ReleaseOtherPhoto();
						MainApp.getInstance.setOtherPhoto(www.texture, 56, 62);
					}
				}
				else
				{
					MainApp.getInstance.ReleaseOtherPhoto();
					MainApp.getInstance.setOtherPhoto(www.texture, 56, 62);
				}
		}

	}

}
