using System.Threading;
using GameServer;
using Xunit;

/// <summary>The server stand-in's pages and their bookkeeping, read back as the game reads them.</summary>
public class PageTests {
	static TextFile Ask(Pages pages, Session s, string url) {
		TextFile t = new TextFile(pages.Answer(s, url));
		t.readScene(1);
		return t;
	}

	[Fact]
	public void LogInKnowsTheDeviceAndResetWipesTheAccount() {
		Pages pages = new Pages();
		Session s = new Session { Country = "US" };
		TextFile t = Ask(pages, s, "ACC_LogIn.asp?UDID=dev1&TM=0&VN=1");
		Assert.Equal(1, t.getIntArg(0));
		t.readScene(2);
		Assert.Equal(new[] { 1, 5, -1 }, new[] { t.getIntArg(0), t.getIntArg(6), t.getIntArg(9) });
		Ask(pages, s, "INFO_Update.asp?Type=1&Param=" + TextFile.StringToBase64URLSafe("Zoe~"));
		Ask(pages, s, "INFO_Update.asp?Type=7&Param=30");
		Assert.Equal(1, Ask(pages, new Session(), "ACC_LogIn.asp?UDID=dev1").getIntArg(0));
		t = Ask(pages, new Session(), "ACC_LogIn.asp?UDID=dev1");
		t.readScene(2);
		Assert.Equal("Zoe~", t.readNextLine());
		Assert.Equal(30, t.getIntArg(3));
		t = Ask(pages, s, "ACC_LogIn.asp?RE=1&UDID=dev1");
		t.readScene(2);
		Assert.Equal(new[] { 1, 0 }, new[] { t.getIntArg(0), t.getIntArg(3) });
		Assert.Equal("", t.readNextLine());
		Assert.Equal(117, Ask(pages, new Session(), "INFO_Update.asp?Type=2").getIntArg(0));
	}

	[Fact]
	public void SpadesStagesAndPurchasesAreKept() {
		Pages pages = new Pages { StarSeconds = 0.3 };
		Session s = new Session();
		Ask(pages, s, "ACC_LogIn.asp?UDID=dev1");
		TextFile t = Ask(pages, s, "INFO_Update.asp?Type=3&Param=2&JK=10");
		Assert.Equal(new[] { 3, 0, 3 }, new[] { t.getIntArg(1), t.getIntArg(2), t.getIntArg(4) });
		Assert.True(t.getIntArg(5) > 0);
		Thread.Sleep(400);
		Assert.Equal(4, Ask(pages, s, "INFO_Update.asp?Type=2").getIntArg(4));
		Assert.Equal(20, Ask(pages, s, "INFO_Update.asp?Type=4&Param=20&Price=1100").getIntArg(3));
		Assert.Equal(19, Ask(pages, s, "INFO_Update.asp?Type=4&Param=-1&Price=0").getIntArg(3));
		Ask(pages, s, "INFO_Update.asp?Type=5&Param=1");
		t = Ask(pages, s, "INFO_Update.asp?Type=5&Param=2");
		t.readScene(2);
		Assert.Equal(new[] { 6L, 2L }, new[] { t.getLongArg(0), t.getLongArg(1) });
		Assert.Equal(3, pages.Accounts[0].Stage);
	}

	[Fact]
	public void AGameIsSettledOnceWithItsStakeAndRanksFollowDollars() {
		Pages pages = new Pages();
		Session a = new Session(), b = new Session();
		Ask(pages, a, "ACC_LogIn.asp?UDID=a");
		Ask(pages, b, "ACC_LogIn.asp?UDID=b");
		pages.Accounts[1].Dollars = 5;
		TextFile record = new TextFile(pages.NewGame(pages.Accounts[0], pages.Accounts[1], 10));
		record.readScene(1);
		int game = record.getIntArg(2);
		Assert.True(record.readScene(48));
		Assert.Equal(10, record.getIntArg(0));
		Assert.True(record.readNextScene() && record.readNextScene());
		Ask(pages, a, "GAME_Report.asp?N=2&R=" + game + "&P1=1");
		Ask(pages, b, "GAME_Report.asp?N=2&R=" + game + "&P1=-1");
		Assert.Equal(new[] { 1, 0, 10 }, new[] { pages.Accounts[0].Win, pages.Accounts[0].Lose, pages.Accounts[0].Dollars });
		Assert.Equal(new[] { 0, 1, 0 }, new[] { pages.Accounts[1].Win, pages.Accounts[1].Lose, pages.Accounts[1].Dollars });
		Ask(pages, b, "GAME_Report.asp?N=2&R=-1&P1=1&P3=1");
		Ask(pages, b, "GAME_Report.asp?N=2&R=-1&P1=-1&P3=1");
		Assert.Equal(new[] { 1, 2, 1 }, new[] { pages.Accounts[1].Win, pages.Accounts[1].Lose, pages.Accounts[1].Dollars });
		TextFile rank = Ask(pages, b, "Rank_Result.asp?S=0&L=100");
		rank.readScene(11);
		Assert.Equal(2, rank.getIntArg(0));
		Assert.True(rank.readNextScene());
		Assert.Equal(new[] { 1, 1, 10 }, new[] { rank.getIntArg(0), rank.getIntArg(1), rank.getIntArg(2) });
	}
}
