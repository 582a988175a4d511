using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using Xunit;

public class SingleGameTests {
	static int Rank(string name) {
		return int.Parse(name.Substring(3));
	}

	static bool Adjacent(int a, int b) {
		return Math.Abs(a - b) == 1 || (a == 1 && b == 13) || (a == 13 && b == 1);
	}

	/// <summary>The player's face-up cards (x, rank).</summary>
	static List<KeyValuePair<float, int>> Hand(string shot) {
		List<GameRun.Sprite> all = GameRun.Sprites(shot);
		return all.Where(s => s.y == 450 && s.z == 2 && s.name != "5/back" && s.name.StartsWith("5/") && !all.Any(b => b.name == "5/back" && b.x == s.x && b.y == 450))
			.Select(s => new KeyValuePair<float, int>(s.x, Rank(s.name))).ToList();
	}

	/// <summary>The piles' top ranks, 0 for an empty pile.</summary>
	static int[] Tops(string shot) {
		int[] tops = new int[2];
		foreach (GameRun.Sprite s in GameRun.Sprites(shot).Where(s => s.y == 240 && s.z == 3 && s.name != "5/back")) tops[s.x == 368 ? 0 : 1] = Rank(s.name);
		return tops;
	}

	static bool Playable(int rank, int[] tops) {
		return tops[0] == 0 || tops[1] == 0 || Adjacent(rank, tops[0]) || Adjacent(rank, tops[1]);
	}

	/// <summary>Opens the stage from the main menu and waits until the cards are face up.</summary>
	static string Stage(GameRun game, int stage) {
		game.Do("tap 360 540\nwait 0.4\ntap " + (312 + (stage - 1) % 5 * 100) + " " + (255 + (stage - 1) / 5 * 110));
		return Dealt(game);
	}

	static string Dealt(GameRun game) {
		DateTime end = DateTime.Now.AddSeconds(10);
		string shot;
		while (Hand(shot = game.Do("wait 0.2\nshot")).Count < 4) Assert.True(DateTime.Now < end, shot);
		return shot;
	}

	/// <summary>Plays as a player would, a move every so many seconds, until the result shows.</summary>
	static string Play(GameRun game, double pause) {
		DateTime end = DateTime.Now.AddSeconds(60);
		while (true) {
			string shot = game.Shot();
			if (shot.Contains("sprite 4/result")) return shot;
			Assert.True(DateTime.Now < end, shot);
			if (shot.Contains("sprite 3/push")) {
				game.Do("tap 150 480\nwait 0.3");
				continue;
			}
			List<KeyValuePair<float, int>> hand = Hand(shot);
			int[] tops = Tops(shot);
			KeyValuePair<float, int>[] play = hand.Where(c => Playable(c.Value, tops)).ToArray();
			if (play.Length > 0) game.Do("tap " + (play[0].Key + 43) + " 515\nwait " + pause);
			else game.Do((hand.Count < 4 ? "tap 940 546\n" : "") + "wait " + pause);
		}
	}

	/// <summary>A data folder whose device already has an account on the server.</summary>
	static string Account(Servers servers, Account a) {
		string data = GameRun.NewFolder();
		File.WriteAllText(Path.Combine(data, "device-id"), a.UDID);
		servers.game.Pages.Accounts.Add(a);
		return data;
	}

