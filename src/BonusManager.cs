/*
 * Keeps the pool of potential bonuses filled by the UpgradesManager, the list of active bonuses,
 * and the number of simultaneous bonus slots, which is saved through SlotMachinePLayerPrefs. The
 * constructor and Reset both call UpdtateData, which reloads the slot count, refills the potential
 * list and rebuilds the symbol loader's materials from it. Bonuses become active by index through
 * AddToActive, and SetLastRoll stamps each clickable active bonus with the roll number.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusManager
{
    private UpgradesManager upgradesManager;
    private BonusSymbolLoader bonusSymbolLoader;
    private List<Bonus> activeBounses;
    private int numberOfSimulatneousBonusesPossible;//by default = 1
    private List<Bonus> potenialBonuses;
    /// <summary>
    /// Reset restores this same -100 value.
    /// </summary>
    private int lastRollWhenBonusesWereBought = -100;
    /// <summary>
    /// Indexed by the current slot count minus one, so unlocking the second slot costs 25 and the
    /// third costs 100.
    /// </summary>
    public int[] costOfUnLockingBonus = { 25, 100 };



    private int bonusesAreValidForThisNumberOfRolls = 10;//This will changed during the game.

    public BonusManager(UpgradesManager upgradesManager)
    {
        this.upgradesManager = upgradesManager;
        activeBounses = new List<Bonus>();
        potenialBonuses = new List<Bonus>();
        bonusSymbolLoader = global::BonusSymbolLoader.Instance;
        UpdtateData();
    }

    public int LastRollWhenBonusesWereBought
    {
        get
        {
            return lastRollWhenBonusesWereBought;
        }
        set
        {
            lastRollWhenBonusesWereBought = value;
        }
    }

    public int BonusesAreValidForThisNumberOfRolls
    {
        get
        {
            return bonusesAreValidForThisNumberOfRolls;
        }


        set
        {
            bonusesAreValidForThisNumberOfRolls = value;
        }
    }

    public BonusSymbolLoader BonusSymbolLoader
    {
        get
        {
            return bonusSymbolLoader;
        }
    }

    public int NumberOfSimulatneousBonusesPossible { get { return numberOfSimulatneousBonusesPossible; } set { numberOfSimulatneousBonusesPossible = value; } }


    /// <summary>
    /// Returns false when three slots are already unlocked or the player lacks the slot dollars. On
    /// success it deducts the cost, increments the count, saves it and sends an analytics event.
    /// </summary>
    public bool UnLockOneMoreBonusPlace()
    {
        if (NumberOfSimulatneousBonusesPossible < 3)
        {
            if (PLayer.Instance.GetSD() >= costOfUnLockingBonus[NumberOfSimulatneousBonusesPossible - 1])
            {
                PLayer.Instance.addSlotDollars(-costOfUnLockingBonus[NumberOfSimulatneousBonusesPossible - 1]);
                NumberOfSimulatneousBonusesPossible++;
                SlotMachinePLayerPrefs.SetInt("BonusnumberOfSimulatneousBonusesPossible", NumberOfSimulatneousBonusesPossible);
                Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_BONUS, SlotMachineGoogleAnaltyicsHelper.ACTION_UNLOCK, NumberOfSimulatneousBonusesPossible + "", PLayer.Instance.TotalRollsPlayed);
                return true;
            }
        }
        return false;




    }



    /// <summary>
    /// UpdtateData reloads the saved count first, so the count is then overwritten with 1 and saved
    /// again to replace the stored value.
    /// </summary>
    public void Reset()
    {
        UpdtateData();

        numberOfSimulatneousBonusesPossible = 1;

        SlotMachinePLayerPrefs.SetInt("BonusnumberOfSimulatneousBonusesPossible", NumberOfSimulatneousBonusesPossible);
        LastRollWhenBonusesWereBought = -100;
    }
    public void UpdtateData()
    {
        numberOfSimulatneousBonusesPossible = SlotMachinePLayerPrefs.GetInt("BonusnumberOfSimulatneousBonusesPossible", 1);
        // Passed by ref, so the UpgradesManager may replace the list object rather than only fill
        // it.
        upgradesManager.FillPotenailBonusList(ref potenialBonuses);
        RefreshBonusSymbolLoader();
    }

    void RefreshBonusSymbolLoader()
    {
        // Clearing first keeps the loader's materials matching only the current potential bonuses.
        bonusSymbolLoader.Clear();
        foreach (Bonus bonus in potenialBonuses)
        {
            bonusSymbolLoader.AddMaterial(bonus.BonusTextureName);
        }
    }

    public void RemoveAllActiveBonuses()
    {
        activeBounses.Clear();
    }

    public void SetLastRoll(int rollNumber)
    {
        foreach (Bonus bonus in activeBounses)
        {
            if (bonus is ClickAbleBonus)
            {
                ((ClickAbleBonus)bonus).LastRollClickNumber = rollNumber;
                Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_BONUS, SlotMachineGoogleAnaltyicsHelper.ACTION_Choose, bonus.Description, activeBounses.Count);
            }
        }
        lastRollWhenBonusesWereBought = rollNumber;
    }

    public void AddToActive(int index)
    {
        // The same Bonus instance is reset and shared by both lists rather than copied, and adding
        // an index twice adds it twice.
        potenialBonuses[index].Reset();
        activeBounses.Add(potenialBonuses[index]);
    }
    public List<Bonus> GetActiveBounsList()
    {
        // Returns the internal list, so changes made by callers affect this manager.
        return activeBounses;
    }

    /// <summary>
    /// Always returns 1 whatever the bonuses are.
    /// </summary>
    public int getRandomBonus()
    {
        return 1;
    }
    public List<Bonus> getPotenialBonusesFor()
    {
        return potenialBonuses;
    }
    public int GetNumberOfPotenialBonuses()
    {
        return potenialBonuses.Count;
    }

    public Bonus getPotenialBonudByIndex(int index)
    {
        return potenialBonuses[index];
    }
}
