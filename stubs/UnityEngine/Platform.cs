// Stand-in for the Unity engine's platform classes (UnityEngine, Unity 4 API): the application, its
// settings and saved preferences, resources, time, input, randomness and the log. The device is an
// Android phone whose screen is 1024x600; the data folder and the system language come from the
// settings of the program that runs the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { Android = 11 }

	public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23 }

	public enum KeyCode { Escape = 27, Space = 32 }

	public sealed class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return Engine.language; } }
		public static int loadedLevel { get { return Engine.level; } }

		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(Engine.dataPath);
				return Engine.dataPath;
			}
		}

		public static void Quit() {
			Engine.quit = true;
		}

		public static void LoadLevel(int index) {
			Engine.RequestLoad(index);
		}

		public static void LoadLevel(string name) {
			int index = Engine.SceneIndex(name);
			if (index < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else Engine.RequestLoad(index);
		}
	}

	public sealed class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 600; } }
	}

	public sealed class Time {
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return Engine.time; } }
		public static float realtimeSinceStartup { get { return Engine.time; } }
	}

	public sealed class Debug {
		public static void Log(object message) {
			Engine.log.WriteLine(message);
		}

		public static void LogError(object message) {
			Engine.log.WriteLine("ERROR " + message);
		}
	}

	public sealed class SystemInfo {
		public static string deviceUniqueIdentifier {
			get {
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}

	/// <summary>Preferences kept in a file of the data folder, one "key=value" a line.</summary>
	public sealed class PlayerPrefs {
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values() {
			if (values != null) return values;
			values = new Dictionary<string, string>();
			string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (File.Exists(file)) {
				foreach (string line in File.ReadAllLines(file)) {
					int eq = line.IndexOf('=');
					if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
				}
			}
			return values;
		}

		public static string GetString(string key) {
			string v;
			return Values().TryGetValue(key, out v) ? v : "";
		}

		public static int GetInt(string key) {
			int n;
			return int.TryParse(GetString(key), out n) ? n : 0;
		}

		public static void SetString(string key, string value) {
			Values()[key] = value;
		}

		public static void SetInt(string key, int value) {
			Values()[key] = value.ToString();
		}

		public static void Save() {
			if (values == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), lines);
		}
	}

	/// <summary>Assets of the game's Resources folder: pictures (.png) load as Texture2D, texts
	/// (.txt) as TextAsset, and the prefabs that the host registers as GameObjects.</summary>
	public sealed class Resources {
		static readonly Dictionary<string, GameObject> loadedPrefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) {
			Type[] components;
			if (Engine.prefabs.TryGetValue(path, out components)) {
				GameObject prefab;
				if (!loadedPrefabs.TryGetValue(path, out prefab)) {
					prefab = new GameObject(path, false);
					foreach (Type t in components) prefab.AddComponent(t);
					loadedPrefabs[path] = prefab;
				}
				return prefab;
			}
			string file = Path.Combine(Engine.resourcesPath, path);
			if (File.Exists(file + ".png")) return new Texture2D(File.ReadAllBytes(file + ".png"), path);
			if (File.Exists(file + ".txt")) return new TextAsset(File.ReadAllText(file + ".txt"), path);
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance) {
			Object o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	public sealed class Random {
		static System.Random generator = new System.Random();
		static int seedValue;

		public static int seed {
			get { return seedValue; }
			set { seedValue = value; generator = new System.Random(value); }
		}

		/// <summary>An integer from min (inclusive) to max (exclusive); min when max is not above it.</summary>
		public static int Range(int min, int max) {
			return max > min ? min + generator.Next(max - min) : min;
		}

		/// <summary>A float from min to max, both inclusive.</summary>
		public static float Range(float min, float max) {
			return min + (float)(generator.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
		}
	}

	public struct Mathf {
		public static float Log(float f) {
			return (float)Math.Log(f);
		}

		public static float Max(float a, float b) {
			return Math.Max(a, b);
		}

		public static int Max(int a, int b) {
			return Math.Max(a, b);
		}

		public static float Min(float a, float b) {
			return Math.Min(a, b);
		}

		public static int FloorToInt(float f) {
			return (int)Math.Floor(f);
		}

		public static float MoveTowards(float current, float target, float maxDelta) {
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Math.Sign(target - current) * maxDelta;
		}
	}

	/// <summary>Input of the current frame, fed by the host before each frame: the first touch as
	/// the mouse (bottom-up screen pixels), and keys pressed for one frame.</summary>
	public sealed class Input {
		static bool held, down, up;
		static Vector3 position;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return position; } }

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && down;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && held;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && up;
		}

		public static bool GetKey(KeyCode key) {
			return keys.Contains(key);
		}

		public static bool GetKeyDown(string name) {
			foreach (KeyCode k in keys) {
				if (string.Equals(k.ToString(), name, StringComparison.OrdinalIgnoreCase)) return true;
			}
			return false;
		}

		public static void SetMouse(bool pressed, float x, float y) {
			position = new Vector3(x, y, 0);
			if (pressed && !held) down = true;
			if (!pressed && held) up = true;
			held = pressed;
		}

		public static void PressKey(KeyCode key) {
			keys.Add(key);
		}

		internal static void EndFrame() {
			down = up = false;
			keys.Clear();
		}
	}
}
