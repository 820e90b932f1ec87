/// <summary>
/// A FRUIT_WIN_RATIO_CHANGER bonus that holds a fruit index and a win multiplier. The parameter
/// shares the field's name, which is why the constructor writes to this.multiplier.
/// </summary>
public class FruitWinRatioChangerBonus : Bonus
{
    private int fruitKind;
    private float multiplier;

    public FruitWinRatioChangerBonus(int fruit, float multiplier)
        : base(BONUS_KIND.FRUIT_WIN_RATIO_CHANGER)
    {
        fruitKind = fruit;
        this.multiplier = multiplier;
    }

    public int FruitKind
    {
        get { return fruitKind; }
        set { fruitKind = value; }
    }

    public float Multiplier
    {
        get { return multiplier; }
        set { multiplier = value; }
    }
}
