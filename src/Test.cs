/*
 * Loads a fixed image each time Space is pressed and shows it on this GameObject's GUITexture.
 */
using UnityEngine;
using System.Collections;

// 사진 테스트.
public class Test : MonoBehaviour
{

	public WWW www;

	string url = "http://www.gamehost.example/mobile_games/images/13_00030.jpg";
	
	
	private bool bGetPicture;
	// Use this for initialization
	void Start ()
	{
		Debug.Log("TEST CLASS Start");
		bGetPicture = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown("space"))
		{
			bGetPicture = false;
			Debug.Log("StartCoroutine() CALL!!");
			StartCoroutine(_GetPicture());
		}
	}

	public void GetPicture()
	{
		Debug.Log("GetPicture()");

		Debug.Log("StartCoroutine() END!!");
	}

	/// <summary>
	/// Waits for the download, then assigns the texture. This requires a GUITexture on the same
	/// GameObject.
	/// </summary>
	IEnumerator _GetPicture()
	{
		Debug.Log("_GetPicture()");
		if(www == null)
		{ 
			Debug.Log("www iS NULL");
		}

		WWW w = new WWW(url);
		www = w;
		yield return w;

		GetComponent<GUITexture>().texture = w.texture;
	}
}
