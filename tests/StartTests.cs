/*
 * Starts the game without a server and drives it with GameRun scripts of waits, taps and shots. In
 * English the title shows with a connection error dialog, which one tap closes until it returns
 * and another tap quits. In Korean two agreements come first, and a run on the first run's data
 * skips them.
 */
using Xunit;

public class StartTests {
	[Fact]
	public void EnglishStartShowsTheTitleAndTheConnectionFailDialog() {
		GameRun.NoServer();
		GameRun game = new GameRun(null, "--scene", "MainGame", "--lang", "English");
		string shot = game.Do("wait 0.3\nshot");
		Assert.Contains("sprite 1/title", shot);
		Assert.Contains("effect fire", shot);
		game.WaitFor("text \"Connection Error.\"");
		Assert.Contains("text \"Quit\"", game.Shot());
		game.Do("wait 0.1\ntap 600 410");
		Assert.DoesNotContain("Connection Error.", game.Do("wait 0.2\nshot"));
		game.WaitFor("text \"Connection Error.\"");
		game.Do("wait 0.1\ntap 420 410\nwait 0.1");
		Assert.True(game.quit);
	}

	[Fact]
	public void KoreanStartAsksForBothAgreementsOnce() {
		GameRun.NoServer();
		GameRun game = new GameRun(null, "--scene", "MainGame", "--lang", "Korean");
		Assert.Contains("sprite 22/Default", game.Do("wait 1\nshot"));
		string terms = game.Do("wait 2.5\nshot");
		Assert.Contains("sprite 22/check_ko", terms);
		Assert.Contains("label \"서비스 이용약관", terms);
		Assert.Contains("label \"개인정보 취급방침", terms);
		game.Do("tap 55 450\ntap 820 540\nwait 0.3");
		Assert.Contains("text \"OK\"", game.Shot());
		game.Do("tap 510 410\nwait 0.3\ntap 550 450\ntap 820 540\nwait 0.3");
		Assert.Contains("sprite 1/title", game.Shot());

		// Reusing the first run's data shows the title where the terms appeared before.
		GameRun again = new GameRun(game.data, "--scene", "MainGame", "--lang", "Korean");
		Assert.Contains("sprite 1/title", again.Do("wait 3.5\nshot"));
	}
}
