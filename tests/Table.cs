using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>Reads the card table from a shot and plays on it as a player would.</summary>
static class Table {
	static int Rank(string name) {
		return int.Parse(name.Substring(3));
	}

	public static bool Adjacent(int a, int b) {
		return Math.Abs(a - b) == 1 || (a == 1 && b == 13) || (a == 13 && b == 1);
	}

	/// <summary>The player's face-up cards (x, rank), in the bottom row.</summary>
	public static List<KeyValuePair<float, int>> Hand(string shot) {
		List<GameRun.Sprite> all = GameRun.Sprites(shot);
		return all.Where(s => s.y == 450 && s.z == 2 && s.name != "5/back" && s.name.StartsWith("5/") && !all.Any(b => b.name == "5/back" && b.x == s.x && b.y == 450))
			.Select(s => new KeyValuePair<float, int>(s.x, Rank(s.name))).ToList();
	}

	/// <summary>The piles' top ranks, 0 for an empty pile.</summary>
	public static int[] Tops(string shot) {
		int[] tops = new int[2];
		foreach (GameRun.Sprite s in GameRun.Sprites(shot).Where(s => s.y == 240 && s.z == 3 && s.name != "5/back")) tops[s.x == 368 ? 0 : 1] = Rank(s.name);
		return tops;
	}

	public static bool Playable(int rank, int[] tops) {
		return tops[0] == 0 || tops[1] == 0 || Adjacent(rank, tops[0]) || Adjacent(rank, tops[1]);
	}

	/// <summary>Runs the players side by side until every one has four cards face up; the first
	/// one's shot.</summary>
	public static string Dealt(params GameRun[] players) {
		DateTime end = DateTime.Now.AddSeconds(10);
		while (players.Any(p => Hand(p.Shot()).Count < 4)) {
			Assert.True(DateTime.Now < end, players[0].Shot());
			Step(0.2, players);
		}
		return players[0].Shot();
	}

	/// <summary>Runs the players a frame at a time side by side, with a moment between frames for
	/// their messages to arrive, so that each takes a message at about the same point.</summary>
	public static void Step(double seconds, params GameRun[] players) {
		for (int frame = 0; frame < seconds * 30; frame++) {
			foreach (GameRun p in players) p.Do("wait 0.04");
			if (players.Length > 1) System.Threading.Thread.Sleep(1);
		}
	}

	/// <summary>One move: the bell when out of cards, else the first card that fits, else the deck
	/// when a slot is empty. The shot, or null once the result shows.</summary>
	public static string Move(GameRun game) {
		string shot = game.Shot();
		if (shot.Contains("sprite 4/result")) return null;
		List<KeyValuePair<float, int>> hand = Hand(shot);
		int[] tops = Tops(shot);
		KeyValuePair<float, int>[] play = hand.Where(c => Playable(c.Value, tops)).ToArray();
		if (shot.Contains("sprite 3/push")) game.Do("tap 150 480");
		else if (play.Length > 0) game.Do("tap " + (play[0].Key + 43) + " 515");
		else if (hand.Count < 4) game.Do("tap 940 546");
		return shot;
	}

	/// <summary>Whether players of one table may move: their screens agree on the piles and no
	/// pile is being cleared, as people watching the same table would see it.</summary>
	static bool Calm(params GameRun[] players) {
		string[] shots = players.Select(p => p.Shot()).ToArray();
		return shots.All(s => !s.Contains("effect no_card") && !s.Contains("effect ready_start2") && Tops(s).SequenceEqual(Tops(shots[0])));
	}

	/// <summary>Plays until every player's screen shows the text; while calm, each player whose
	/// screen does not show it yet moves.</summary>
	public static void PlayUntil(string text, double pause, params GameRun[] players) {
		DateTime end = DateTime.Now.AddSeconds(90);
		while (players.Any(p => !p.Shot().Contains(text))) {
			Assert.True(DateTime.Now < end, players[0].Shot());
			if (Calm(players)) foreach (GameRun p in players) if (!p.Shot().Contains(text)) Move(p);
			Step(pause, players);
		}
	}

	/// <summary>Plays until the result shows on every player's screen.</summary>
	public static void Play(double pause, params GameRun[] players) {
		PlayUntil("sprite 4/result", pause, players);
	}

	/// <summary>Both search with the stake chosen by so many taps on the selector, until both
	/// tables are dealt.</summary>
	public static void Match(int stakeTaps, params GameRun[] players) {
		foreach (GameRun p in players) {
			for (int i = 0; i < stakeTaps; i++) p.Do("tap 515 540\nwait 0.1");
			p.Do("tap 658 544\nwait 0.1");
		}
		Table.Dealt(players);
	}
}
