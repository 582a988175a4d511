/*
 * Calls the network game's rule methods directly on two matched runs through dynamic reflection,
 * checking who is room master, which result counts, that a deal that cannot fit ends, and that a
 * match with no dialog open still starts.
 */
using System.Threading.Tasks;
using GameServer;
using Xunit;

/// <summary>The network game's rules, called on the running games as their own code calls them.</summary>
public class NetRuleTests {
	static dynamic Card(GameRun game, int rank) {
		return game.New("Card", rank, 0, 0, false, 0, 731, 0);
	}

	[Fact]
	public void TheLargerRidIsRoomMasterAndTheFirstResultWins() {
		using (Servers servers = new Servers()) {
			GameRun a = servers.Player(1, "Amy"), b = servers.Player(2, "Ben");
			Table.Match(0, a, b);
			dynamic ga = a.Get("MainApp", "getInstance").ctrlNetworkGame, gb = b.Get("MainApp", "getInstance").ctrlNetworkGame;
			Assert.Equal(new[] { false, true }, new bool[] { ga.m_bRoomMaster, gb.m_bRoomMaster });
			Assert.Equal(new[] { 1, 0 }, new int[] { ga.GetPlayerMyIndex(), gb.GetPlayerMyIndex() });

			// Two results arrive, naming player 2 and then player 1; the win ID stays 2 and Amy
			// (RID 1) has not won, so the first result is the one kept.
			foreach (int winner in new[] { 2, 1 }) {
				dynamic result = a.New("csNetwork+typeNotify");
				result.nNotifyType = 5;
				result.nParam1 = winner;
				ga.OnNetMessage(result);
			}
			Assert.False((bool)ga.m_bMyWin);
			Assert.Equal(2, (int)a.Get("PacketSyncInfo", "getInstance").getWinID());
		}
	}

	[Fact]
	public void DealingFromDecksThatNeverFitEnds() {
		using (Servers servers = new Servers()) {
			GameRun a = servers.Player(1, "Amy"), b = servers.Player(2, "Ben");
			Table.Match(0, a, b);
			dynamic game = a.Get("MainApp", "getInstance").ctrlNetworkGame;
			game.m_pFloor.DeleteCard();
			for (int p = 0; p < 2; p++) {
				for (int i = 0; i < 4; i++) game.m_pPlayer[p].m_pOpenCard[i] = Card(a, 7);
				game.m_pPlayer[p].m_pCloseCard.Clear();
				game.m_pPlayer[p].m_pCloseCard.Add(Card(a, 1));
			}
			// Every open card is a 7 and each closed pile holds a single 1, which is the deck the
			// test name calls one that never fits; running AddFloorCard in a Task with a
			// five-second Wait turns an endless loop into a failure instead of a hang.
			Assert.True(Task.Run(() => { game.AddFloorCard(); }).Wait(5000));
			Assert.Equal(new[] { 1, 1 }, new int[] { game.m_pFloor.GetCardNumber(0), game.m_pFloor.GetCardNumber(1) });
		}
	}

	[Fact]
	public void AMatchArrivingWithNoDialogOpenStillStartsTheGame() {
		using (Servers servers = new Servers()) {
			GameRun a = servers.Player(1, "Amy");
			dynamic app = a.Get("MainApp", "getInstance");
			dynamic other = a.New("player");
			other.RID = 9;
			other.Name = "Zed";
			app.OnNetwork_FindMatch(other, a.Get("MainApp", "my"));
			a.Do("wait 0.5");
			Assert.Contains("sprite 1/game_back", a.Shot());
		}
	}
}
