// Stand-in for the game's server, its pages (ACC_LogIn, Rank_Result, INFO_Update, GAME_Report): it
// keeps the accounts, keyed by the device id the game sends, in a file (loaded when it starts,
// written after each page), and the games it starts in memory while it runs, and answers each page
// from them in the game's text format ("#N args" lines, each followed by its text lines).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace GameServer {
	public class Account {
		public int RID;
		public string UDID;
		public string Name = "";
		public string Country = "";
		public string FID = "";
		public int Win;
		public int Lose;
		public int Dollars;
		public int Stars = 5;
		public DateTime NextStar;
		public int Purchased;
		public long AC;

		public int Stage {
			get {
				int stage = 1;
				while (stage < 10 && (AC & (1L << stage)) != 0) stage++;
				return stage;
			}
		}
	}

	public class Game {
		public int RID;
		public Account P1;
		public Account P2;
		public int Stake;
		public bool Settled;
	}

	public class Pages {
		public const int MaxStars = 5;
		/// <summary>Seconds for one free spade to come back.</summary>
		public double StarSeconds = 300;
		public readonly List<Account> Accounts = new List<Account>();
		readonly Dictionary<int, Game> games = new Dictionary<int, Game>();
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
		string accountsFile;

		/// <summary>Keeps the accounts in this file from now on, and takes those it already holds.</summary>
		public void Load(string file) {
			accountsFile = file;
			if (File.Exists(file)) Accounts.AddRange(JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(file), json));
		}

		class Text {
			readonly StringBuilder sb = new StringBuilder();

			public Text Scene(params long[] args) {
				sb.Append('#').Append(string.Join(" ", args)).Append('\n');
				return this;
			}

			public Text Line(string s) {
				if (s.StartsWith("#") || s.StartsWith("\\")) s = "\\" + s;
				sb.Append(s).Append('\n');
				return this;
			}

			public override string ToString() {
				return sb.ToString();
			}
		}

		/// <summary>The page's answer for the session's account (set by its log-in).</summary>
		public string Answer(Session session, string url) {
			int q = url.IndexOf('?');
			string page = q < 0 ? url : url.Substring(0, q);
			Dictionary<string, string> args = new Dictionary<string, string>();
			string query = q < 0 ? "" : url.Substring(q + 1);
			int ffid = query.IndexOf("FFID=");
			if (ffid >= 0) {
				args["FFID"] = query.Substring(ffid + 5);
				query = query.Substring(0, ffid);
			}
			foreach (string pair in query.Split('&')) {
				int eq = pair.IndexOf('=');
				if (eq > 0) args[pair.Substring(0, eq)] = pair.Substring(eq + 1);
			}
			string answer = new Text().Scene(1, 117).ToString();
			switch (page) {
				case "ACC_LogIn.asp": answer = LogIn(session, args); break;
				case "Rank_Result.asp": answer = Rank(session.Account, args); break;
				case "INFO_Update.asp": if (session.Account != null) answer = Update(session.Account, args); break;
				case "GAME_Report.asp": if (session.Account != null) answer = Report(session.Account, args); break;
			}
			if (accountsFile != null) File.WriteAllText(accountsFile, JsonSerializer.Serialize(Accounts, json));
			return answer;
		}

		static int Int(Dictionary<string, string> args, string name) {
			string v;
			int n;
			return args.TryGetValue(name, out v) && int.TryParse(v, out n) ? n : 0;
		}

		string LogIn(Session session, Dictionary<string, string> args) {
			string udid;
			if (!args.TryGetValue("UDID", out udid) || udid == "") return new Text().Scene(1, 117).ToString();
			Account a = Accounts.Find(x => x.UDID == udid);
			if (a == null) {
				a = new Account { RID = Accounts.Count + 1, UDID = udid };
				Accounts.Add(a);
			} else if (Int(args, "RE") == 1) {
				Account fresh = new Account { RID = a.RID, UDID = udid };
				Accounts[Accounts.IndexOf(a)] = fresh;
				a = fresh;
			}
			string fid;
			if (args.TryGetValue("FID", out fid)) a.FID = fid;
			if (session.Country != "") a.Country = session.Country;
			session.Account = a;
			return new Text().Scene(1, 1)
				.Scene(2, a.RID, 1500, 0, a.Dollars, a.Win, a.Lose, Stars(a), a.Purchased, a.AC, StarTimer(a))
				.Line(a.Name).ToString();
		}

		string Rank(Account me, Dictionary<string, string> args) {
			List<Account> order = new List<Account>(Accounts);
			order.Sort((x, y) => x.Dollars != y.Dollars ? y.Dollars.CompareTo(x.Dollars) : x.RID.CompareTo(y.RID));
			int myRank = me == null ? order.Count + 1 : order.IndexOf(me) + 1;
			Text t = new Text().Scene(1, 6).Scene(11, Math.Max(myRank, 1));
			int from = Int(args, "S");
			int count = Int(args, "L");
			for (int i = from; i < order.Count && i < from + count; i++) {
				t.Scene(100 + i, i + 1, order[i].Win, order[i].Dollars).Line(order[i].Country).Line(order[i].Name);
				if (args.ContainsKey("FFID")) t.Line(order[i].FID);
			}
			return t.ToString();
		}

		string Update(Account a, Dictionary<string, string> args) {
			int type = Int(args, "Type");
			int param = Int(args, "Param");
			long value = 0, old = 0;
			switch (type) {
				case 1:
					string name;
					args.TryGetValue("Param", out name);
					string b64 = (name ?? "").Replace('-', '+').Replace('_', '/');
					a.Name = Encoding.UTF8.GetString(Convert.FromBase64String(b64.PadRight((b64.Length + 3) / 4 * 4, '=')));
					break;
				case 2:
					value = Stars(a);
					break;
				case 3:
					if (Stars(a) == MaxStars) a.NextStar = DateTime.UtcNow.AddSeconds(StarSeconds);
					a.Stars = Math.Max(0, a.Stars - param);
					value = a.Stars;
					break;
				case 4:
					a.Purchased += param;
					value = a.Purchased;
					break;
				case 5:
					old = a.AC;
					a.AC |= 1L << param;
					value = a.AC;
					break;
				case 7:
					a.Dollars += param;
					value = a.Dollars;
					break;
			}
			Text t = new Text().Scene(1, 3, type, 0, a.Purchased, Stars(a), StarTimer(a)).Scene(2, value, old);
			if (type == 1) t.Line(a.Name);
			return t.ToString();
		}

		string Report(Account a, Dictionary<string, string> args) {
			int n = Int(args, "N");
			if (n == 2) {
				bool p1Won = Int(args, "P1") == 1;
				Game g;
				if (Int(args, "P3") == 1) {
					if (p1Won) {
						a.Win++;
						a.Dollars++;
					} else {
						a.Lose++;
					}
				} else if (games.TryGetValue(Int(args, "R"), out g) && !g.Settled) {
					g.Settled = true;
					Account winner = p1Won ? g.P1 : g.P2, loser = p1Won ? g.P2 : g.P1;
					winner.Win++;
					winner.Dollars += Math.Max(g.Stake, 1);
					loser.Lose++;
					loser.Dollars = Math.Max(0, loser.Dollars - g.Stake);
				}
				return new Text().Scene(1, 2, 2, 0, 0).ToString();
			}
			return new Text().Scene(1, 2, n).ToString();
		}

		/// <summary>Starts a game record and gives the record that both players are sent.</summary>
		public string NewGame(Account p1, Account p2, int stake) {
			Game g = new Game { RID = games.Count + 1, P1 = p1, P2 = p2, Stake = stake };
			games[g.RID] = g;
			Text t = new Text().Scene(1, 2, 1, g.RID).Scene(48, stake);
			foreach (Account a in new Account[] { p1, p2 }) t.Scene(100 + a.RID, a.RID, a.Win, a.Lose, a.Stage, a.Dollars);
			return t.ToString();
		}

		/// <summary>Free spades, after those that have come back since the last look.</summary>
		int Stars(Account a) {
			while (a.Stars < MaxStars && DateTime.UtcNow >= a.NextStar) {
				a.Stars++;
				a.NextStar = a.NextStar.AddSeconds(StarSeconds);
			}
			return a.Stars;
		}

		int StarTimer(Account a) {
			return Stars(a) < MaxStars ? Math.Max(1, (int)Math.Ceiling((a.NextStar - DateTime.UtcNow).TotalSeconds)) : -1;
		}
	}
}
