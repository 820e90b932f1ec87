/// <summary>
/// Looks up payout ratios from two tables, each with one row per symbol type and five columns for
/// series lengths 1 to 5. One table holds fixed base ratios and the other holds bonus multipliers,
/// which start at 1. Both getters read column seriesLength-1 and return 0 for a length outside 1..5
/// or a symbol out of range. insertBonus multiplies a fruit's whole row or a length's whole column,
/// so repeated bonuses compound: two 1.1 multipliers give 1.21. The reset puts every multiplier
/// back to 1. Rows 0 to 6 of the base table are filled by hand, so at least seven symbol types are
/// needed.
/// </summary>
public class WinRatioLogic
{
    private double[][] bonusMultiplierWinRatioTable;
    private double[][] InitialWinRatioTable;

    private int numberOfTypesOsSymbols;

    public WinRatioLogic(int numberOfTypesOsSymbols)
    {
        this.numberOfTypesOsSymbols = numberOfTypesOsSymbols;
        InitWinRatioTable();
        InitBonusMultiplierWinRatioTable();


    }

    public double GetLogicalWinRatioFor(int symbolType, int seriesLength)
    {

        if (seriesLength < 1 || seriesLength > 5 || symbolType < 0 || symbolType >= numberOfTypesOsSymbols)
        {
            return 0;

        }

        return InitialWinRatioTable[symbolType][seriesLength - 1];


    }


    public double GetBonusMultiplerFor(int symbolType, int seriesLength)
    {

        if (seriesLength < 1 || seriesLength > 5 || symbolType < 0 || symbolType >= numberOfTypesOsSymbols)
        {
            return 0;

        }

        return bonusMultiplierWinRatioTable[symbolType][seriesLength - 1];
    }

    public void insertBonus(Bonus bonus)
    {
        if (bonus.Kind == Bonus.BONUS_KIND.FRUIT_WIN_RATIO_CHANGER)
        {
            FruitWinRatioChangerBonus fwr = bonus as FruitWinRatioChangerBonus;
            for (int i = 0; i < 5; i++)
            {
                bonusMultiplierWinRatioTable[fwr.FruitKind][i] *= fwr.Multiplier;
            }
        }

        if (bonus.Kind == Bonus.BONUS_KIND.SERIES_WIN_RATIO_CHANGER)
        {
            SeriesWinRatioChanger swr = bonus as SeriesWinRatioChanger;

            for (int i = 0; i < numberOfTypesOsSymbols; i++)
            {
                bonusMultiplierWinRatioTable[i][swr.SeriesLength - 1] *= swr.Multiplier;
            }
        }
    }

    public void ResetBonusMultiplerWinRatioTable()
    {
        for (int i = 0; i < numberOfTypesOsSymbols; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                bonusMultiplierWinRatioTable[i][j] = 1;

            }
        }
    }


    #region oldMethdos

    private void InitBonusMultiplierWinRatioTable()
    {
        bonusMultiplierWinRatioTable = new double[numberOfTypesOsSymbols][];
        for (int i = 0; i < numberOfTypesOsSymbols; i++)
        {
            bonusMultiplierWinRatioTable[i] = new double[5];
            for (int j = 0; j < 5; j++)
            {
                bonusMultiplierWinRatioTable[i][j] = 1;
            }
        }
    }

    private void InitWinRatioTable()
    {
        InitialWinRatioTable = new double[numberOfTypesOsSymbols][];
        for (int i = 0; i < numberOfTypesOsSymbols; i++)
        {
            InitialWinRatioTable[i] = new double[5];
        }

        InitialWinRatioTable[0][0] = 0.0000007;
        InitialWinRatioTable[0][1] = 0.000007;
        InitialWinRatioTable[0][2] = 0;
        InitialWinRatioTable[0][3] = 0;
        InitialWinRatioTable[0][4] = 20;

        InitialWinRatioTable[1][0] = 0.0000006;
        InitialWinRatioTable[1][1] = 0.000006;
        InitialWinRatioTable[1][2] = 0.4001;
        InitialWinRatioTable[1][3] = 1.5;
        InitialWinRatioTable[1][4] = 10;

        InitialWinRatioTable[2][0] = 0.0000005;
        InitialWinRatioTable[2][1] = 0.000005;
        InitialWinRatioTable[2][2] = 0.4;
        InitialWinRatioTable[2][3] = 1.3;
        InitialWinRatioTable[2][4] = 6;

        InitialWinRatioTable[3][0] = 0.0000004;
        InitialWinRatioTable[3][1] = 0.000004;
        InitialWinRatioTable[3][2] = 0.3001;
        InitialWinRatioTable[3][3] = 1.0;
        InitialWinRatioTable[3][4] = 3.6;

        InitialWinRatioTable[4][0] = 0.0000003;
        InitialWinRatioTable[4][1] = 0.000003;
        InitialWinRatioTable[4][2] = 0.3;
        InitialWinRatioTable[4][3] = 0.8;
        InitialWinRatioTable[4][4] = 2.4;

        InitialWinRatioTable[5][0] = 0.0000002;
        InitialWinRatioTable[5][1] = 0.000002;
        InitialWinRatioTable[5][2] = 0.2001;
        InitialWinRatioTable[5][3] = 0.6;
        InitialWinRatioTable[5][4] = 1.9;

        InitialWinRatioTable[6][0] = 0.0000001;
        InitialWinRatioTable[6][1] = 0.000001;
        InitialWinRatioTable[6][2] = 0.2;
        InitialWinRatioTable[6][3] = 0.5;
        InitialWinRatioTable[6][4] = 1.6;
    }
    #endregion
}
