// Stand-in for the ex2D plug-in's plane component (exPlane) and its anchors. The game names each
// anchor in two styles (TopCenter, TOP_CENTER); both names of one anchor are one value.
using UnityEngine;

public class exPlane : MonoBehaviour {
	public enum Anchor {
		TopLeft, TopCenter, TopRight, MidLeft, MidCenter, MidRight, BotLeft, BotCenter, BotRight,
		TOP_LEFT = TopLeft, TOP_CENTER = TopCenter, TOP_RIGHT = TopRight,
		MIDDLE_LEFT = MidLeft, CENTER_LEFT = MidLeft, MIDDLE_CENTER = MidCenter, CENTER = MidCenter, MIDDLE_RIGHT = MidRight,
		BOTTOM_LEFT = BotLeft, BOTTOM_RIGHT = BotRight
	}
}
