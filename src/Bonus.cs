/// <summary>
/// Holds the data shared by all bonuses: a kind, a texture name, a description and a probability
/// that starts at 1. Subclasses fix the kind through the base constructor and add their own
/// parameters. Reset does nothing here and is overridden where state must be cleared between uses.
/// </summary>
public class Bonus
{
    private string bonusTextureName;
    private string description;
    private float prob = 1f;
    private BONUS_KIND kind;

    public enum BONUS_KIND
    {
        FRUIT_PROB_CHANGER,
        FRUIT_WIN_RATIO_CHANGER,
        SERIES_WIN_RATIO_CHANGER,
        STOP_TIME,
        RE_ROLL,
        TIME_EXTENSION,
        BEST_LNE_IF_THREE,
    };

    public Bonus(BONUS_KIND bonusKind)
    {
        kind = bonusKind;
    }

    public string BonusTextureName
    {
        set { bonusTextureName = value; }
        get { return bonusTextureName; }
    }

    public string Description
    {
        set { description = value; }
        get { return description; }
    }

    public float Prob
    {
        set { prob = value; }
        get { return prob; }
    }


    public BONUS_KIND Kind
    {
        set { kind = value; }
        get { return kind; }
    }

    public virtual void Reset()
    {
    }
}
