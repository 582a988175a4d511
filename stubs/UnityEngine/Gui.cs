// Stand-in for the Unity engine's GUI (UnityEngine, Unity 4 API) and the on-screen keyboard: nothing
// is drawn; the labels of the last GUI pass and the open keyboard are kept for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GUIElement : Behaviour {
	}

	public sealed class GUIText : GUIElement {
	}

	public sealed class GUITexture : GUIElement {
		public Texture texture { get; set; }
	}

	public class GUIContent {
		public string text;

		public GUIContent(string text) {
			this.text = text;
		}
	}

	public sealed class GUIStyle {
		public const float LineHeight = 18f;
		public Font font { get; set; }

		/// <summary>Lines wrapped at the width, with half-line-height wide characters (whole
		/// line height for wide scripts).</summary>
		public float CalcHeight(GUIContent content, float width) {
			int lines = 0;
			foreach (string line in content.text.Split('\n')) {
				float w = 0;
				foreach (char c in line) w += c < 0x1100 ? LineHeight / 2 : LineHeight;
				lines += Math.Max(1, (int)Math.Ceiling(w / width));
			}
			return lines * LineHeight;
		}
	}

	public sealed class GUISkin : Object {
		public GUIStyle label { get; set; }
	}

	public sealed class GUI {
		struct View {
			public Rect clip;
			public Vector2 scroll;
		}

		static readonly Stack<View> views = new Stack<View>();
		public static Matrix4x4 matrix { get; set; }
		public static GUISkin skin { get; set; }
		/// <summary>The labels of the last GUI pass: the visible rectangle and the text.</summary>
		public static readonly List<KeyValuePair<Rect, string>> labels = new List<KeyValuePair<Rect, string>>();

		static GUI() {
			skin = new GUISkin { label = new GUIStyle() };
		}

		internal static void BeginFrame() {
			labels.Clear();
			views.Clear();
		}

		public static void Label(Rect position, string text) {
			float left = position.x, top = position.y;
			float right = left + position.width, bottom = top + position.height;
			if (views.Count > 0) {
				View v = views.Peek();
				left = Math.Max(v.clip.x, left + v.clip.x - v.scroll.x);
				top = Math.Max(v.clip.y, top + v.clip.y - v.scroll.y);
				right = Math.Min(v.clip.x + v.clip.width, right + v.clip.x - v.scroll.x);
				bottom = Math.Min(v.clip.y + v.clip.height, bottom + v.clip.y - v.scroll.y);
			}
			if (right > left && bottom > top) labels.Add(new KeyValuePair<Rect, string>(new Rect(left, top, right - left, bottom - top), text));
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) {
			scrollPosition.x = Math.Max(0, Math.Min(scrollPosition.x, viewRect.width - position.width));
			scrollPosition.y = Math.Max(0, Math.Min(scrollPosition.y, viewRect.height - position.height));
			views.Push(new View { clip = position, scroll = scrollPosition });
			return scrollPosition;
		}

		public static void EndScrollView() {
			if (views.Count > 0) views.Pop();
		}
	}

	public enum iPhoneKeyboardType { EmailAddress = 7 }

	/// <summary>The device's on-screen keyboard; the host finishes the open one with typed text.</summary>
	public sealed class iPhoneKeyboard {
		public static iPhoneKeyboard opened;
		public string text { get; set; }
		public string placeholder { get; private set; }
		public bool done { get; private set; }

		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) {
			opened = new iPhoneKeyboard { text = text, placeholder = textPlaceholder };
			return opened;
		}

		/// <summary>Finishes the open keyboard with the text; false when none is open.</summary>
		public static bool Finish(string text) {
			if (opened == null) return false;
			opened.text = text;
			opened.done = true;
			opened = null;
			return true;
		}
	}
}
