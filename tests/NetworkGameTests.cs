/*
 * Runs two or more players against each other through the local session server, stepping them
 * together and comparing their screens: matching by stake, the same deal and moves on both, the
 * stake and records after a result, rematches, forfeits and the computer opponent. Server records
 * are polled with Until, since the server answers in real time.
 */
using System;
using System.Linq;
using GameServer;
using Xunit;

public class NetworkGameTests {
	/// <summary>Runs both until their piles agree, as they must once the messages have come.</summary>
	static void Agree(GameRun a, GameRun b) {
		// At most 30 steps of 0.1 seconds, so about three seconds; the Assert after the loop then
		// reports both piles if they still differ.
		for (int i = 0; i < 30 && !Table.Tops(a.Shot()).SequenceEqual(Table.Tops(b.Shot())); i++) Table.Step(0.1, a, b);
		Assert.Equal(Table.Tops(a.Shot()), Table.Tops(b.Shot()));
	}

	static Account Record(Servers servers, string name) {
		return servers.game.Pages.Accounts.Find(x => x.Name == name);
	}

	[Fact]
	public void PlayersWithTheSameStakeAreMatchedAndSeeEachOther() {
		using (Servers servers = new Servers()) {
			GameRun beginner = GameRun.AtMenu("Cub");
			// Cub is a new account and is turned away; the other players come from Player, whose
			// accounts have stage 2 open and 100 dollars.
			beginner.Do("tap 658 544\nwait 0.3");
			Assert.Contains("You can't play the Network", beginner.Shot());

			GameRun a = servers.Player(1, "Amy"), b = servers.Player(2, "Ben"), c = servers.Player(3, "Cal");
			c.Do("tap 658 544\nwait 0.3");
			Assert.Contains("Finding opponent", c.Shot());
			c.Do("wait 0.1\ntap 510 410");
			c.Until(() => !c.Shot().Contains("Finding opponent"));

			// Amy and Ben make the same 515 540 tap before network play; Amy waits 1.2 seconds
			// first so her search timer reads 00:01 before Ben joins.
			a.Do("tap 515 540\nwait 0.1\ntap 658 544\nwait 1.2");
			Assert.Contains("00:01", a.Shot());
			b.Do("tap 515 540\nwait 0.1\ntap 658 544");
			string table = Table.Dealt(a, b);
			Assert.Contains("text \"Ben\"", table);
			Assert.Contains("text \"Level 1\"", table);
			Assert.Equal(10, (int)a.Get("CtrlNetworkGame", "nRoomBetting"));
			a.WaitFor("sprite elroro2013.jpg at 96,120");
			Assert.DoesNotContain("sprite 3/bell", c.Shot());
		}
	}

	[Fact]
	public void BothScreensShowTheSameDealAndEveryMove() {
		using (Servers servers = new Servers()) {
			GameRun a = servers.Player(1, "Amy"), b = servers.Player(2, "Ben");
			Table.Match(0, a, b);
			string sa = a.Shot(), sb = b.Shot();
			Assert.Equal(Table.Tops(sa), Table.Tops(sb));
			// Gives the names of the cards in one row at height y on layer 2, left to right; a's
			// bottom row at 450 must match b's top row at 20 and the other way round.
			Func<string, float, string[]> row = (s, y) => GameRun.Sprites(s).Where(p => p.y == y && p.z == 2).OrderBy(p => p.x).Select(p => p.name).ToArray();
			Assert.Equal(row(sa, 450), row(sb, 20));
			Assert.Equal(row(sa, 20), row(sb, 450));

			// Nine seconds with no move leave the piles as dealt; one-second steps then run until
			// a's piles change without any move, and Agree checks that b reaches the same piles.
			Table.Step(9, a, b);
			Assert.Equal(Table.Tops(sa), Table.Tops(a.Shot()));
			a.Until(() => { Table.Step(1, a, b); return !Table.Tops(sa).SequenceEqual(Table.Tops(a.Shot())); });
			Agree(a, b);
			Assert.NotEqual(Table.Tops(sa), Table.Tops(a.Shot()));

			Table.Move(a);
			Table.Step(1, a, b);
			Agree(a, b);
			Assert.Equal(row(a.Shot(), 450), row(b.Shot(), 20));
		}
	}

