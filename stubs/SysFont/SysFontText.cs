// Stand-in for the SysFont plug-in's text component (SysFontText), with the alignment names that
// the game's copy of the plug-in uses. It keeps the text and its settings and works out the size
// the text takes (half the font size a character, a whole one for wide scripts); nothing is drawn.
using System;
using UnityEngine;

public class SysFontText : MonoBehaviour {
	public enum PivotAlignment { TOPLEFT, TOP, TOPRIGHT, LEFT, CENTER, RIGHT, BOTTOMLEFT, BOTTOM, BOTTOMRIGHT }

	public string Text { get; set; }
	public int FontSize { get; set; }
	public Color FontColor { get; set; }
	public PivotAlignment Pivot { get; set; }
	public int MaxWidthPixels { get; set; }
	public int MaxHeightPixels { get; set; }

	public SysFontText() {
		Text = "";
		FontSize = 16;
		FontColor = new Color(1, 1, 1, 1);
		MaxWidthPixels = MaxHeightPixels = 2048;
	}

	public int TextWidthPixels {
		get {
			float widest = 0;
			foreach (string line in (Text ?? "").Split('\n')) {
				float w = 0;
				foreach (char c in line) w += c < 0x1100 ? FontSize / 2f : FontSize;
				widest = Math.Max(widest, w);
			}
			return Math.Min(MaxWidthPixels, (int)Math.Ceiling(widest));
		}
	}

	public int TextHeightPixels {
		get { return string.IsNullOrEmpty(Text) ? 0 : Math.Min(MaxHeightPixels, Text.Split('\n').Length * FontSize); }
	}

	public int WidthPixels { get { return Texture(TextWidthPixels, MaxWidthPixels); } }
	public int HeightPixels { get { return Texture(TextHeightPixels, MaxHeightPixels); } }

	static int Texture(int size, int max) {
		int n = 1;
		while (n < size) n *= 2;
		return Math.Min(n, max);
	}
}
