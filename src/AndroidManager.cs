/*
 * Links the Android activity to the game. Awake reads the current Unity player activity once. The
 * string handlers log each value they receive and pass it on to the MainApp singleton, first
 * parsing it or giving it a default where needed. Instance returns the cached component, otherwise
 * one already in the scene, otherwise a newly created GameObject holding one.
 */
using System;
using UnityEngine;

public class AndroidManager : MonoBehaviour
{

	//변수 선언
	public AndroidJavaObject activity;
	private static AndroidManager _instance;
	public string androidLog = "No Log";

	public static AndroidManager Instance
	{
		get
		{
			if (_instance == null)
			{
				// Looks for an existing AndroidManager in the scene before creating one, so one
				// placed in a scene is reused.
				_instance = FindObjectOfType(typeof(AndroidManager)) as AndroidManager;

				if (_instance == null)
				{
					_instance = new GameObject("AndroidManager").AddComponent<AndroidManager>();
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		//현재 액티비티 인스턴스 가져오기
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// activity stays null until Awake has run on this component.
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}

	void Initialize()
	{
		TStoreInAppManager.Instance.InitAPLib ();
	}

	//자바 print 출력
	void AndroidLog(string newAndroidLog)
	{
		//UI 텍스트 설정
		this.androidLog = newAndroidLog;
	}

	void MeTapsResult(string strReturn)
	{

		Debug.Log("Android TapJoyResult strReturn = " + strReturn);
		MainApp.getInstance.MeTapsResult(strReturn);

	}


	void TapJoyResult(string strReturn)
	{

		Debug.Log("Android TapJoyResult strReturn = " + strReturn);
		MainApp.getInstance.TapJoyResult(strReturn);

	}
		

	void TapJoyEarn(string strReturn)
	{

		// int.Parse throws on empty or non-numeric text, and then TapJoyEarn on MainApp is never
		// reached.
		int nCoinSum = int.Parse(strReturn);
		Debug.Log("Android get TapJoyEarn Points = " + nCoinSum);
		MainApp.getInstance.TapJoyEarn (nCoinSum);

	}

	public void FB_reward() 
	{//FB Count

		Debug.Log("Android call FB_reward()");
		MainApp.getInstance.FB_reward ();

	}


	public void dighehsqjfdjTek(string strItem) 
	{//In app callback
		Debug.Log("Android get strItem = " + strItem);

		MainApp.getInstance.dighehsqjfdjTek(strItem);

	}

	public void getContry (string strContry) {

		// An empty code falls back to "KR"; a null string would throw at Length.
		if (strContry.Length == 0) {
		
			strContry = "KR";
			Debug.Log("strContry iS NULL!");
		}
		
		Debug.Log("Android get Contry = " + strContry.ToUpper());

		// The stored code is always upper-cased, so "us" becomes "US".
		MainApp.getInstance.strContryCode = strContry.ToUpper();
		
	}

	public void pauseCall () {

		Debug.Log("Unity pauseCall()");

		//sleep
		MainApp.getInstance.SleepLeave();
		
	}



	public void showLoadMyphoto()
	{
		MainApp.getInstance.m_bMyImageDownLoad = true;
	}


}
