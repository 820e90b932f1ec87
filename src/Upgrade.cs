/*
 * Describes one upgrade: its kind, its current and maximum level, a cost array and up to two
 * tables of numeric parameters. GetFullDesc builds the player text for the next level from
 * ParamA's value at index Level + 1 and, for some texts, from ParamB's first value. The Level
 * setter does not bound the value; IsUpgradeable and GetFullDesc both treat Level equal to
 * MaxLevel as the top.
 */
using System;

public class Upgrade
{
    private string upgradeName;
    private string description;
    private string shortDescription;
    /// <summary>
    /// Indexed by a count from 0 to 5; GetFullDesc uses a ParamA value as the index, so those
    /// values must stay in that range.
    /// </summary>
    public static string[] timesNames = new string[]{"zero", "once", "twice", "3 times", "4 times", "5 times" };
    private UPGRADE_KIND upgradeKind;
    private int maxLevel;
    private int level;
    private int[] cost;

    /// <summary>
    /// One named table of float values read by level; isVisualToUser decides whether GetFullDesc
    /// produces any text.
    /// </summary>
    public class Param
    {
        public string description;
        public float[] val;
        public bool isVisualToUser;
        public Param(string description, float[] val,bool isVisualToUser)
        {
            this.description = description;
            this.val = val;
            this.isVisualToUser = isVisualToUser;
        }
    }

    private float bonusProb;
    private string imagenName;
    private Param paramA, paramB;

    public override string ToString()
    {
        return Description;
    }

    public int[] Cost
    {
        get { return cost; }
        set { cost = value; }
    }

    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    public string ShortDescription
    {
        get { return shortDescription; }
        set { shortDescription = value; }
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public int MaxLevel
    {
        get { return maxLevel; }
        set { maxLevel = value; }
    }

    public Param ParamA
    {
        get { return paramA; }
        set { paramA = value; }
    }

    public Param ParamB
    {
        get { return paramB; }
        set { paramB = value; }
    }

    public string UpgradeName
    {
        get { return upgradeName; }
        set { upgradeName = value; }
    }

    public UPGRADE_KIND UpgradeKind
    {
        get { return upgradeKind; }
        set { upgradeKind = value; }
    }

    public float BonusProb
    {
        get { return bonusProb; }
        set { bonusProb = value; }
    }

    public string ImagenName
    {
        get { return imagenName; }
        set { imagenName = value; }
    }

    /// <summary>
    /// Returns an empty string when ParamA is null or hidden, or when neither its description nor
    /// the kind matches a case below. Below the maximum level the text describes the next level, so
    /// ParamA.val needs an entry at index MaxLevel.
    /// </summary>
    public string GetFullDesc()
    {
        string fullDesc = string.Empty;
        if (ParamA != null)
        {
            if (ParamA.isVisualToUser)
            {
                if (Level == MaxLevel){fullDesc = "Fully upgraded";}
                else
                {
                    if (ParamA.description == "times") { fullDesc = ShortDescription + " " + timesNames[(int)ParamA.val[Level + 1]]; }
                    else
                    {
                        if (ParamA.description == "Increased Chance")
                        {
                            // The value is a multiplier: 1.25 at the next level gives (1.25 - 1) *
                            // 100 = 25, shown as 25% More followed by the plural fruit name picked
                            // by ParamB.val[0].
                            fullDesc = ((int)Math.Round(((ParamA.val[Level + 1] - 1) * 100))) + "%\nMore\n" +
                                        upgradeDataHelper.fruitsNames[(int)ParamB.val[0]] + "s";
                        }
                        else
                        {
                            if (ParamA.description == "Increased Win Ratio")
                            {
                                if (UpgradeKind == UPGRADE_KIND.BONUS_FRUIT_WIN_RATIO_CHANGER)
                                {
                                    fullDesc = ((int)Math.Round(((ParamA.val[Level + 1] - 1) * 100))) + "%\nMore Gold\nCoins for\n" +
                                                upgradeDataHelper.fruitsNames[(int)ParamB.val[0]] + "s";
                                }
                                else if (UpgradeKind == UPGRADE_KIND.BONUS_SERIES_WIN_RATIO_CHANGER)
                                {
                                    // Series upgrades print ParamB.val[0] as a number, such as 3
                                    // of a kind, instead of a fruit name.
                                    fullDesc = ((int)Math.Round(((ParamA.val[Level + 1] - 1) * 100))) + "%\nMore Gold\nCoins for\n" +
                                                (int)ParamB.val[0] + " of a kind";
                                }
                            }
                        }
                    }
                }
            }
        }
        return fullDesc;
    }

    public bool IsUpgradeable()
    {
        return Level < MaxLevel;
    }

    public enum UPGRADE_KIND
    {
        BONUS_FRUIT_PROB_CHANGER,
        BONUS_FRUIT_WIN_RATIO_CHANGER,
        BONUS_SERIES_WIN_RATIO_CHANGER,
        BONUS_TIME_EXTENSION,
        BONUS_STOP_TIME,
        BONUS_RE_ROLL,
        BONUS_BEST_LNE_IF_THREE,
    }
}
