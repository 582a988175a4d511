/// <summary>
/// The result screen of the state GAMESTATE_STAGECLEAR, which nothing enters.
/// </summary>
public class CtrlGameResult : CtrlScene {
}
