/// <summary>
/// A list of animations; the game keeps a field of this type but never fills it.
/// </summary>
public class BKAnimationList {
}
