/*
 * Plays single-player stages from the main menu and checks the shots and the server's account
 * record: open stages, what a stage costs, card play on the piles, winning and losing, the in-game
 * menu, tutorial hints and heart refills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using Xunit;

public class SingleGameTests {
	/// <summary>Opens the stage from the main menu and waits until the cards are face up.</summary>
	static string Stage(GameRun game, int stage) {
		// Stages sit five to a row, 100 apart from x 312 and 110 apart from y 255; stage 7 gives
		// (7-1)%5 = 1 and (7-1)/5 = 1, so the tap lands at 412 365.
		game.Do("tap 360 540\nwait 0.4\ntap " + (312 + (stage - 1) % 5 * 100) + " " + (255 + (stage - 1) / 5 * 110));
		return Table.Dealt(game);
	}

	[Fact]
	public void StageSelectOpensTheOpenStagesAndCloses() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Ann");
			game.Do("tap 360 540\nwait 0.4");
			string popup = game.Shot();
			Assert.Contains("sprite 4/stage_1 ", popup);
			// Only stage 1 is open for a new account; 412 255 is stage 2, and tapping it leaves
			// the lock showing.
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
			// Kim has one star and one bought spade, with the next star an hour off, so the first
			// stage 2 costs the star, the second the spade, and a third try finds neither.
			Account a = new Account { RID = 1, UDID = "kim", Name = "Kim", AC = 2, Stars = 1, Purchased = 1, NextStar = DateTime.UtcNow.AddHours(1) };
			GameRun game = GameRun.AtMenu(null, servers.Device(a));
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
			// Seeding Random in this run's engine fixes the deal, so the same playable and
			// unplayable cards come up on every run.
			game.Invoke("UnityEngine.Random", "seed", 5);
			string shot = Stage(game, 1);
			int[] tops = Table.Tops(shot);
			KeyValuePair<float, int> good = Table.Hand(shot).First(c => Table.Playable(c.Value, tops));
			KeyValuePair<float, int> bad = Table.Hand(shot).First(c => !Table.Playable(c.Value, tops));

			// Hand keys are card x positions, and 43 is added to tap inside the card at row 515;
			// the wrong tap comes first, so the miss blocks the good tap 0.1 seconds later and the
			// piles stay unchanged.
			game.Do("tap " + (bad.Key + 43) + " 515\nwait 0.1\ntap " + (good.Key + 43) + " 515\nwait 0.1");
			shot = game.Shot();
			Assert.Contains("effect miss", shot);
			Assert.Equal(4, GameRun.Sprites(shot).Count(s => s.name == "5/back" && s.y == 450));
			Assert.Equal(tops, Table.Tops(shot));

			// Once the miss has passed, the good card reaches a pile and leaves its slot, and the
			// deck tap at 940 546 fills that slot again.
			game.Do("wait 0.6\ntap " + (good.Key + 43) + " 515\nwait 0.5");
			shot = game.Shot();
			Assert.Contains(good.Value, Table.Tops(shot));
			Assert.DoesNotContain(Table.Hand(shot), c => c.Key == good.Key);
			game.Do("tap 940 546\nwait 0.6");
			Assert.Contains(Table.Hand(game.Shot()), c => c.Key == good.Key);
		}
	}

	[Fact]
	public void WinningOpensTheNextStageAndLosingShowsTheLoss() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Cy");
			Stage(game, 1);
			Table.Play(0.3, game);
			string result = game.Shot();
			Assert.Contains("sprite 4/win", result);
			game.Do("wait 0.3");
			// Winning stage 1 sets AC to 2 and Purchased to 5 on the server, and the stage popup
			// then shows stage 2.
			game.Until(() => servers.game.Pages.Accounts[0].AC == 2);
			game.Until(() => servers.game.Pages.Accounts[0].Purchased == 5);
			game.Do("tap 487 410\nwait 1\ntap 360 540\nwait 0.4");
			Assert.Contains("sprite 4/stage_2 ", game.Shot());
			game.Do("tap 312 255");
			Stage(game, 1);
			Table.Play(6, game);
			Assert.Contains("sprite 4/lose", game.Shot());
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
			Table.Dealt(game);
			game.Do("tap 950 40\nwait 0.4\ntap 512 395\nwait 1");
			Assert.Contains("sprite 2/single_play", game.Shot());
		}
	}

	[Fact]
	public void TutorialHintsPointAtPlayableCardsAndTheDeck() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Eli");
			game.Do("tap 50 530\nwait 0.5");
			game.Invoke("UnityEngine.Random", "seed", 5);
			game.Do("tap 100 260");
			string shot = Table.Dealt(game);
			int[] tops = Table.Tops(shot);
			// Hint sprites above y 400 sit 2 left of their card, so x + 2 gives the card's hand
			// key for comparison with the playable cards.
			List<float> hinted = GameRun.Sprites(shot).Where(s => s.name == "3/touch" && s.y < 400).Select(s => s.x + 2).ToList();
			Assert.NotEmpty(hinted);
			Assert.Equal(Table.Hand(shot).Where(c => Table.Playable(c.Value, tops)).Select(c => c.Key).OrderBy(x => x), hinted.OrderBy(x => x));
			game.Do("tap " + (hinted[0] + 43) + " 515\nwait 0.6");
			Assert.Contains(GameRun.Sprites(game.Shot()), s => s.name == "3/touch" && s.x == 890 && s.y == 396);
		}
	}

	[Fact]
	public void HeartsComeBackWhenTheirTimerRunsOut() {
		using (Servers servers = new Servers()) {
			// A ten-second refill time lets the spent heart come back within the 40-second
			// WaitFor.
			servers.game.Pages.StarSeconds = 10;
			GameRun game = GameRun.AtMenu(null, servers.Device(new Account { RID = 1, UDID = "fay", Name = "Fay", AC = 2 }));
			Stage(game, 2);
			game.Do("tap 950 40\nwait 0.4\ntap 512 395");
			string menu = game.WaitFor("sprite 2/heart_empty");
			Assert.Equal(4, GameRun.Sprites(menu).Count(s => s.name == "2/heart_full"));
			Assert.DoesNotContain("text \"MAX\"", menu);
			game.WaitFor("text \"MAX\"", 40);
			Assert.Equal(5, GameRun.Sprites(game.Shot()).Count(s => s.name == "2/heart_full"));
		}
	}
}
