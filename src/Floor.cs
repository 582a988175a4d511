/// <summary>
/// The two centre piles of the card game.
/// </summary>
public class Floor {
	public Floor(int nMyIndex) {
	}

	public void AddCard(int nIndex, Card card) {
	}

	public int GetCardNumber(int nIndex) {
		return 0;
	}

	public bool draw() {
		return false;
	}

	public void DeleteCard() {
	}

	public void SetCardState(int nState) {
	}

	public void SetOpenCardEmpty(bool bEmpty) {
	}

	public void setBack(bool bBack) {
	}

	public void destroy() {
	}
}
