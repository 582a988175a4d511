/*
 * Opens the options panel from the main menu with a tap at 50 530 and checks each entry by a
 * player's taps: sound, credit, slide-out, reset, ID change, tutorial, Facebook login and a saved
 * sound setting.
 */
using System.Linq;
using Xunit;

public class OptionTests {
	static float PanelX(string shot) {
		// Takes the first option_back line and parses the text between " at " and the comma; for
		// "sprite 2/option_back at -150,0 ..." it gives -150, and First throws when the panel is
		// not drawn.
		string line = shot.Split('\n').First(l => l.Contains("sprite 2/option_back at "));
		return float.Parse(line.Split(new[] { " at " }, System.StringSplitOptions.None)[1].Split(',')[0]);
	}

	[Fact]
	public void PanelSlidesInTogglesSoundShowsTheCreditAndSlidesOut() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Ann");
			game.Do("tap 50 530\nwait 0.5");
			Assert.Equal(0, PanelX(game.Shot()));
			game.Do("tap 100 120\nwait 0.2");
			Assert.Contains("sprite 2/sound_off at 20,92", game.Shot());
			game.Do("tap 100 470\nwait 0.3");
			Assert.Contains("Version 1.00.06", game.Shot());
			game.Do("tap 510 410\nwait 0.3\ntap 600 300\nwait 0.2");
			float x = PanelX(game.Shot());
			// A tap outside the panel at 600 300 followed by 0.2 seconds catches it mid-slide,
			// strictly between 0 and -300; 0.5 seconds more takes it off the screen.
			Assert.True(x < 0 && x > -300, "half way out: " + x);
			game.Do("wait 0.5");
			Assert.DoesNotContain("option_back", game.Shot());
		}
	}

	[Fact]
	public void ResetAsksThenWipesTheAccountAndGoesBackToTheTitle() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Ben");
			game.Do("tap 50 530\nwait 0.5\ntap 100 330\nwait 0.3");
			Assert.Contains("initialize your game", game.Shot());
			game.Do("tap 600 410\nwait 0.3");
			Assert.Contains("sprite 1/title", game.Shot());
			game.Until(() => servers.game.Pages.Accounts[0].Name == "");
			Assert.Contains("text \"Touch ID Input\"", game.ToMenu());
		}
	}

	[Fact]
	public void IdChangeWithTenSpadesSendsTheNewIdAndLogsInAgain() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Cy");
			// The message is delivered as the device's Java side would deliver it, before the ID
			// change is asked for.
			game.Send("AndroidManager", "dighehsqjfdjTek", "0");
			game.Do("wait 0.3\ntap 50 530\nwait 0.5\ntap 100 400");
			game.WaitFor("text \"Touch ID Input\"");
			game.Do("wait 0.1\ntap 600 260\nwait 0.2\ntype Cyd\nwait 0.2\ntap 600 410\nwait 0.3");
			Assert.Contains("sprite 1/title", game.Shot());
			game.ToMenu();
			game.WaitFor("text \"Cyd\"");
			game.Until(() => servers.game.Pages.Accounts[0].Name == "Cyd");
			game.Until(() => servers.game.Pages.Accounts[0].Purchased == 15);
		}
	}

	[Fact]
	public void TutorialOpensTheFirstStageWithItsHints() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Dee");
			game.Do("tap 50 530\nwait 0.5\ntap 100 260");
			string stage = game.WaitFor("sprite 3/touch");
			Assert.Contains("sprite 3/bell_normal", stage);
		}
	}

	[Fact]
	public void FacebookLoginWaitsAndComingBackRebuildsTheMainMenu() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Eve");
			game.Do("tap 50 530\nwait 0.5\ntap 100 190\nwait 0.3");
			Assert.Contains("Connecting to server...", game.Shot());
			game.Do("pause\nresume\nwait 0.5");
			string menu = game.Shot();
			Assert.DoesNotContain("option_back", menu);
			Assert.Contains("sprite 2/option", menu);
			game.Do("tap 50 530\nwait 0.5\ntap 100 190\nwait 0.3\ntap 600 300\nwait 1");
			Assert.DoesNotContain("option_back", game.Shot());
		}
	}

	[Fact]
	public void SoundSettingSurvivesARestartOnceSaved() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Fay");
			// Escape on the menu ends the run, as quit shows; the second run on the same data
			// folder then finds the sound still off, so the setting was saved.
			game.Do("tap 50 530\nwait 0.5\ntap 100 120\nwait 0.3\nkey Escape");
			Assert.True(game.quit);
			GameRun again = GameRun.AtMenu(null, game.data);
			again.Do("tap 50 530\nwait 0.5");
			Assert.Contains("sprite 2/sound_off at 20,92", again.Shot());
		}
	}
}
