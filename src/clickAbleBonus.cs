/*
 * Tracks the presses of a bonus with a limited number of uses, counting at most one press per roll
 * number. The uses left are the maximum minus the count. Reset clears the count but keeps the last
 * roll number.
 */
using System;

public class ClickAbleBonus : Bonus
{
    private int maxNumberofUsages;
    private int clickCount;
    private int lastRollClickNumber;

    public ClickAbleBonus(BONUS_KIND kind, Int32 numberOfUsage)
        : base(kind)
    {
        clickCount = 0;
        MaxNumberofUsages = numberOfUsage;
    }

    public string BonusTextureNameWithCounter()
    {
        return BonusTextureName;
    }

    public override void Reset()
    {
        base.Reset();
        clickCount = 0;
    }

    /// <summary>
    /// A press counts only for a roll number above the last counted one. For example, with the last
    /// roll at 4, roll 5 counts and returns true, but a second call with roll 5 returns false.
    /// </summary>
    public bool clickedBonus(int rollNumber)
    {
        if (LastRollClickNumber < rollNumber)
        {
            ClickCount++;
            LastRollClickNumber = rollNumber;

            return true;
        }

        return false;
    }

    public Int32 NumberOfTimeLeftToPress()
    {
        return MaxNumberofUsages - ClickCount;
    }

    public Int32 MaxNumberofUsages
    {
        get { return maxNumberofUsages; }
        set { maxNumberofUsages = value; }
    }

    public Int32 ClickCount
    {
        get { return clickCount; }
        set { clickCount = value; }
    }

    public Int32 LastRollClickNumber
    {
        get { return lastRollClickNumber; }
        set { lastRollClickNumber = value; }
    }
}
