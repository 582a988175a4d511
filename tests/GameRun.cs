using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the host as its program does, with unpaced frames, in an assembly context of its
/// own, so that each run starts the engine and the game afresh.</summary>
sealed class GameRun {
	sealed class Isolated : AssemblyLoadContext {
		protected override Assembly Load(AssemblyName name) {
			if (name.Name != "Host" && name.Name != "Game" && name.Name != "UnityEngine") return null;
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}

	readonly Isolated context = new Isolated();
	readonly StringWriter output = new StringWriter();
	readonly object host;
	readonly MethodInfo run;
	public readonly string data;
	public bool quit;

	public GameRun(string data, params string[] options) {
		this.data = data ?? NewFolder();
		string[] args = new string[options.Length + 3];
		args[0] = "--unpaced";
		args[1] = "--data";
		args[2] = this.data;
		options.CopyTo(args, 3);
		Type type = context.LoadFromAssemblyName(new AssemblyName("Host")).GetType("Host");
		host = Activator.CreateInstance(type, new object[] { args, output });
		run = type.GetMethod("Run");
	}

	public static string NewFolder() {
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Runs the commands, one a line, and gives what the host printed meanwhile.</summary>
	public string Do(string commands) {
		int from = output.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n')) {
			if (!quit) quit = !(bool)run.Invoke(host, new object[] { line });
		}
		return output.ToString().Substring(from);
	}

	public string Shot() {
		return Do("shot");
	}

	/// <summary>Runs short waits until the screen shows the text; fails after the real-time limit.</summary>
	public string WaitFor(string text, double seconds = 30) {
		DateTime end = DateTime.Now.AddSeconds(seconds);
		string seen;
		while (!(seen = Do("wait 0.1\nshot")).Contains(text)) {
			Assert.True(DateTime.Now < end, "never saw \"" + text + "\"; last:\n" + seen);
			Thread.Sleep(5);
		}
		return seen;
	}

	public string Log { get { return output.ToString(); } }

	/// <summary>Runs short waits until the condition holds (the server answers in real time).</summary>
	public void Until(Func<bool> condition, double seconds = 30) {
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!condition()) {
			Assert.True(DateTime.Now < end, "condition never held; last:\n" + Shot());
			Do("wait 0.1");
			Thread.Sleep(5);
		}
	}

	/// <summary>Sets a static property, or calls a static method, of a class of this run's game or
	/// engine.</summary>
	public object Invoke(string typeName, string member, params object[] args) {
		Type t = Type(typeName);
		PropertyInfo p = t.GetProperty(member);
		if (p == null) return t.GetMethod(member).Invoke(null, args);
		p.SetValue(null, args[0]);
		return null;
	}

	/// <summary>A static property or field of a class of this run's game.</summary>
	public dynamic Get(string typeName, string member) {
		Type t = Type(typeName);
		PropertyInfo p = t.GetProperty(member);
		return p != null ? p.GetValue(null) : t.GetField(member).GetValue(null);
	}

	public dynamic New(string typeName, params object[] args) {
		return Activator.CreateInstance(Type(typeName), args);
	}

	Type Type(string typeName) {
		foreach (Assembly a in context.Assemblies) {
			Type t = a.GetType(typeName);
			if (t != null) return t;
		}
		throw new ArgumentException(typeName);
	}

	public struct Sprite {
		public string name;
		public float x, y, w, h, z;
	}

	/// <summary>The sprites of a shot, back to front.</summary>
	public static List<Sprite> Sprites(string shot) {
		List<Sprite> list = new List<Sprite>();
		foreach (Match m in Regex.Matches(shot, @"sprite (\S+) at (-?[\d.]+),(-?[\d.]+) ([\d.]+)x([\d.]+) z=(-?[\d.]+)")) {
			Func<int, float> f = i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
			list.Add(new Sprite { name = m.Groups[1].Value, x = f(2), y = f(3), w = f(4), h = f(5), z = f(6) });
		}
		return list;
	}

	/// <summary>A message from the device's Java side, as UnitySendMessage sends it.</summary>
	public void Send(string objectName, string method, string message) {
		Invoke("com.unity3d.player.UnityPlayer", "UnitySendMessage", objectName, method, message, 0f);
	}

	/// <summary>From the start of MainGame to the main menu as a player gets there: the daily bonus
	/// when it comes (pull the bar, then a press), then a tap on the title once logged in.</summary>
	public string ToMenu() {
		WaitFor("sprite 1/title");
		DateTime end = DateTime.Now.AddSeconds(30);
		string seen;
		while (!(seen = Do("wait 0.2\nshot")).Contains("sprite 2/option")) {
			Assert.True(DateTime.Now < end, "never reached the main menu; last:\n" + seen);
			Do(seen.Contains("sprite 6/bar_1") ? "tap 740 360" : "tap 300 200");
		}
		return Do("wait 0.5\nshot");
	}

	/// <summary>A new run from MainGame to the main menu, with the ID registered if one is given.</summary>
	public static GameRun AtMenu(string id, string data = null) {
		GameRun game = new GameRun(data, "--scene", "MainGame");
		game.ToMenu();
		if (id != null) game.RegisterId(id);
		return game;
	}

	/// <summary>On the ID-input screen: the field, the keyboard, OK; back on the main menu.</summary>
	public string RegisterId(string id) {
		WaitFor("text \"Touch ID Input\"");
		Do("wait 0.1\ntap 600 260\nwait 0.2\ntype " + id + "\nwait 0.2\ntap 600 410");
		return WaitFor("text \"" + id + "\"");
	}

	/// <summary>Points the game's session at a port of this machine where nothing listens.</summary>
	public static void NoServer() {
		System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		l.Start();
		Environment.SetEnvironmentVariable("GAMESERVER_ADDRESS", "127.0.0.1:" + ((System.Net.IPEndPoint)l.LocalEndpoint).Port);
		l.Stop();
	}
}
