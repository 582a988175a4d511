using System;
using System.Net;
using System.Net.Http;
using GameServer;

/// <summary>The server stand-in, session and web parts, on free ports of this machine; the game's
/// settings point at it.</summary>
sealed class Servers : IDisposable {
	public Server game = new Server(0);
	public readonly WebServer web = new WebServer(0);

	public Servers() {
		game.Start();
		web.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + web.Port);
		Environment.SetEnvironmentVariable("GAMESERVER_ADDRESS", "127.0.0.1:" + game.Port);
	}

	/// <summary>Stops the session server and starts a new one on the same port.</summary>
	public void Restart() {
		int port = game.Port;
		Server old = game;
		old.Stop();
		game = new Server(port);
		game.Pages.Accounts.AddRange(old.Pages.Accounts);
		game.Start();
	}

	public void Dispose() {
		game.Stop();
		web.Stop();
	}
}