	[Fact]
	public void AMoveWhileTheOtherScreenStillRestartsThePilesIsAppliedOnBoth() {
		using (Servers servers = new Servers()) {
			GameRun a = servers.Player(1, "Amy"), b = servers.Player(2, "Ben");
			Table.Match(0, a, b);
			// a is stepped alone in 0.04-second steps until its ready_start2 effect ends, while b
			// still shows it, so a's move reaches b during that effect.
			Table.PlayUntil("effect ready_start2", 0.1, a, b);
			while (a.Shot().Contains("effect ready_start2")) Table.Step(0.04, a);
			Table.Move(a);
			Table.Step(0.1, a);
			Assert.Contains("effect ready_start2", b.Shot());
			Agree(a, b);
			Table.Play(0.3, a, b);
			Assert.True(a.Shot().Contains("sprite 4/win") != b.Shot().Contains("sprite 4/win"));
		}
	}

	[Fact]
	public void TheResultMovesTheStakeAndIsRecorded() {
		using (Servers servers = new Servers()) {
			GameRun a = servers.Player(1, "Amy"), b = servers.Player(2, "Ben");
			Table.Match(1, a, b);
			long beforeA = a.Get("MainApp", "getInstance").nDiamondCount, beforeB = b.Get("MainApp", "getInstance").nDiamondCount;
			Table.Play(0.3, a, b);
			bool aWon = a.Shot().Contains("sprite 4/win");
			GameRun winner = aWon ? a : b, loser = aWon ? b : a;
			long before = aWon ? beforeA : beforeB, loserBefore = aWon ? beforeB : beforeA;
			Assert.Contains("sprite 4/lose", loser.Shot());
			Assert.Equal(before + 10, (long)winner.Get("MainApp", "getInstance").nDiamondCount);
			Assert.Equal(loserBefore - 10, (long)loser.Get("MainApp", "getInstance").nDiamondCount);
			Table.Step(0.5, a, b);
			winner.Do("tap 362 410");
			loser.Do("tap 362 410");
			Table.Step(1, a, b);
			// Accounts 0 and 1 are Amy and Ben in the order Player added them, so aWon picks which
			// record is the winner's.
			Account w = servers.game.Pages.Accounts[aWon ? 0 : 1], l = servers.game.Pages.Accounts[aWon ? 1 : 0];
			winner.Until(() => w.Win == 1);
			Assert.Equal(new[] { 1, 0, (int)before + 10 }, new[] { w.Win, w.Lose, w.Dollars });
			Assert.Equal(new[] { 0, 1, (int)loserBefore - 10 }, new[] { l.Win, l.Lose, l.Dollars });
			winner.WaitFor("text \"" + (before + 10) + "\"");
		}
	}

	[Fact]
	public void ARematchByBothDealsAgainAndADeclineSendsBothToTheMenu() {
		using (Servers servers = new Servers()) {
			GameRun a = servers.Player(1, "Amy"), b = servers.Player(2, "Ben");
			Table.Match(0, a, b);
			Table.PlayUntil("sprite 3/push", 0.3, a, b);
			a.Do("tap 150 480");
			b.Do("tap 150 480");
			for (int i = 0; i < 50 && !(a.Shot().Contains("sprite 4/result") && b.Shot().Contains("sprite 4/result")); i++) Table.Step(0.1, a, b);
			Table.Step(0.5, a, b);
			GameRun first = a.Shot().Contains("sprite 4/win") ? a : b;
			// a asks for a rematch and b accepts at 600 410; after the second game the loser asks
			// and the winner declines at 430 410, and the loser may first have to dismiss the
			// notice that the opponent left.
			a.Do("tap 612 410");
			Table.Step(0.5, a, b);
			Assert.Contains("requested a rematch", b.Shot());
			b.Do("tap 600 410");
			Table.Dealt(a, b);
			Assert.Equal(Table.Tops(a.Shot()), Table.Tops(b.Shot()));

			Table.Play(0.3, a, b);
			Table.Step(1, a, b);
			GameRun winner = a.Shot().Contains("sprite 4/win") ? a : b, loser = winner == a ? b : a;
			loser.Do("tap 612 410");
			Table.Step(0.5, a, b);
			winner.Do("tap 430 410");
			for (int i = 0; i < 20 && !loser.Shot().Contains("sprite 2/network_play"); i++) {
				Table.Step(0.5, a, b);
				if (loser.Shot().Contains("Opponent was out of the room.")) loser.Do("tap 510 410");
			}
			Assert.Contains("sprite 2/network_play", a.Shot());
			Assert.Contains("sprite 2/network_play", b.Shot());
			Account amy = Record(servers, "Amy"), ben = Record(servers, "Ben");
			a.Until(() => amy.Win + amy.Lose == 2 && ben.Win + ben.Lose == 2);
			// Amy's wins add up over both games; for example, Amy winning the first and losing the
			// second gives 1 win and 1 loss each for Amy and Ben.
			int amyWins = (first == a ? 1 : 0) + (winner == a ? 1 : 0);
			Assert.Equal(new[] { amyWins, 2 - amyWins, 2 - amyWins, amyWins }, new[] { amy.Win, amy.Lose, ben.Win, ben.Lose });
		}
	}

