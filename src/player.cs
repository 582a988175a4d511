/// <summary>
/// A player's account as the server reports it.
/// </summary>
public class player {
	public string UUID = string.Empty;
	public string Name = string.Empty;
	public int RID;
	public int RP;
	public int LC;
	public int Victory;
	public int Win;
	public int Lose;
	public int Purchased;
	public int UsedStar;
}
