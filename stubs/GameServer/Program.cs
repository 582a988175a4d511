// Stand-in for the game's server: starts its web host on 127.0.0.1; the port comes from the option
// --web (or the setting GAMESERVER_WEB_PORT), 8080 by default.
using System;
using System.Threading;

namespace GameServer {
	public static class Program {
		public static void Main(string[] args) {
			int web = Setting(args, "--web", "GAMESERVER_WEB_PORT", 8080);
			WebServer server = new WebServer(web);
			server.Start();
			Console.WriteLine("web host on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		static int Setting(string[] args, string option, string variable, int fallback) {
			int i = Array.IndexOf(args, option);
			string value = i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(variable);
			return string.IsNullOrEmpty(value) ? fallback : int.Parse(value);
		}
	}
}