	[Fact]
	public void WithoutASpadeARematchLeavesTheRoom() {
		using (Servers servers = new Servers()) {
			// Amy has one star, with the next an hour away, and no Purchased count, so her rematch
			// request meets the low-spade notice and then leaves the room.
			GameRun a = GameRun.AtMenu(null, servers.Device(new Account { RID = 1, UDID = "amy", Name = "Amy", AC = 2, Stars = 1, NextStar = DateTime.UtcNow.AddHours(1) }));
			GameRun b = servers.Player(2, "Ben");
			Table.Match(0, a, b);
			Table.Play(0.3, a, b);
			Table.Step(1, a, b);
			a.Do("tap 612 410");
			Table.Step(0.5, a, b);
			Assert.Contains("Spade is low.", a.Shot());
			a.Do("tap 510 410");
			Table.Step(1, a, b);
			Assert.Contains("sprite 2/network_play", a.Shot());
		}
	}

	[Fact]
	public void WhoLeavesLosesByForfeit() {
		using (Servers servers = new Servers()) {
			GameRun a = servers.Player(1, "Amy"), b = servers.Player(2, "Ben"), c = servers.Player(3, "Cal"), d = servers.Player(4, "Dan");
			Table.Match(0, a, b);
			Table.Step(0.5, a, b);
			// Three ways of leaving are tried: giving up through the in-game menu, Cal's run
			// quitting on pause, and Amy's session disconnecting; each time the other player wins.
			a.Do("tap 950 40\nwait 0.4\ntap 512 355");
			a.WaitFor("sprite 2/network_play");
			Assert.Contains("sprite 4/win", b.WaitFor("Opponent was treated to give up."));

			Table.Match(0, c, d);
			c.Do("pause");
			Assert.True(c.quit);
			d.WaitFor("sprite 4/win");

			b.Do("tap 487 410");
			Table.Step(1, a, b);
			Table.Match(0, b, a);
			Table.Step(0.5, a, b);
			a.Get("MainApp", "net").Disconnect();
			b.WaitFor("sprite 4/win");
			b.Do("tap 487 410");
			Account amy = Record(servers, "Amy"), ben = Record(servers, "Ben");
			b.Until(() => ben.Win + ben.Lose == 2);
			Assert.Equal(new[] { 0, 2, 2, 0 }, new[] { amy.Win, amy.Lose, ben.Win, ben.Lose });
		}
	}

	[Fact]
	public void AlonePlayersMeetTheComputerAfterTwentyTries() {
		using (Servers servers = new Servers()) {
			GameRun a = servers.Player(1, "Amy");
			a.Do("tap 658 544");
			// After 18 seconds alone the search is still showing; Dealt then waits for the table,
			// where the opponent's name is the entry of strAiName at getAiIndex.
			Table.Step(18, a);
			Assert.Contains("Finding opponent", a.Shot());
			string table = Table.Dealt(a);
			int ai = (int)a.Get("PacketSyncInfo", "getInstance").getAiIndex();
			Assert.Contains("text \"" + a.Get("def", "strAiName")[ai] + "\"", table);
			Table.Play(0.3, a);
			a.Do("tap 612 410");
			Table.Dealt(a);
			Assert.DoesNotContain("sprite 4/result", a.Shot());
		}
	}
}
