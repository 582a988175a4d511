// Stand-in for the Unity engine's player loop (UnityEngine, Unity 4 era); not the engine itself: no
// renderer, no sound. It keeps the scene list and the loaded scene's objects, sends MonoBehaviour
// messages by name, runs coroutines and steps one frame at a time for the program that plays the
// engine's part (examples/Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// Each frame advances game time by exactly this step, so Time.deltaTime stays fixed,
		/// unlike Unity, where it is the measured time of the last frame.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public static string dataPath = Path.Combine(Environment.CurrentDirectory, "data");
		public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static SystemLanguage language = SystemLanguage.English;
		public static TextWriter log = Console.Out;
		public static bool quit;
		public static int frameCount;
		public static float time;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Type[]> prefabs = new Dictionary<string, Type[]>();
		internal static int level = -1;
		static int pendingLevel = -1;
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<KeyValuePair<float, Action>> posted = new List<KeyValuePair<float, Action>>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public Coroutine handle = new Coroutine();
			public object wait;
			public float resumeAt;
			public int frame;
		}

		/// <summary>Adds a scene to the build list; the action builds its objects when it loads.</summary>
		public static void AddScene(string name, Action build) {
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Registers a prefab asset that Resources.Load finds by name.</summary>
		public static void AddPrefab(string name, params Type[] components) {
			prefabs[name] = components;
		}

		public static string sceneName { get { return level < 0 ? "" : scenes[level].Key; } }

		public static int SceneIndex(string name) {
			for (int i = 0; i < scenes.Count; i++) {
				if (scenes[i].Key == name) return i;
			}
			return -1;
		}

		public static List<GameObject> Objects() {
			return new List<GameObject>(objects);
		}

		/// <summary>Runs an action on the main thread at the start of a frame, once the delay (game
		/// seconds) has passed: the next frame when there is none.</summary>
		public static void Post(Action action, float delay = 0) {
			lock (posted) posted.Add(new KeyValuePair<float, Action>(time + delay, action));
		}

		public static void RequestLoad(int index) {
			if (index < 0 || index >= scenes.Count) {
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = index;
		}

		public static void Load(int index) {
			pendingLevel = -1;
			foreach (GameObject go in Objects()) Destroy(go);
			routines.Clear();
			level = index;
			scenes[index].Value();
		}

		public static void Frame() {
			frameCount++;
			time += FrameTime;
			List<Action> due = new List<Action>();
			lock (posted) {
				foreach (KeyValuePair<float, Action> p in posted) {
					if (p.Key < time) due.Add(p.Value);
				}
				posted.RemoveAll(p => p.Key < time);
			}
			foreach (Action a in due) Guard(a);
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour mb in all) {
				if (!mb.started && Alive(mb)) { mb.started = true; Send(mb, "Start"); }
			}
			foreach (MonoBehaviour mb in all) {
				if (Alive(mb)) Send(mb, "Update");
			}
			StepRoutines();
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.started && Alive(mb)) Send(mb, "OnGUI");
			}
			if (pendingLevel >= 0) Load(pendingLevel);
			Input.EndFrame();
		}

		/// <summary>Sends a message with its arguments to every behaviour of the scene.</summary>
		public static void Broadcast(string message, params object[] args) {
			foreach (MonoBehaviour mb in Behaviours()) {
				if (Alive(mb)) Send(mb, message, args);
			}
		}

		public static void Quit() {
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		static bool Alive(MonoBehaviour mb) {
			return !mb.destroyed && mb.enabled && mb.gameObject.activeSelf;
		}

		static void Guard(Action a) {
			try {
				a();
			} catch (Exception e) {
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.LogError(e.ToString());
			}
		}

		internal static MethodInfo FindMessage(Type type, string name, int argc) {
			string key = type.FullName + ":" + name + ":" + argc;
			MethodInfo found;
			if (messages.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
				}
				if (found != null) break;
			}
			messages[key] = found;
			return found;
		}

		/// <summary>Calls the method of that name on the behaviour, public or not, if it has one; a
		/// method without parameters takes a message sent with one value.</summary>
		internal static object Send(MonoBehaviour mb, string name, params object[] args) {
			MethodInfo m = FindMessage(mb.GetType(), name, args.Length);
			if (m == null && args.Length == 1) {
				m = FindMessage(mb.GetType(), name, 0);
				args = new object[0];
			}
			object result = null;
			if (m != null) Guard(() => result = m.Invoke(mb, args));
			return result;
		}

		internal static void Awake(GameObject go) {
			foreach (Component c in new List<Component>(go.components)) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
			}
		}

		/// <summary>
		/// The object or component is marked destroyed and removed at once, unlike Unity, which
		/// delays the actual destruction until after the current frame's Update loop.
		/// </summary>
		internal static void Destroy(Object o) {
			GameObject go = o as GameObject;
			if (go == null) {
				Component c = o as Component;
				if (c != null) { c.destroyed = true; c.gameObject.components.Remove(c); }
				return;
			}
			if (go.destroyed) return;
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in new List<Transform>(go.transform.children)) Destroy(child.gameObject);
			go.transform.parent = null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body, frame = frameCount };
			if (Step(r)) routines.Add(r);
			return r.handle;
		}

		static bool Step(Routine r) {
			bool more = false;
			Guard(() => more = r.body.MoveNext());
			if (!more) { r.handle.done = true; return false; }
			r.wait = r.body.Current;
			r.frame = frameCount;
			WaitForSeconds w = r.wait as WaitForSeconds;
			if (w != null) r.resumeAt = time + w.seconds;
			return true;
		}

		static void StepRoutines() {
			foreach (Routine r in new List<Routine>(routines)) {
				// A coroutine is dropped only when its owner or its object is destroyed, so it
				// keeps running on an inactive object, unlike Unity, which stops a behaviour's
				// coroutines when its GameObject is deactivated.
				if (r.owner.destroyed || r.owner.gameObject.destroyed) { routines.Remove(r); continue; }
				if (r.frame == frameCount) continue;
				if (r.wait is WaitForSeconds && time < r.resumeAt) continue;
				if (r.wait is WWW && !((WWW)r.wait).isDone) continue;
				if (r.wait is Coroutine && !((Coroutine)r.wait).done) continue;
				if (!Step(r)) routines.Remove(r);
			}
		}
	}
}
