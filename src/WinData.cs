/// <summary>
/// Holds one evaluated win: chosen symbol, series length, ratio, total, bonus multiplier and
/// per-wheel pressed data. A fresh instance means no win (symbol -1, zeros, multiplier 1); CopyTo
/// overwrites the target's fields in place.
/// </summary>
public class WinData
{
	public int chosenSymbol;
	public int seriesLength;
	public double  winRatio;
	public int totalWin;
	public double bonuseMultiplier;
	public PressedWheelsData pressedWheelData;
	
	public WinData(int numberOfWheels)
	{
		pressedWheelData=new PressedWheelsData(numberOfWheels);
		chosenSymbol=-1;
		seriesLength=0;
		winRatio=0;
		totalWin=0;
		bonuseMultiplier=1;
	}
	
	public void  CopyTo(ref WinData awindata)
	{
		awindata.winRatio=winRatio;
		awindata.totalWin=totalWin;
		awindata.chosenSymbol=chosenSymbol;
		awindata.seriesLength=seriesLength;
		awindata.bonuseMultiplier=bonuseMultiplier;
		pressedWheelData.copyTo(awindata.pressedWheelData);
	}
}
