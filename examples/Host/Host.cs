// The start: plays the engine's part for the game's scripts and no more. It registers the scenes
// as the engine's build settings would, runs frames while a typed command runs, and prints what is
// on the screen. Commands, one a line: wait SECONDS, tap X Y, drag X1 Y1 X2 Y2, key NAME, type TEXT,
// pause, resume, shot, quit (positions in design pixels of the 1024x600 screen, origin top left).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using com.unity3d.player;

public class Host {
	readonly TextWriter output;
	/// <summary>
	/// Frames sleeps to hold real time to the frame rate while this is true; "--unpaced" clears it
	/// so frames run back to back.
	/// </summary>
	readonly bool paced = true;
	readonly Stopwatch clock = Stopwatch.StartNew();
	/// <summary>
	/// Clock time in milliseconds at which the next paced frame may start.
	/// </summary>
	long nextFrame;

	public Host(string[] args, TextWriter output) {
		this.output = output;
		string scene = "ElroroLogo";
		// Each option reads its value as the next argument. A final option with no value throws
		// IndexOutOfRangeException here, and nothing catches it.
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
				case "--data": Engine.dataPath = Path.GetFullPath(args[++i]); break;
				case "--lang": Engine.language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true); break;
				case "--scene": scene = args[++i]; break;
				case "--unpaced": paced = false; break;
				default: throw new ArgumentException("unknown option " + args[i]);
			}
		}
		Engine.log = output;
		UnityPlayer.currentActivity = new GameActivity();
		Engine.AddPrefab("SysFont", typeof(SysFontText), typeof(Renderer));
		Engine.AddPrefab("soundMgr", typeof(AudioSource));
		Engine.AddScene("ElroroLogo", () => new GameObject("ElroroLogo").AddComponent<SceneElroroLogo>());
		Engine.AddScene("MainGame", () => new GameObject("MainGame").AddComponent<SceneMainGame>());
		Engine.AddScene("Test", () => {
			GameObject test = new GameObject("Test");
			test.AddComponent<GUITexture>();
			test.AddComponent<Test>();
		});
		int index;
		// A scene can be named or given as a build index. A missing name or a negative number is
		// rejected, but a positive index is not checked against the registered scenes.
		if (!int.TryParse(scene, out index)) index = Engine.SceneIndex(scene);
		if (index < 0) throw new ArgumentException("no scene " + scene);
		Engine.Load(index);
	}

	public static void Main(string[] args) {
		Host host = new Host(args, Console.Out);
		string line;
		// Stops at end of input or once Run reports the game has quit; Quit runs in both cases.
		while ((line = Console.In.ReadLine()) != null && host.Run(line)) {
		}
		host.Quit();
	}

	/// <summary>Runs one command; false once the game has quit.</summary>
	public bool Run(string line) {
		// Null separators split on any whitespace, and dropping empty entries lets repeated spaces
		// through.
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// A blank line runs no frames.
		if (a.Length == 0) return !Engine.quit;
		try {
			switch (a[0]) {
				// Seconds become a rounded count of frames; if FrameTime is 1/60, "wait 0.5" runs
				// 30 frames. A negative time runs none.
				case "wait": Frames((int)Math.Round(Number(a[1]) / Engine.FrameTime)); break;
				// A tap is a drag whose ends are the same, so Touch skips the move steps and takes
				// two frames.
				case "tap": Touch(Number(a[1]), Number(a[2]), Number(a[1]), Number(a[2])); break;
				case "drag": Touch(Number(a[1]), Number(a[2]), Number(a[3]), Number(a[4])); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Frames(1); break;
				case "type":
					// Cutting the four letters of "type" keeps the spaces inside the text.
					if (!iPhoneKeyboard.Finish(line.Trim().Substring(4).Trim())) output.WriteLine("no keyboard is open");
					Frames(1);
					break;
				case "pause": Engine.Broadcast("OnApplicationPause", true); Frames(1); break;
				case "resume": Engine.Broadcast("OnApplicationPause", false); Frames(1); break;
				case "shot": Shot(); break;
				case "quit": Engine.quit = true; break;
				default: output.WriteLine("unknown command: " + line); break;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			output.WriteLine("bad command: " + line);
		}
		return !Engine.quit;
	}

	public void Quit() {
		Engine.Quit();
		output.WriteLine("quit");
		output.Flush();
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	void Touch(float x1, float y1, float x2, float y2) {
		const int steps = 6;
		// The y value is flipped because the mouse position counts from the bottom, and
		// GameManager flips it back.
		Input.SetMouse(true, x1, Screen.height - y1);
		Frames(1);
		// A drag moves in six equal steps, one frame each. For "drag 0 0 60 120" the steps are
		// (10,20), (20,40) up to (60,120), and the release lands at the end point: eight frames in
		// all.
		if (x1 != x2 || y1 != y2) {
			for (int i = 1; i <= steps; i++) {
				Input.SetMouse(true, x1 + (x2 - x1) * i / steps, Screen.height - (y1 + (y2 - y1) * i / steps));
				Frames(1);
			}
		}
		Input.SetMouse(false, x2, Screen.height - y2);
		Frames(1);
	}

	void Frames(int n) {
		// Stops early once the game has quit.
		for (int i = 0; i < n && !Engine.quit; i++) {
			if (paced) {
				long wait = nextFrame - clock.ElapsedMilliseconds;
				if (wait > 0) Thread.Sleep((int)wait);
				// Taking the later of the plan and the current time stops a late frame from
				// causing a burst of catch-up frames.
				nextFrame = Math.Max(nextFrame, clock.ElapsedMilliseconds) + (long)(Engine.FrameTime * 1000);
			}
			Engine.Frame();
		}
		// Flushing makes a command's log appear before the next command is read.
		output.Flush();
	}

	/// <summary>Prints what is on the screen, back to front.</summary>
	void Shot() {
		List<KeyValuePair<float, string>> items = new List<KeyValuePair<float, string>>();
		foreach (GameObject go in Engine.Objects()) {
			if (!go.activeSelf) continue;
			Vector3 p = go.transform.position;
			exSprite sprite = go.GetComponent<exSprite>();
			if (sprite != null) {
				string alpha = sprite.color.a < 1 ? " alpha=" + Format(sprite.color.a) : "";
				items.Add(Item(p.z, "sprite " + sprite.spriteName + Box(p.x, p.y, sprite.width, sprite.height) + " z=" + Format(p.z) + alpha));
			}
			SysFontText text = go.GetComponent<SysFontText>();
			if (text != null && !string.IsNullOrEmpty(text.Text)) {
				// The pivot is a 3x3 grid index with column pivot % 3 and row pivot / 3, so the
				// box is moved back to its top left. With pivot 4, width 100, height 20 at
				// (500,300), the box starts at 450,290.
				int pivot = (int)text.Pivot;
				float w = text.TextWidthPixels, h = text.TextHeightPixels;
				items.Add(Item(p.z, "text \"" + text.Text.Replace("\n", "\\n") + "\"" + Box(p.x - pivot % 3 * w / 2, p.y - pivot / 3 * h / 2, w, h) + " z=" + Format(p.z)));
			}
			ParticleSystem effect = go.GetComponent<ParticleSystem>();
			if (effect != null && effect.isPlaying) items.Add(Item(p.z, "effect " + go.name + " at " + Format(p.x) + "," + Format(p.y)));
			GUITexture gt = go.GetComponent<GUITexture>();
			if (gt != null) items.Add(Item(0, "guitexture " + (gt.texture == null ? "(none)" : gt.texture.name + " " + gt.texture.width + "x" + gt.texture.height)));
		}
		// Sorting by z from largest to smallest lists the farthest items first, since a smaller z
		// is nearer.
		items.Sort((a, b) => b.Key.CompareTo(a.Key));
		// Labels are added after the sort, so they come last in their own order.
		foreach (KeyValuePair<Rect, string> label in GUI.labels) {
			Rect r = label.Key;
			items.Add(Item(0, "label \"" + label.Value.Replace("\n", "\\n") + "\"" + Box(r.x, r.y, r.width, r.height)));
		}
		if (iPhoneKeyboard.opened != null) items.Add(Item(0, "keyboard open \"" + iPhoneKeyboard.opened.placeholder + "\""));
		output.WriteLine("shot scene=" + Engine.sceneName + " frame=" + Engine.frameCount + " time=" + Engine.time.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (KeyValuePair<float, string> item in items) output.WriteLine("  " + item.Value);
		output.WriteLine("end shot");
		output.Flush();
	}

	static string Box(float x, float y, float w, float h) {
		return " at " + Format(x) + "," + Format(y) + " " + Format(w) + "x" + Format(h);
	}

	static string Format(float f) {
		// Shows at most two decimals with a dot, so 0.5 prints as "0.5" and 3 as "3".
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static KeyValuePair<float, string> Item(float z, string text) {
		return new KeyValuePair<float, string>(z, text);
	}
}
