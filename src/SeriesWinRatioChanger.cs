/// <summary>
/// A SERIES_WIN_RATIO_CHANGER bonus that stores a series length and a multiplier exactly as given,
/// with no range applied to either value.
/// </summary>
public class SeriesWinRatioChanger : Bonus
{
    private int seriesLength;
    private float multiplier;


    public SeriesWinRatioChanger(int aSeriesLength, float aMultiplier)
        : base(BONUS_KIND.SERIES_WIN_RATIO_CHANGER)
    {
        seriesLength = aSeriesLength;
        multiplier = aMultiplier;
    }

    public int SeriesLength
    {
        get { return seriesLength; }
        set { seriesLength = value; }
    }

    public float Multiplier
    {
        get { return multiplier; }
        set { multiplier = value; }
    }
}