	[Fact]
	public void StageSelectOpensTheOpenStagesAndCloses() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Ann");
			game.Do("tap 360 540\nwait 0.4");
			string popup = game.Shot();
			Assert.Contains("sprite 4/stage_1 ", popup);
			Assert.Equal(9, GameRun.Sprites(popup).Count(s => s.name == "4/stage_lock"));
			game.Do("tap 412 255\nwait 0.4");
			Assert.Contains("sprite 4/stage_lock", game.Shot());
			game.Do("tap 760 155\nwait 0.4");
			Assert.DoesNotContain("sprite 4/stage_", game.Shot());
			Assert.Contains("sprite 3/bell_normal", Stage(game, 1));
			Assert.Equal(5, servers.game.Pages.Accounts[0].Stars);
		}
	}

	[Fact]
	public void HigherStagesSpendAHeartThenABoughtSpadeThenAskForTheShop() {
		using (Servers servers = new Servers()) {
			Account a = new Account { RID = 1, UDID = "kim", Name = "Kim", AC = 2, Stars = 1, Purchased = 1, NextStar = DateTime.UtcNow.AddHours(1) };
			GameRun game = GameRun.AtMenu(null, Account(servers, a));
			Stage(game, 2);
			game.Until(() => a.Stars == 0);
			game.Do("tap 950 40\nwait 0.4\ntap 512 395\nwait 1");
			Stage(game, 2);
			game.Until(() => a.Purchased == 0);
			game.Do("tap 950 40\nwait 0.4\ntap 512 395\nwait 1\ntap 360 540\nwait 0.4");
			Assert.Contains("Spade is low", game.Shot());
		}
	}

	[Fact]
	public void AdjacentCardsGoOnThePilesAWrongTapCostsAMissAndTheDeckRefills() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Bo");
			game.Invoke("UnityEngine.Random", "seed", 5);
			string shot = Stage(game, 1);
			int[] tops = Tops(shot);
			KeyValuePair<float, int> good = Hand(shot).First(c => Playable(c.Value, tops));
			KeyValuePair<float, int> bad = Hand(shot).First(c => !Playable(c.Value, tops));

			game.Do("tap " + (bad.Key + 43) + " 515\nwait 0.1\ntap " + (good.Key + 43) + " 515\nwait 0.1");
			shot = game.Shot();
			Assert.Contains("effect miss", shot);
			Assert.Equal(4, GameRun.Sprites(shot).Count(s => s.name == "5/back" && s.y == 450));
			Assert.Equal(tops, Tops(shot));

			game.Do("wait 0.6\ntap " + (good.Key + 43) + " 515\nwait 0.5");
			shot = game.Shot();
			Assert.Contains(good.Value, Tops(shot));
			Assert.DoesNotContain(Hand(shot), c => c.Key == good.Key);
			game.Do("tap 940 546\nwait 0.6");
			Assert.Contains(Hand(game.Shot()), c => c.Key == good.Key);
		}
	}

	[Fact]
	public void WinningOpensTheNextStageAndLosingShowsTheLoss() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Cy");
			Stage(game, 1);
			string result = Play(game, 0.3);
			Assert.Contains("sprite 4/win", result);
			game.Do("wait 0.3");
			game.Until(() => servers.game.Pages.Accounts[0].AC == 2);
			game.Until(() => servers.game.Pages.Accounts[0].Purchased == 5);
			game.Do("tap 487 410\nwait 1\ntap 360 540\nwait 0.4");
			Assert.Contains("sprite 4/stage_2 ", game.Shot());
			game.Do("tap 312 255");
			Stage(game, 1);
			Assert.Contains("sprite 4/lose", Play(game, 6));
		}
	}

	[Fact]
	public void InGameMenuResumesTogglesSoundRestartsAndExits() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Dot");
			Stage(game, 1);
			game.Do("tap 950 40\nwait 0.4");
			Assert.Contains("sprite 4/exit", game.Shot());
			game.Do("tap 512 315\nwait 0.3");
			Assert.Contains("sprite 4/sound_off at 402,290", game.Shot());
			game.Do("tap 764 156\nwait 0.3");
			Assert.DoesNotContain("sprite 4/exit", game.Shot());
			game.Do("tap 950 40\nwait 0.4\ntap 512 235\nwait 0.3");
			Assert.Contains("sprite 3/stage", game.Shot());
			Dealt(game);
			game.Do("tap 950 40\nwait 0.4\ntap 512 395\nwait 1");
			Assert.Contains("sprite 2/single_play", game.Shot());
		}
	}

	[Fact]
	public void TutorialHintsPointAtPlayableCardsAndTheDeck() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Eli");
			game.Do("tap 50 530\nwait 0.5\ntap 100 260");
			string shot = Dealt(game);
			int[] tops = Tops(shot);
			List<float> hinted = GameRun.Sprites(shot).Where(s => s.name == "3/touch" && s.y < 400).Select(s => s.x + 2).ToList();
			Assert.NotEmpty(hinted);
			Assert.Equal(Hand(shot).Where(c => Playable(c.Value, tops)).Select(c => c.Key).OrderBy(x => x), hinted.OrderBy(x => x));
			game.Do("tap " + (hinted[0] + 43) + " 515\nwait 0.6");
			Assert.Contains(GameRun.Sprites(game.Shot()), s => s.name == "3/touch" && s.x == 890 && s.y == 396);
		}
	}

	[Fact]
	public void HeartsComeBackWhenTheirTimerRunsOut() {
		using (Servers servers = new Servers()) {
			servers.game.Pages.StarSeconds = 1;
			GameRun game = GameRun.AtMenu(null, Account(servers, new Account { RID = 1, UDID = "fay", Name = "Fay", AC = 2 }));
			Stage(game, 2);
			game.Do("tap 950 40\nwait 0.4\ntap 512 395\nwait 1");
			string menu = game.Shot();
			Assert.Equal(4, GameRun.Sprites(menu).Count(s => s.name == "2/heart_full"));
			Assert.DoesNotContain("text \"MAX\"", menu);
			game.WaitFor("text \"MAX\"");
			Assert.Equal(5, GameRun.Sprites(game.Shot()).Count(s => s.name == "2/heart_full"));
		}
	}
}
