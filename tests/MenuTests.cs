/*
 * Drives MainGame from the title to the main menu against the local servers. Each test checks what
 * the server's account list holds, and what the menu shows, for a first login, ID registration,
 * ranking pages and recovery from a lost connection.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

public class MenuTests {
	static GameRun Start(string data = null) {
		return new GameRun(data, "--scene", "MainGame");
	}

	[Fact]
	public void TitleLogsInAsANewAccountAndATapOpensTheMainMenu() {
		using (Servers servers = new Servers()) {
			GameRun game = Start();
			string menu = game.ToMenu();
			Assert.Single(servers.game.Pages.Accounts);
			Assert.Contains("sprite 2/single_play", menu);
		}
	}

	[Fact]
	public void IdRegistrationSavesTheIdInTheGameAndOnTheServer() {
		using (Servers servers = new Servers()) {
			GameRun game = Start();
			Assert.Contains("text \"Touch ID Input\"", game.ToMenu());
			game.Do("tap 600 410\nwait 0.3");
			Assert.Contains("text \"ID not registered.", game.Shot());
			game.Do("tap 510 410\nwait 0.3\ntap 600 260\nwait 0.2");
			Assert.Contains("keyboard open", game.Shot());
			game.Do("wait 0.2\ntap 510 410");
			game.RegisterId("Alice");
			game.Until(() => servers.game.Pages.Accounts[0].Name == "Alice");

			// A second run on the same data folder stands for reopening the app on that device;
			// the account list still holding one entry shows it logged back in rather than
			// creating a new account.
			GameRun again = Start(game.data);
			again.ToMenu();
			again.WaitFor("text \"Alice\" at 764,96");
			Assert.Single(servers.game.Pages.Accounts);

			// MainApp and StageInfo instances come from the second run's own load context, and the
			// save-then-load round trip checks that a non-ASCII ID survives the saved data.
			dynamic app = again.Get("MainApp", "getInstance"), info = again.Get("StageInfo", "getInstance");
			info.SetMyID("Zoë");
			app.saveGameData();
			app.loadGameData();
			Assert.Equal("Zoë", info.getMyID());
		}
	}

	[Fact]
	public void MainMenuShowsTheAccountAndRanksEveryAccount() {
		using (Servers servers = new Servers()) {
			// A first run logs in an account of its own before Bob, so Bob's ranking has rows
			// besides his own.
			Start().ToMenu();
			GameRun game = GameRun.AtMenu("Bob");
			game.WaitFor("sprite elroro2013.jpg at 736,164");
			string menu = game.WaitFor("sprite 2/ranking_bar_mine");
			Assert.Equal(5, menu.Split('\n').Count(l => l.Contains("sprite 2/heart_full")));
			Assert.Contains("text \"MAX\"", menu);
			Assert.Contains("text \"Level 1\"", menu);
			Assert.Contains("sprite 12/0", menu);
			Assert.Equal(2, menu.Split('\n').Count(l => l.Contains("sprite 2/ranking_bar_other")));
			Assert.DoesNotContain("Receiving rank data", menu);
			Assert.Matches("text \"\\d+\\w+ left\" at [\\d.]+,54 [\\d.]+x16 ", menu);
			game.Do("tap 600 70\nwait 0.3");
			Assert.Contains("Chips will be reset every monday", game.Shot());
		}
	}

	[Fact]
	public void RankingPagesHoldFiftyRowsEachWithOnePairOfArrows() {
		using (Servers servers = new Servers()) {
			// Fifty extra accounts plus Bob make 51 rows, one more than a page of fifty, so page
			// two holds row 51; the taps go forward, back and forward again to check the arrows
			// after each turn.
			for (int i = 0; i < 50; i++) servers.game.Pages.Accounts.Add(new Account { RID = 100 + i, UDID = "u" + i, Name = "P" + i, Dollars = 1000 - i });
			GameRun game = GameRun.AtMenu("Bob");
			string page1 = game.WaitFor("sprite 2/right");
			Assert.DoesNotContain("sprite 2/left", page1);
			game.Do("tap 420 70\nwait 0.3\ntap 300 70\nwait 0.3\ntap 420 70\nwait 0.3");
			string page2 = game.Shot();
			Assert.Single(page2.Split('\n').Where(l => l.Contains("sprite 2/left")));
			Assert.DoesNotContain("sprite 2/right", page2);
			Assert.Contains("text \"51\"", page2);
		}
	}

	[Fact]
	public void LostServerOpensTheConnectionDialogAndRetryReconnects() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Bob");
			servers.game.Stop();
			game.WaitFor("text \"Connection Error.\"", 30);
			servers.Restart();
			// The LogIn count is taken before the retry tap, so the Until below only passes on a
			// login sent after the restart.
			int logins = Regex.Matches(game.Log, "NSceneKey ASP.LogIn").Count;
			game.Do("wait 0.1\ntap 600 410");
			game.Until(() => Regex.Matches(game.Log, "NSceneKey ASP.LogIn").Count > logins, 30);
			Assert.DoesNotContain("Connection Error.", game.WaitFor("sprite 2/ranking_bar_mine", 30));
			Assert.Single(servers.game.Pages.Accounts);
			Assert.Equal("Bob", servers.game.Pages.Accounts[0].Name);
		}
	}
}
