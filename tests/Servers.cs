using System;
using System.IO;
using System.Net;
using System.Net.Http;
using GameServer;

/// <summary>The server stand-in, session and web parts, on free ports of this machine; the game's
/// settings point at it.</summary>
sealed class Servers : IDisposable {
	public Server game = new Server(0);
	public readonly WebServer web = new WebServer(0);

	readonly string accounts = Path.Combine(GameRun.NewFolder(), "accounts.json");
	readonly int port;

	public Servers() {
		game.Pages.Load(accounts);
		game.Start();
		port = game.Port;
		web.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + web.Port);
		Environment.SetEnvironmentVariable("GAMESERVER_ADDRESS", "127.0.0.1:" + port);
	}

	/// <summary>Stops the session server and starts a new one on the same port and accounts file.</summary>
	public void Restart() {
		game.Stop();
		game = new Server(port);
		game.Pages.Load(accounts);
		game.Start();
	}

	/// <summary>A data folder whose device already has this account on the server.</summary>
	public string Device(Account a) {
		string data = GameRun.NewFolder();
		File.WriteAllText(Path.Combine(data, "device-id"), a.UDID);
		game.Pages.Accounts.Add(a);
		return data;
	}

	/// <summary>A player at the main menu, once its picture has come, with stage 2 open and 100
	/// dollars.</summary>
	public GameRun Player(int rid, string name) {
		GameRun game = GameRun.AtMenu(null, Device(new Account { RID = rid, UDID = name, Name = name, AC = 2, Dollars = 100 }));
		game.WaitFor("sprite elroro2013.jpg at 736,164");
		return game;
	}

	public void Dispose() {
		game.Stop();
		web.Stop();
	}
}
