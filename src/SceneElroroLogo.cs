using UnityEngine;
using System.Collections;

/// <summary>
/// Logo scene that moves to MainGame on a tap or after 10 seconds.
/// </summary>
public class SceneElroroLogo : MonoBehaviour {
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			Application.LoadLevel("MainGame");
		}
		
		// This runs on every frame, so a new 10-second coroutine starts each frame; the first one
		// to finish loads the scene.
		StartCoroutine("nextScene");
	}

	IEnumerator nextScene()
	{
		yield return new WaitForSeconds (10.0f);
		
		Application.LoadLevel("MainGame");
	}
}
