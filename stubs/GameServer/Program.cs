// Stand-in for the game's server: starts its web host and its session server on 127.0.0.1. Ports
// come from the options --web and --game (or the settings GAMESERVER_WEB_PORT and
// GAMESERVER_PORT), 8080 and 17470 by default; --spade-seconds sets how long a free spade takes to
// come back (300); --accounts (or GAMESERVER_ACCOUNTS) names the file that keeps the accounts
// (accounts.json in the folder it starts in).
using System;
using System.Globalization;
using System.Threading;

namespace GameServer {
	public static class Program {
		public static void Main(string[] args) {
			WebServer web = new WebServer(Setting(args, "--web", "GAMESERVER_WEB_PORT", 8080));
			web.Start();
			Server server = new Server(Setting(args, "--game", "GAMESERVER_PORT", 17470));
			server.Pages.StarSeconds = Setting(args, "--spade-seconds", "GAMESERVER_SPADE_SECONDS", 300);
			server.Pages.Load(Text(args, "--accounts", "GAMESERVER_ACCOUNTS", "accounts.json"));
			server.Start();
			Console.WriteLine("web host on 127.0.0.1:" + web.Port + ", game server on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		static int Setting(string[] args, string option, string variable, int fallback) {
			return int.Parse(Text(args, option, variable, fallback.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		}

		static string Text(string[] args, string option, string variable, string fallback) {
			int i = Array.IndexOf(args, option);
			string value = i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(variable);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}
	}
}
