/*
 * These tests check the card rules of the single game. The constructor taps from the menu into a
 * game and keeps its controller as a dynamic object. Each test then sets up the two centre piles
 * and the players' open cards itself, and calls the game's own checks on them. CheckFloor gives
 * the pile a card may go on, 0 or 1, and 2 when it fits neither.
 */
using Xunit;

/// <summary>The single game's rules, called on the running game as its own code calls them.</summary>
public class CardRuleTests : System.IDisposable {
	readonly Servers servers = new Servers();
	readonly GameRun game;
	readonly dynamic play;

	public CardRuleTests() {
		game = GameRun.AtMenu("Rae");
		game.Do("tap 360 540\nwait 0.4\ntap 312 255\nwait 3");
		play = game.Get("MainApp", "getInstance").ctrlSingleGame;
	}

	public void Dispose() {
		servers.Dispose();
	}

	dynamic Card(int rank) {
		return game.New("Card", rank, 0, 0, false, 0, 731, 0);
	}

	/// <summary>
	/// Empties both piles and then lays one top card on each; a rank of 0 leaves that pile empty.
	/// </summary>
	void Piles(int top0, int top1) {
		play.m_pFloor.DeleteCard();
		if (top0 > 0) play.m_pFloor.AddCard(0, Card(top0));
		if (top1 > 0) play.m_pFloor.AddCard(1, Card(top1));
	}

	/// <summary>
	/// Replaces all four open cards of the player and destroys the old ones first, so ranks needs
	/// at least four entries.
	/// </summary>
	void Hand(int player, params int[] ranks) {
		for (int i = 0; i < 4; i++) {
			play.m_pPlayer[player].m_pOpenCard[i].destroy();
			play.m_pPlayer[player].m_pOpenCard[i] = Card(ranks[i]);
		}
	}

	[Fact]
	public void ACardGoesOnAPileOneAboveOrBelowKingAndAceAdjacent() {
		Piles(5, 9);
		// With piles 5 and 9, a 7 is two away from both and gets 2; a 4 fits only the 5, so it
		// gets 0 whatever side it is asked for.
		Assert.Equal(new[] { 0, 1, 0, 2 }, new int[] { play.CheckFloor(6, 0), play.CheckFloor(8, 1), play.CheckFloor(4, 1), play.CheckFloor(7, 0) });
		Piles(13, 9);
		Assert.Equal(0, (int)play.CheckFloor(1, 1));
		Piles(1, 9);
		Assert.Equal(0, (int)play.CheckFloor(13, 0));
	}

	[Fact]
	public void WithAnEmptyPileEachSidePlaysOnlyOnItsOwn() {
		Piles(0, 0);
		Assert.Equal(new[] { 0, 1 }, new int[] { play.CheckFloor(7, 0), play.CheckFloor(7, 1) });
		Piles(0, 5);
		Assert.Equal(new[] { 0, 2, 1 }, new int[] { play.CheckFloor(7, 0), play.CheckFloor(7, 1), play.CheckFloor(6, 1) });
	}

	[Fact]
	public void AStuckBoardIsClearedAndPlayStartsAgainOnEmptyPiles() {
		// Every card in both hands is a 7, which fits neither an ace nor a king. Player 1's 2
		// first keeps the board open by fitting the ace.
		Hand(0, 7, 7, 7, 7);
		Hand(1, 7, 7, 7, 2);
		Piles(1, 13);
		Assert.False((bool)play.IsCheckNoCorrectCard());
		Hand(1, 7, 7, 7, 7);
		Assert.True((bool)play.IsCheckNoCorrectCard());
		// State 3 together with the wait should empty both piles and restart play, so a 7 then
		// fits its own side's empty pile again.
		play.m_pFloor.SetCardState(3);
		game.Do("wait 0.6");
		Assert.Equal(new[] { 0, 0 }, new int[] { play.m_pFloor.GetCardNumber(0), play.m_pFloor.GetCardNumber(1) });
		Assert.Contains("effect ready_start2", game.Shot());
		Assert.Equal(new[] { 0, 1 }, new int[] { play.CheckFloor(7, 0), play.CheckFloor(7, 1) });
	}

	[Fact]
	public void TheComputerPlaysItsFirstCardThatFits() {
		Hand(1, 7, 7, 4, 6);
		Piles(5, 11);
		play.ComputerAICheck();
		dynamic put = play.m_pPlayer[1].GetPutCard();
		// Of 7, 7, 4 and 6, both the 4 and the 6 fit the 5, but the 4 comes first (hand index 2),
		// so it is chosen for pile 0.
		Assert.Equal(new[] { 2, 2, 0 }, new int[] { put.m_nHandCard, put.nState, put.nCenterPlace });
	}

	[Fact]
	public void StagesOpenUpToTenAndTheComputerSpeedsUp() {
		dynamic stages = game.Get("StageInfo", "getInstance");
		// Two increments from 9 must stop at 10, and the computer's time must fall strictly with
		// each stage from 1 to 10.
		stages.SetStage(9);
		stages.IncrementStage();
		stages.IncrementStage();
		Assert.Equal(10, (int)stages.GetStage());
		float last = float.MaxValue;
		for (int s = 1; s <= 10; s++) {
			stages.SetNowStage(s);
			Assert.True((float)stages.GetAiTime() < last);
			last = stages.GetAiTime();
		}
	}
}
