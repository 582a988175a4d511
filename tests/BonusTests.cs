/*
 * These tests check the daily bonus slot in the main game. A chosen Random seed makes the three
 * reels show either one symbol or mixed symbols. The test taps to spin and reads the reel sprites
 * from the screen shot. It then waits for the server account to be credited 10 times the
 * multiplier. A second run on the same data must not offer the bonus again.
 */
using System;
using System.Linq;
using Xunit;

public class BonusTests {
	/// <summary>A seed whose first three reel draws (1..100, bands 50/25/12/8/4/1) fall in the
	/// same band, or in different bands.</summary>
	static int Seed(bool triple) {
		int[] bands = { 50, 75, 87, 95, 99, 100 };
		for (int seed = 1; ; seed++) {
			System.Random r = new System.Random(seed);
			int[] band = new int[3];
			for (int i = 0; i < 3; i++) {
				int v = 1 + r.Next(100);
				band[i] = Array.FindIndex(bands, b => v <= b);
			}
			bool same = band[0] == band[1] && band[1] == band[2];
			if (same == triple && (!triple || band[0] > 0)) return seed;
		}
	}

	/// <summary>
	/// Keeps the shot's "sprite 6/x…" lines whose fourth word has a y coordinate within 20 of 320,
	/// the row of the reels. It returns their second words, such as "6/x25", joined by spaces.
	/// </summary>
	static string Reels(string shot) {
		return string.Join(" ", shot.Split('\n').Where(l => l.Contains("sprite 6/x")).Select(l => l.Trim().Split(' '))
			.Where(w => Math.Abs(float.Parse(w[3].Split(',')[1]) - 320) < 20).Select(w => w[1]));
	}

	static void Spin(Servers servers, bool triple, int[] multipliers) {
		GameRun game = new GameRun(null, "--scene", "MainGame", "--lang", "Japanese");
		game.Invoke("UnityEngine.Random", "seed", Seed(triple));
		game.WaitFor("sprite 6/bar_1");
		while (servers.game.Pages.Accounts.Count == 0) game.Do("wait 0.1");
		game.Do("wait 0.2\ntap 740 360");
		string result = game.WaitFor("sprite 6/result_back");
		string[] reels = Reels(result).Split(' ');
		Assert.Equal(3, reels.Length);
		// Substring(3) drops "6/x", so three "6/x25" sprites give a multiplier of 25; mixed
		// symbols count as 1.
		int mul = reels.Distinct().Count() == 1 ? int.Parse(reels[0].Substring(3)) : 1;
		Assert.Contains(mul, multipliers);
		game.Do("wait 0.5");
		game.Until(() => servers.game.Pages.Accounts.Last().Dollars == 10 * mul);
		game.Do("tap 300 200\nwait 0.3");
		Assert.DoesNotContain("sprite 6/", game.Shot());

		// game.data is the first run's data folder, so this run sees the bonus already taken
		// today.
		GameRun again = new GameRun(game.data, "--scene", "MainGame", "--lang", "Japanese");
		again.WaitFor("sprite 1/title");
		Assert.DoesNotContain("sprite 6/bar_1", again.Do("wait 1\nshot"));
	}

	[Fact]
	public void ThreeEqualSymbolsPayTheirMultiplierOnceADay() {
		using (Servers servers = new Servers()) Spin(servers, true, new[] { 3, 5, 10, 25, 100 });
	}

	[Fact]
	public void MixedSymbolsPayTen() {
		using (Servers servers = new Servers()) Spin(servers, false, new[] { 1 });
	}
}
