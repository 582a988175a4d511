// Stand-in for the ex2D plug-in's plane component (exPlane) and its anchors.
using UnityEngine;

public class exPlane : MonoBehaviour {
	public enum Anchor {
		TopLeft, TopCenter, TopRight, MidLeft, MidCenter, MidRight, BotLeft, BotCenter, BotRight
	}
}
