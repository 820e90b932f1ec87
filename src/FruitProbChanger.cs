/// <summary>
/// A FRUIT_PROB_CHANGER bonus that pairs a fruit index with a probability multiplier. It only
/// stores both values for other code to read.
/// </summary>
public class FruitProbChanger : Bonus
{
    private int fruitKind;
    private float probMultiplier;

    public FruitProbChanger(int aFruit, float aProbMultiplier)
        : base(BONUS_KIND.FRUIT_PROB_CHANGER)
    {
        probMultiplier = aProbMultiplier;
        fruitKind = aFruit;
    }


    public int FruitKind
    {
        get { return fruitKind; }
        set { fruitKind = value; }
    }

    public float ProbMultiplier
    {
        get { return probMultiplier; }
        set { probMultiplier = value; }
    }
}
