/*
 * Checks the engine's start: the logo scene gives way to MainGame on a tap or by itself, and the
 * Test scene loads a picture through a local web server set as the HTTP proxy.
 */
using System.Net;
using System.Net.Http;
using GameServer;
using Xunit;

public class EngineStartTests {
	[Fact]
	public void LogoLoadsMainGameOnATap() {
		GameRun game = new GameRun(null);
		GameRun.NoServer();
		Assert.Contains("scene=ElroroLogo", game.Do("wait 1\nshot"));
		Assert.Contains("scene=MainGame", game.Do("tap 500 300\nshot"));
	}

	[Fact]
	public void LogoLoadsMainGameByItselfAfterTenSeconds() {
		GameRun.NoServer();
		GameRun game = new GameRun(null);
		// Waiting 9.8 seconds stays short of the switch and 0.5 more passes it, so the scene
		// changes between 9.8 and 10.3 seconds.
		Assert.Contains("scene=ElroroLogo", game.Do("wait 9.8\nshot"));
		Assert.Contains("scene=MainGame", game.Do("wait 0.5\nshot"));
	}

	[Fact]
	public void TestSceneShowsTheDownloadedPictureOnSpace() {
		WebServer web = new WebServer(0);
		web.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + web.Port);
		try {
			GameRun game = new GameRun(null, "--scene", "Test");
			Assert.Contains("guitexture (none)", game.Do("wait 0.5\nshot"));
			game.Do("key Space");
			game.WaitFor("guitexture 13_00030.jpg 100x100");
		} finally {
			web.Stop();
		}
	}
}
