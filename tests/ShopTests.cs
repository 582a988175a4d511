/*
 * Walks the shop from the main menu: canceling a price question, a purchase with no paid answer,
 * and one confirmed by a device message, checking the server's Purchased count each time.
 */
using System;
using System.Linq;
using Xunit;

public class ShopTests {
	[Fact]
	public void UnpaidPurchaseCreditsNothingAndOnlyAPaidAnswerAddsSpades() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Gus");
			game.Do("tap 830 540\nwait 0.3");
			Assert.Equal(4, game.Shot().Split('\n').Count(l => l.Contains("sprite 4/cash_")));
			game.Do("tap 582 270\nwait 0.3");
			string ask = game.Shot();
			Assert.Contains("Will you recharge 80 Spade?", ask);
			Assert.Contains("$2.99", ask);
			game.Do("tap 430 410\nwait 0.3");
			Assert.DoesNotContain("Will you recharge", game.Shot());

			// The purchase is confirmed here but no paid answer comes, so deck_alarm shows and
			// Purchased stays 0.
			game.Do("tap 830 540\nwait 0.3\ntap 330 270\nwait 0.3\ntap 600 410\nwait 0.2");
			Assert.Contains("effect deck_alarm", game.Shot());
			game.Do("tap 50 530\nwait 1.2");
			string after = game.Shot();
			Assert.DoesNotContain("Will you recharge", after);
			Assert.DoesNotContain("option_back", after);
			Assert.Equal(0, servers.game.Pages.Accounts[0].Purchased);

			game.Do("tap 830 540\nwait 0.3\ntap 456 270\nwait 0.3\ntap 600 410\nwait 0.1");
			// Purchased reaches 50 only after this message with "1" arrives.
			game.Send("AndroidManager", "dighehsqjfdjTek", "1");
			game.Do("wait 0.5");
			game.Until(() => servers.game.Pages.Accounts[0].Purchased == 50);
			Assert.Contains("sprite 12/5", game.Shot());

			game.Do("wait 1\ntap 830 540\nwait 0.3\ntap 760 155\nwait 0.3");
			Assert.DoesNotContain("sprite 4/cash_", game.Shot());
		}
	}

	[Fact]
	public void TooFewSpadesForAnIdChangeLeadToTheShop() {
		using (Servers servers = new Servers()) {
			GameRun game = GameRun.AtMenu("Hal");
			// Hal has too few spades for the ID change, and answering 430 410 opens the shop
			// instead.
			game.Do("tap 50 530\nwait 0.5\ntap 100 400\nwait 0.3");
			Assert.Contains("Spade is low", game.Shot());
			game.Do("tap 430 410\nwait 0.5");
			Assert.Contains("sprite 4/cash_10", game.Shot());
		}
	}
}
