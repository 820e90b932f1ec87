/// <summary>
/// What one round ended with: the best and the chosen line, the bet, the seconds taken to choose
/// and the coins won. best and chosen start as empty lines of five wheels, so the data can be read
/// before any round is played.
/// </summary>
public class FinishedRoundData
{
	public WinData best = new WinData(5);
	public WinData chosen = new WinData(5);
	public int betValue;
	public float time;
	public int actualWin;
}
