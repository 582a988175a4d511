/// <summary>
/// The stage-select popup of the single game.
/// </summary>
public class CtrlStageSelect : CtrlScene {
}
