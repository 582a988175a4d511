/// <summary>
/// The game screen of the state GAMESTATE_INGAME, which nothing enters.
/// </summary>
public class CtrlGameMain : CtrlScene {
	public void pause() {
	}

	public void resume() {
	}

	public void retry() {
	}
}
