/// <summary>
/// Notification IDs of the result and pause buttons; MainApp takes the scene ones as its next step.
/// </summary>
public class CtrlEvent {
	public const int SCENE_NEXTGAME = 800;
	public const int SCENE_SHARE_RESULT = 898;
	public const int SCENE_PLAY = 999;
	public const int BTN_BGM = 2001;
	public const int BTN_SFX = 2002;
}
