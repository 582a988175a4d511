/*
 * Bridges Unity to Java methods on the activity held by AndroidManager.Instance, calling each one
 * by its string name. Most wrappers log the call, forward their arguments unchanged and catch only
 * NullReferenceException, such as when the activity is null, returning "", 0 or false in that
 * case. The purchase wrappers, InitAPLib and ExitGame have no catch, so their exceptions propagate
 * to the caller.
 */
using UnityEngine;

public class TStoreInAppManager : MonoBehaviour {
	
	private static TStoreInAppManager _instance;
	/// <summary>
	/// These three values are passed unchanged to initAPLib. Unity serializes public fields, so
	/// values set in the Inspector override these defaults.
	/// </summary>
	public string appID = "YOUR_TSTORE_APP_ID";
	public string bpIP = "";
	public int bpPort = 0;

	public void InitActivity()
	{
		Debug.Log("Picture Select CALL (InitActivity())");
		// Passes the player's id from StageInfo to the Java side.
		AndroidManager.Instance.activity.Call("initActivity", StageInfo.getInstance.getMyPID());
	}

	public  void showSimpleDialog(string str)
	{
		Debug.Log("Unity showSimpleDialog() str = " + str);
		try
		{
			AndroidManager.Instance.activity.Call("showSimpleDialog", str);
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}

	public void FB_PostWall(string strName, string strCaption, string strDescription)
	{	
		Debug.Log("Unity FB_PostWall() strName = " + strName + "strCaption = " + strCaption + "strDescription = " + strDescription);
		try
		{
		AndroidManager.Instance.activity.Call("FB_PostWall", strName, strCaption, strDescription);
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}
	
	public void FB_SendHighScore(int n)
	{	
		Debug.Log("Unity FB_SendHighScore() n = " + n);
		try
		{
			AndroidManager.Instance.activity.Call("FB_SendHighScore", n);
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}
	
	/// <summary>
	/// Returns "" if the call hits a null reference; any other exception type still propagates.
	/// </summary>
	public string FB_GetJsonData()
	{
		string strJsonData = "";
		Debug.Log("Unity FB_GetJsonData()");
		try
		{
			strJsonData = AndroidManager.Instance.activity.Call<string>("FB_GetJsonData");
		} catch ( System.NullReferenceException ex )
		{
			
		}
		return strJsonData;
	}
	public string FB_GetFacebookMyID()
	{
		string strMyFacebookID = "";
		Debug.Log("Unity FB_GetFacebookMyID()");
		
		try
		{
			strMyFacebookID = AndroidManager.Instance.activity.Call<string>("FB_GetFacebookMyID");
		} catch ( System.NullReferenceException ex )
		{
			
		}
		return strMyFacebookID;
	}
	
	public string FB_GetFacebookMyName()
	{
		string strMyFacebookName = "";
		Debug.Log("Unity FB_GetFacebookMyName()");
		
		try
		{
			strMyFacebookName = AndroidManager.Instance.activity.Call<string>("FB_GetFacebookMyName");
		} catch ( System.NullReferenceException ex )
		{
			
		}
		return strMyFacebookName;
	}
	
	public void FB_ReqScoreList()
	{
		Debug.Log("Unity FB_ReqScoreList()");
		
		try
		{
			AndroidManager.Instance.activity.Call("FB_ReqScoreList");
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}
	public int FB_GetScoreListState()
	{
		int nState = 0;
		Debug.Log("Unity FB_GetScoreListState()");
		
		try
		{
			nState = AndroidManager.Instance.activity.Call<int>("FB_GetScoreListState");
		} catch ( System.NullReferenceException ex )
		{
			
		}
		return nState;
	}
	
	public int FB_FriendCount()
	{
		int nCount = 0;
		Debug.Log("Unity FB_FriendCount()");
		
		try
		{
			nCount = AndroidManager.Instance.activity.Call<int>("FB_FriendCount");
		} catch ( System.NullReferenceException ex )
		{
			
		}
		return nCount;
	}
	
	/// <summary>
	/// n is passed through without a range check in this class. Use it with the count from
	/// FB_FriendCount.
	/// </summary>
	public string FB_GetFriendID(int n)
	{
		string strID = "";
		Debug.Log("Unity FB_GetFriendID() n = " + n);
		
		try
		{
			strID = AndroidManager.Instance.activity.Call<string>("FB_GetFriendID", n);
		} catch ( System.NullReferenceException ex )
		{
			
		}
		return strID;
	}
	
	public string FB_GetFriendName(int n)
	{
		string strFriendName = "";
		Debug.Log("Unity FB_GetFriendName() n = " + n);
		try
		{
			strFriendName = AndroidManager.Instance.activity.Call<string>("FB_GetFriendName", n);
		} catch ( System.NullReferenceException ex )
		{
			
		}
		return strFriendName;
	}
	
	public int FB_GetFriendScore(int n)
	{
		int nScore = 0;
		Debug.Log("Unity FB_GetFriendScore() n = " + n);
		try
		{
			nScore = AndroidManager.Instance.activity.Call<int>("FB_GetFriendScore", n);
		} catch ( System.NullReferenceException ex )
		{
			
		}
		return nScore;
	}
	
	/// <summary>
	/// Unlike the other wrappers, this one does not log, so it can be polled often without flooding
	/// the log.
	/// </summary>
	public int FB_GetState()
	{
		int nState = 0;
		try
		{
			nState = AndroidManager.Instance.activity.Call<int>("FB_GetState");
		} catch ( System.NullReferenceException ex )
		{
			
		}
		return nState;
	}
	
	public void FB_SetState(int n)
	{
		Debug.Log("Unity FB_SetState() n = " + n);
		
		try
		{
			AndroidManager.Instance.activity.Call("FB_SetState", n);
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}
	
	public void FB_Logout()
	{
		Debug.Log("Unity FB_Logout");
		try
		{
			AndroidManager.Instance.activity.Call("FB_Logout");
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}
	
	public void FB_Login()
	{
		Debug.Log("Unity FB_Login()");
		try
		{
			AndroidManager.Instance.activity.Call("FB_Login");
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}
	
	public bool FB_IsLogin()
	{
		bool bIsLogin = false;
		Debug.Log("Unity FB_IsLogin()");
		try
		{
			bIsLogin=AndroidManager.Instance.activity.Call<bool>("FB_IsLogin");
		} catch ( System.NullReferenceException ex )
		{
			
		}
		return bIsLogin;
	}
	
	public void MeTapsLink()
	{
		Debug.Log("Unity MeTapsLink()");
		
		try
		{
			AndroidManager.Instance.activity.Call("goMetapsOfferWall");
		} catch ( System.NullReferenceException ex )
		{
			
		}
		
	}
	
	public void TapJoyLink()
	{
		Debug.Log("Unity TapJoyLink()");
		
		try
		{
			AndroidManager.Instance.activity.Call("UseTapJoy");
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}
	
	public void MakeMoney(int nItemType)
	{
		Debug.Log("Unity MakeMoney Call nItemType = " + nItemType);
		
		try
		{
			AndroidManager.Instance.activity.Call("MakeMoney", nItemType);
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}
	
	/// <summary>
	/// Calls the Java method "getCountry" and returns nothing to C#.
	/// </summary>
	public void getKRCode()
	{
		Debug.Log("JAVA CALL (getKRCode())");
		
		try
		{
			AndroidManager.Instance.activity.Call("getCountry");
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}

	public void ShowChartboost()
	{
		Debug.Log("JAVA CALL (ShowChartboost())");
		try
		{
			AndroidManager.Instance.activity.Call("ShowChartboost");
		} catch ( System.NullReferenceException ex )
		{
			
		}
	}
	
	/// <summary>
	/// Game data and configuration are saved before the exit dialog appears, so they persist
	/// whatever the user chooses.
	/// </summary>
	public void ExitGame()
	{
		MainApp.getInstance.saveGameData();
		MainApp.getInstance.saveConfiguration();
		AndroidManager.Instance.activity.Call("exitGameDialog");
	}
	
	public void InitAPLib()
	{
		AndroidManager.Instance.activity.Call("initAPLib", appID, bpIP, bpPort);
	}

	public void PopPurchaseDlg(string itemID)
	{
		AndroidManager.Instance.activity.Call("popPurchaseDlgWrapper", itemID);
	}

	public void SendItemAuth(string itemID)
	{
		AndroidManager.Instance.activity.Call("sendItemAuthWrapper", itemID);
	}

	public void SendItemWholeAuth()
	{
		AndroidManager.Instance.activity.Call("sendItemWholeAuthWrapper");
	}

	public void SendItemUse(string itemID)
	{
		AndroidManager.Instance.activity.Call("sendItemUseWrapper", itemID);
	}

	
	/// <summary>
	/// Uses the component already in the scene if there is one. Otherwise it creates a new
	/// GameObject carrying this component, so the getter never returns null.
	/// </summary>
	public static TStoreInAppManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType(typeof(TStoreInAppManager)) as TStoreInAppManager;
				if (_instance == null)
				{
					_instance = new GameObject("TStoreInAppManager").AddComponent<TStoreInAppManager>();
				}
			}
			return _instance;
		}
	}
}
