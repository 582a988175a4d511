using System.Collections.Generic;

/// <summary>
/// The two centre piles of the card game. A card put on a pile becomes its top, the only card of
/// it that shows. When no one can play, the top cards slide off (card state 3); draw() answers true
/// on the frame that move ends, and the piles are then emptied.
/// </summary>
public class Floor {
	private List<Card>[] pile = { new List<Card>(), new List<Card>() };
	private int nMyIndex;
	private bool bBack;
	private bool bOpenCardEmpty;

	public Floor(int nMyIndex) {
		this.nMyIndex = nMyIndex;
	}

	public void AddCard(int nIndex, Card card) {
		card.setCenterPlace(nIndex);
		card.SetBack(bBack);
		if (pile[nIndex].Count > 0) {
			Card under = pile[nIndex][pile[nIndex].Count - 1];
			under.SetBack(false);
			under.img.hide();
		}
		pile[nIndex].Add(card);
	}

	/// <summary>The rank of the pile's top card, 0 when the pile is empty.</summary>
	public int GetCardNumber(int nIndex) {
		return pile[nIndex].Count > 0 ? pile[nIndex][pile[nIndex].Count - 1].idx : 0;
	}

	public bool draw() {
		bool bCleared = false;
		for (int i = 0; i < 2; i++) {
			if (pile[i].Count == 0) continue;
			Card top = pile[i][pile[i].Count - 1];
			bool bMoving = top.nState == 3;
			top.img.setZ(3f);
			if (top.draw() && bMoving) bCleared = true;
		}
		return bCleared;
	}

	public void SetCardState(int nState) {
		for (int i = 0; i < 2; i++) {
			if (pile[i].Count > 0) pile[i][pile[i].Count - 1].setState(nState);
		}
	}

	public void DeleteCard() {
		for (int i = 0; i < 2; i++) {
			foreach (Card card in pile[i]) card.destroy();
			pile[i].Clear();
		}
	}

	public void setBack(bool bBack) {
		this.bBack = bBack;
		for (int i = 0; i < 2; i++) {
			foreach (Card card in pile[i]) card.SetBack(bBack);
		}
	}

	public void SetOpenCardEmpty(bool bEmpty) {
		bOpenCardEmpty = bEmpty;
	}

	public void destroy() {
		DeleteCard();
	}
}
