using UnityEngine;

/// <summary>
/// Scroll views for the GUI text boxes.
/// </summary>
public class GUIX {
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) {
		return GUI.BeginScrollView(position, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical);
	}

	public static void EndScrollView() {
		GUI.EndScrollView();
	}
}
