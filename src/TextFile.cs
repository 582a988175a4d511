using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// A text read scene by scene: a line "#N a b c" starts scene N with its integer arguments, and the
/// lines after it, up to the next scene, are its body. A body line that begins with '#' or '\' is
/// written with a '\' before it. Texts come from the Resources folder or from the server.
/// </summary>
public class TextFile {
	private string[] lines = new string[0];
	private int nHeader = -1;
	private int nLine;
	private long[] args = new long[0];

	public TextFile() {
	}

	public TextFile(string text) {
		setText(text);
	}

	public void open(string name) {
		TextAsset asset = Resources.Load(name) as TextAsset;
		setText(asset == null ? string.Empty : asset.text);
	}

	private void setText(string text) {
		text = text.TrimStart('\uFEFF').Replace("\r\n", "\n");
		if (text.EndsWith("\n")) text = text.Substring(0, text.Length - 1);
		lines = text.Split('\n');
		nHeader = -1;
		args = new long[0];
	}

	private static long[] header(string line) {
		if (!line.StartsWith("#")) return null;
		string[] parts = line.Substring(1).Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
		long[] values = new long[parts.Length];
		for (int i = 0; i < parts.Length; i++) {
			if (!long.TryParse(parts[i], out values[i])) return null;
		}
		return values.Length > 0 ? values : null;
	}

	private bool select(int from, int nScene) {
		for (int i = from; i < lines.Length; i++) {
			long[] a = header(lines[i]);
			if (a != null && (nScene < 0 || a[0] == nScene)) {
				nHeader = i;
				nLine = i + 1;
				args = a;
				return true;
			}
		}
		return false;
	}

	public bool readScene(int nScene) {
		return select(0, nScene);
	}

	public bool readNextScene() {
		return select(nHeader + 1, -1);
	}

	/// <summary>The next body line of the current scene; empty at its end.</summary>
	public string readNextLine() {
		if (nHeader < 0 || nLine >= lines.Length || header(lines[nLine]) != null) return string.Empty;
		string line = lines[nLine++];
		return line.StartsWith("\\") ? line.Substring(1) : line;
	}

	public string readWholeSceneText() {
		List<string> body = new List<string>();
		int nSaved = nLine;
		for (nLine = nHeader + 1; nHeader >= 0 && nLine < lines.Length && header(lines[nLine]) == null;) body.Add(readNextLine());
		nLine = nSaved;
		return string.Join("\n", body.ToArray());
	}

	public int getIntArg(int idx) {
		return (int)getLongArg(idx);
	}

	public long getLongArg(int idx) {
		return idx + 1 < args.Length && idx >= 0 ? args[idx + 1] : 0;
	}

	public static string StringToBase64URLSafe(string s) {
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
	}
}
