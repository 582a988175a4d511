using UnityEngine;

/// <summary>
/// Base of the scene script: turns the engine's messages into the game's callbacks, and the first
/// touch into presses, drags and releases in design pixels of the ASW x ASH screen. Each frame
/// starts with a clear canvas (Graphics2D).
/// </summary>
public class GameManager : MonoBehaviour {
	public static int ASW = 1024;
	public static int ASH = 600;
	public static int cx = ASW / 2;
	public static int cy = ASH / 2;
	public static float xScale = 1f;
	public static float yScale = 1f;

	private bool bPrepared;
	private int nLastX;
	private int nLastY;

	void Awake() {
		yScale = Screen.height / (float)ASH;
		xScale = yScale;
		onAwake();
	}

	void Start() {
		onStart();
		bPrepared = true;
	}

	public virtual void Update() {
		int px = (int)((Input.mousePosition.x - (Screen.width - ASW * xScale) / 2) / xScale);
		int py = (int)((Screen.height - Input.mousePosition.y) / yScale);
		if (Input.GetMouseButtonDown(0)) onPressed(px, py);
		else if (Input.GetMouseButton(0) && (px != nLastX || py != nLastY)) onDragged(px, py);
		if (Input.GetMouseButtonUp(0)) onReleased(px, py);
		nLastX = px;
		nLastY = py;
		Graphics2D.clear();
		onDraw();
	}

	void OnGUI() {
		onGUI();
	}

	public bool isPrepared() {
		return bPrepared;
	}

	public virtual void onAwake() {
	}

	public virtual void onStart() {
	}

	public virtual void onDraw() {
	}

	public virtual void onGUI() {
	}

	public virtual bool onPressed(int px, int py) {
		return false;
	}

	public virtual bool onDragged(int px, int py) {
		return false;
	}

	public virtual bool onReleased(int px, int py) {
		return false;
	}
}
