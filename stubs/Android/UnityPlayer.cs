// Stand-in for the game's Android activity, the Java side that the game calls by method name
// through UnityPlayer.currentActivity, and for UnityPlayer.UnitySendMessage, by which that side
// answers: the message reaches the named object on the main thread in a later frame. The device is
// a plain one: the country is the system language's, the store answers unpaid, Facebook answers
// not logged in, ads and offer walls do nothing, and the exit dialog quits.
using UnityEngine;

namespace com.unity3d.player {
	public class UnityPlayer {
		public static object currentActivity;

		public static void UnitySendMessage(string objectName, string methodName, string message, float delay = 0) {
			Engine.Post(() => {
				GameObject go = GameObject.Find(objectName);
				if (go == null) Debug.Log("SendMessage: object " + objectName + " not found");
				else go.SendMessage(methodName, message);
			}, delay);
		}
	}

	public class GameActivity {
		/// <summary>Seconds the store takes to answer a purchase.</summary>
		public const float StoreSeconds = 1f;

		public void initActivity(string pid) {
		}

		public void showSimpleDialog(string text) {
			Debug.Log("device dialog: " + text);
		}

		public void getCountry() {
			string country = Application.systemLanguage == SystemLanguage.Korean ? "KR" : Application.systemLanguage == SystemLanguage.Japanese ? "JP" : "US";
			UnityPlayer.UnitySendMessage("AndroidManager", "getContry", country);
		}

		public void MakeMoney(int item) {
			UnityPlayer.UnitySendMessage("AndroidManager", "dighehsqjfdjTek", "-1", StoreSeconds);
		}

		public void exitGameDialog() {
			Application.Quit();
		}

		public void FB_Login() {
		}

		public void FB_Logout() {
		}

		public bool FB_IsLogin() {
			return false;
		}

		public int FB_GetState() {
			return 0;
		}

		public void FB_SetState(int state) {
		}

		public void FB_PostWall(string name, string caption, string description) {
		}

		public void FB_SendHighScore(int score) {
		}

		public void FB_ReqScoreList() {
		}

		public int FB_GetScoreListState() {
			return 0;
		}

		public string FB_GetJsonData() {
			return "";
		}

		public string FB_GetFacebookMyID() {
			return "";
		}

		public string FB_GetFacebookMyName() {
			return "";
		}

		public int FB_FriendCount() {
			return 0;
		}

		public string FB_GetFriendID(int n) {
			return "";
		}

		public string FB_GetFriendName(int n) {
			return "";
		}

		public int FB_GetFriendScore(int n) {
			return 0;
		}

		public void goMetapsOfferWall() {
		}

		public void UseTapJoy() {
		}

		public void ShowChartboost() {
		}

		public void initAPLib(string appId, string ip, int port) {
		}

		public void popPurchaseDlgWrapper(string itemId) {
		}

		public void sendItemAuthWrapper(string itemId) {
		}

		public void sendItemWholeAuthWrapper() {
		}

		public void sendItemUseWrapper(string itemId) {
		}
	}
}
