/*
 * This test sends the device messages that the Android side would send to the AndroidManager
 * object. It checks the bonus dialogs on screen, the purchase count on the server and the log. It
 * also requires that no message causes an error line; the stub Debug.LogError starts those lines
 * with "ERROR".
 */
using Xunit;

public class DeviceTests {
	[Fact]
	public void DeviceMessagesDoWhatTheGameSays() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Ivy");
			game.Send("AndroidManager", "TapJoyResult", "3");
			game.Do("wait 0.3");
			Assert.Contains("You've got3Spade bonus.", game.Shot());
			// The tap closes the bonus dialog, so the next message's dialog can be seen on its
			// own.
			game.Do("tap 510 410\nwait 0.3");
			game.Send("AndroidManager", "MeTapsResult", "4");
			game.Do("wait 0.3");
			Assert.Contains("You've got4Spade bonus.", game.Shot());
			game.Do("tap 510 410\nwait 0.3");
			game.Send("AndroidManager", "TapJoyEarn", "7");
			game.Send("AndroidManager", "FB_reward", "");
			game.Send("AndroidManager", "FB_reward", "");
			game.Do("wait 0.5");
			game.Until(() => servers.game.Pages.Accounts[0].Purchased == 12);
			Assert.Contains("sprite 12/2", game.Shot());
			// Split gives one more piece than there are "MYPID" entries in the log, so the check
			// below needs exactly one new entry from showLoadMyphoto.
			int photos = game.Log.Split("MYPID").Length;
			game.Send("AndroidManager", "showLoadMyphoto", "");
			game.Send("AndroidManager", "pauseCall", "");
			game.Send("AndroidManager", "AndroidLog", "hello");
			game.Do("wait 0.3");
			Assert.Equal(photos + 1, game.Log.Split("MYPID").Length);
			Assert.DoesNotContain("ERROR", game.Log);
		}
	}
}
