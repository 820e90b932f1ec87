/*
 * Holds the slot-machine player's persisted progress: gold coins, slot dollars, XP, rank, max bet
 * and roll counters. It is a lazily created singleton whose constructor loads every value from
 * SlotMachinePLayerPrefs and may grant a bankruptcy refill. After each round, EnterNewRound
 * updates statistics, turns the round into XP, promotes the player through as many ranks as that
 * XP covers and writes everything back. Each rank-up can grant coins, slot dollars, a higher bet
 * limit and an upgrade, all looked up from per-rank tables. SendDataToNet copies selected values
 * to the online private and public data objects.
 */
using System;
using UnityEngine;

public class PLayer
{
    /// <summary>
    /// Created on first access to Instance and kept for the process lifetime.
    /// </summary>
    private static PLayer instance;
    /// <summary>
    /// Private constructor.
    /// loads the attributes from prefs
    ///</summary>
    private PLayer() 
    {
        // Runs before the managers exist, so only plain fields and prefs may be touched here; the
        // GoldCoins setter sees goldCoins still 0, so loading cannot record a new bankruptcy.
        loadDataFromPrefs();
        
        // A stored value of 0, which is also the default, means no bankruptcy is pending.
        long brdsec= Convert.ToInt64(SlotMachinePLayerPrefs.GetString("bankRuptcyDatesec","0"));
        if(brdsec !=0)
        {
            // Whole seconds since DateTime's epoch in local time, the same unit HandleBankruptcy
            // stores, so the two can be subtracted directly.
            long timerSec=System.DateTime.Now.Ticks/TimeSpan.TicksPerSecond ;
            
            // Only after more than 86400 seconds since the bankruptcy is the mark cleared; before
            // that the key stays and this check repeats on the next launch.
            if(timerSec - brdsec > (24*3600))
            {
                SlotMachinePLayerPrefs.DeleteKey("bankRuptcyDatesec");
                // The refill is given only if the player is still at 5 coins or fewer; either way
                // the mark is removed, so the grant happens at most once per bankruptcy.
                if(goldCoins <= 5)
                {
                    //grant 100 coins
                    AddGoldCoins(100);
                }
            }
        }
        // BonusManager receives the UpgradesManager, so the upgrades manager must be built first.
        upgradesManager = new UpgradesManager();
        bonusManager = new BonusManager(upgradesManager);
        statistics = new Statistics();
    }
    
    #region Attributes
    
    private int goldCoins;
    
    /// <summary>
    /// Every write to the coin count goes through this setter so that crossing into bankruptcy is
    /// noticed.
    /// </summary>
    private int GoldCoins //only for bankruptcy
    {
        get {return goldCoins;}
        set {
            HandleBankruptcy(value);
            goldCoins = value;
        }
    }
    /// <summary>
    /// Must run before goldCoins is overwritten, because it compares the old balance with the new
    /// one.
    /// </summary>
    private void HandleBankruptcy( int newValue)
    {
        // Only the crossing counts: going from 8 to 3 stores the time, while going from 3 to 2
        // does not, so the timestamp is the moment the player first fell to 5 or below.
        if(newValue <= 5 && goldCoins > 5)// player got 5 coin less means bankrupt
        {
            long timerSec=System.DateTime.Now.Ticks /TimeSpan.TicksPerSecond;
            SlotMachinePLayerPrefs.SetString("bankRuptcyDatesec",""+timerSec);
            Debug.Log("bankRuptcyDatesec: " +timerSec );
        }
    }
    private int SlotDpllars;
    private int xp;
    private int rank;
    // What the last AdvanceRank granted, which the level-up coins released on screen add up to.
    public int coinsForLastRank;
    private int maxBet;
    private int totalRollsPlayed;
    /// <summary>
    /// Counts rolls since the last ResetOnBoarding, alongside the lifetime totalRollsPlayed.
    /// </summary>
    private int onBoardingRollCounter;
    private int lastBoughtInShopRollCounter;
    
    private BonusManager bonusManager;
    private Statistics statistics;
    private UpgradesManager upgradesManager;
    /// <summary>
    /// Pref keys for the values that loadDataFromPrefs reads and WriteData writes.
    /// </summary>
    private string GcPrefsKey = "GCCount";
    private string SDGcPrefsKey = "SDCount";
    private string XPGcPrefsKey = "XPCount";
    private string RankPrefsKey = "RankCount";
    private string TotalRollsPlayedPrefsKey = "TotalRollsPlayed";
    private string OnBoardingPrefsKey = "OnBoardingRollCounter";
    private string lastBoughtInShopRollCounterPrefsKey = "LastBoughtInShopRollCounter";
    private string maxBetPrefsKey = "maxBet";
    
    
    /// <summary>
    /// Integers holding the amount of XP needed for each level.
    /// </summary>
    private int[] ranksLevelsInX = new int[]{0,100,350,800,1400,2000,2800,3700,4700,5700,6800,8000,9300,10700,12200,13800,15500,17300,19200,21200,23400,27000,31000,35500,40000,45500,50000,55000,61000,67000,73000,80000,87400,95000,103000,111111,119500,128300,137300,146500,156000 };
    
    public int OnBoardingRollCounter
    {
        get {return onBoardingRollCounter ;}
        
    }
    public int TotalRollsPlayed 
    {
        get {return totalRollsPlayed ;}
        
    }
    public int LastBoughtInShopRollCounter
    {
        get {return lastBoughtInShopRollCounter ;}
        
    }
    public BonusManager BonusManager
    {
        get {return bonusManager;}
    }
    
    public Statistics Statistics
    {
        get {return statistics;}
    }
    
    public UpgradesManager UpgradesManager
    {
        get {return upgradesManager;}
    }
    
    #endregion
    
    /// <summary>
    /// Gets the singleton instance.
    /// </summary>
    /// <value>The instance.</value>
    public static PLayer Instance
    {
        // The first access runs the constructor, so it reads prefs and may apply the bankruptcy
        // refill.
        get
        {
            if (instance == null)
            {
                instance = new PLayer();
            }

            return instance;
        }
    }

    
    /// <summary>
    /// Loads the data from prefs.
    /// </summary>
    public void loadDataFromPrefs( )
    {
        // Defaults apply when a key is missing: 100 coins, 0 slot dollars, 0 XP, rank 1, no rolls,
        // and a max bet of 10.
        GoldCoins = SlotMachinePLayerPrefs.GetInt( GcPrefsKey, 100 );
        SlotDpllars = SlotMachinePLayerPrefs.GetInt( SDGcPrefsKey, 0 );
        XP = SlotMachinePLayerPrefs.GetInt( XPGcPrefsKey, 0 );
        rank = SlotMachinePLayerPrefs.GetInt( RankPrefsKey, 1);
        totalRollsPlayed = SlotMachinePLayerPrefs.GetInt(TotalRollsPlayedPrefsKey,0);
        onBoardingRollCounter = SlotMachinePLayerPrefs.GetInt(OnBoardingPrefsKey,0);
        lastBoughtInShopRollCounter =SlotMachinePLayerPrefs.GetInt(lastBoughtInShopRollCounterPrefsKey,0);
        // Goes through the MaxBet setter, which immediately writes the loaded value back to prefs.
        MaxBet = SlotMachinePLayerPrefs.GetInt( maxBetPrefsKey, 10);
    }
		
    /// <summary>
    /// Writes the data.
    /// </summary>
    public void WriteData()
    {
        // Writes all eight persisted values; several other methods write single keys right away,
        // and this one saves the rest together.
        SlotMachinePLayerPrefs.SetInt( GcPrefsKey, GoldCoins );
        SlotMachinePLayerPrefs.SetInt( SDGcPrefsKey, SlotDpllars );
        SlotMachinePLayerPrefs.SetInt( XPGcPrefsKey, XP );
        SlotMachinePLayerPrefs.SetInt( RankPrefsKey, rank );
        SlotMachinePLayerPrefs.SetInt( TotalRollsPlayedPrefsKey,totalRollsPlayed );
        SlotMachinePLayerPrefs.SetInt( OnBoardingPrefsKey,onBoardingRollCounter );
        SlotMachinePLayerPrefs.SetInt( maxBetPrefsKey, MaxBet );
        SlotMachinePLayerPrefs.SetInt( lastBoughtInShopRollCounterPrefsKey, lastBoughtInShopRollCounter );
    }
    
    /// <summary>
    /// sets the rollcounter after you have bought in the shop
    /// </summary>
    public void BoughtNowInShop()
    {
        // Marks the purchase by roll count, so rolls since the last purchase equal
        // TotalRollsPlayed minus LastBoughtInShopRollCounter.
        lastBoughtInShopRollCounter =totalRollsPlayed;
        SlotMachinePLayerPrefs.SetInt(lastBoughtInShopRollCounterPrefsKey,lastBoughtInShopRollCounter );
    }
	
    /// <summary>
    /// Resets the player.
    /// </summary>
    public void ResetPlayer( )
    {
        // Setting 100 through the setter never triggers bankruptcy, since 100 is above 5.
        GoldCoins = 100;
        SlotDpllars = 0;
        XP = 0;
        rank = 1;
        totalRollsPlayed=0;
        maxBet =10;
        onBoardingRollCounter =0;
        lastBoughtInShopRollCounter =0;
        upgradesManager.Reset();
        bonusManager.Reset();
        // Stores 1 under this key to match the reset rank of 1.
        SlotMachinePLayerPrefs.SetInt("lastLevelAdvanceShowed", 1);
        statistics.reset();

        WriteData();
    }
    /// <summary>
    /// Resets the onboarding.
    /// </summary>
    public void ResetOnBoarding()
    {
        // Only the field changes; the zero reaches prefs at the next WriteData or NewRoll.
        onBoardingRollCounter =0;
    }
    /// <summary>
    /// Gets the amount of gold coins.
    /// </summary>
    /// <returns>The gc.</returns>
    public int GetGC( )
    {
        return GoldCoins;
    }
    
    /// <summary>
    /// Gets the slot doller amount.
    /// </summary>
    /// <returns>The SD.</returns>
    public int GetSD( )
    {
        return SlotDpllars;
    }
    
    public void addSlotDollars(int addedSD)
    {
        // Persisted immediately; a negative amount subtracts.
        SlotDpllars=SlotDpllars+addedSD;
        SlotMachinePLayerPrefs.SetInt( SDGcPrefsKey, SlotDpllars );
    }
    
    /// <summary>
    /// Gets the amount of xp.
    /// </summary>
    /// <returns>The XP.</returns>
    public int GetXP( )
    {
        return XP;
    }
    
    /// <summary>
    /// Gets the rank.
    /// </summary>
    /// <returns>The rank.</returns>
    public int GetRank( )
    {
        return rank;
    }

    /// <summary>
    /// Adds the gold coins.
    /// </summary>
    /// <param name="addedGC">Added GC.</param>
    public void AddGoldCoins( int addedGC )
    {
        // Goes through the GoldCoins setter, so a deduction that brings the balance from above 5
        // to 5 or below records the bankruptcy time; the new balance is saved at once.
        GoldCoins = GoldCoins + addedGC;
        SlotMachinePLayerPrefs.SetInt( GcPrefsKey, GoldCoins );
    }
    /// <summary>
    /// adds one roll to playercounting
    /// also ups roll counter for Onboarding step
    /// </summary>
    public void NewRoll()
    {
        // Both counters are saved immediately, so a roll is counted even if the round's later
        // WriteData never happens.
        totalRollsPlayed++;
        SlotMachinePLayerPrefs.SetInt(TotalRollsPlayedPrefsKey,totalRollsPlayed);
        
        onBoardingRollCounter++;
        SlotMachinePLayerPrefs.SetInt(OnBoardingPrefsKey,onBoardingRollCounter);
    }
    /// <summary>
    /// Enters the new round.
    /// </summary>
    /// <param name="data">Finished round data.</param>
    public void EnterNewRound( FinishedRoundData data )
    {
        // Statistics take the round before XP is added; CalcAddedXP then saves all player data.
        statistics.EnterNewRound( data );
        CalcAddedXP ( data );
    }

    private double calcXpForRound( FinishedRoundData data )
    {
        // The best-play bonus needs both the series length and the symbol to match the best
        // possible choice.
        bool bestWasChosen = (data.chosen.seriesLength == data.best.seriesLength && data.chosen.chosenSymbol == data.best.chosenSymbol);
        float bestMultiplicator = (bestWasChosen) ? 3 : 1;
        // Faster answers score higher: a time of 3 gives 8, and a time of 11 gives 0.
        double presicionValue = (11 - data.time);
        // Example: a bet of 25, best choice and time 3 give 5 × 3 × 8 = 120 XP before adjustments.
        double addedXp = (float)Math.Sqrt(data.betValue)*bestMultiplicator*presicionValue;
        // During the first 6 rolls no XP is given; rolls 7 to 10 give a flat 100 / 3.6 ≈ 27.8 XP
        // whatever was played. The count depends on NewRoll having already run for this roll.
        if (totalRollsPlayed <= 6)
        {
            addedXp = 0;
        }
        else if (totalRollsPlayed <= 10)
        {
            addedXp = ranksLevelsInX[1] / 3.6f;
        }
        // Rank multipliers apply after the early-roll rule: above rank 40 the XP is ×2.5, above 30
        // ×2, and above 20 ×1.4.
        if (rank > 40)
        {
            addedXp *= 2.5;
        }
        else if (rank > 30)
        {
            addedXp *= 2;
        }
        else if (rank > 20)
        {
            addedXp *= 1.4f;
        }
        Debug.Log("addedXp: " + addedXp);
        return addedXp;
    }
    /// <summary>
    /// Calcs the added XP and the new rank
    /// will be called after entering new round
    /// </summary>
    /// <param name="data">Finished round data.</param>
    public void CalcAddedXP( FinishedRoundData data )
    {
        double addedXp = calcXpForRound( data );
            
        // The cast drops the fraction, so 27.8 XP adds 27.
        XP += (int)addedXp;
        
        float xpToRank = GetXpToRank(rank);

        // Loops so that one large gain can cross several thresholds, with each rank's rewards
        // granted in turn. XP must strictly exceed the threshold: at rank 1 with exactly 100 XP,
        // no promotion happens.
        while(XP > xpToRank)
        {
            AdvanceRank();
            xpToRank = GetXpToRank(rank);
        }
        
        // Saves the new XP, rank and any maxBet raised by AdvanceRank, which sets that field
        // without persisting it.
        WriteData();
    }
    
    private int GetXpToRank(int aRank) {
        // The table entry at index r is the total XP needed to leave rank r. Past the table's 41
        // entries, 10000 is added per rank: rank 41 needs 10000 + 156000 = 166000, and rank 42
        // needs 176000.
        if (aRank < ranksLevelsInX.Length) {
            return ranksLevelsInX[aRank];
        } else {
            // if we reach a level higher than the initially hardcoded values, forumlate a new one on the spot.
            // formula:
            // take highest xp from initial values and then add 10.000 per higher extra level
            return (aRank - ranksLevelsInX.Length + 1) * 10000 + ranksLevelsInX[ranksLevelsInX.Length - 1];
        }
    }
    
    public string getLevelAdvanceMsg()
    {
        // Describes the rewards of the current rank, meant to be read right after AdvanceRank; the
        // result is empty when the rank grants none of these. Rank 2, for example, gives a
        // bet-limit line and an unlock line.
        string advanceText=string.Empty;
        if(SlotDollarsForRank(rank) >0 )
        {
            advanceText = "+"+SlotDollarsForRank(rank) +" SD\n";
        }
        int maxBetFoRank=openMaxbetForRank( rank );
        if(maxBetFoRank != 0)
        {
            advanceText =advanceText +"Bet limit raised to "+maxBetFoRank +"\n";
        }
        int upgradeForRank=openUpgradesFoRank(rank);
        if(upgradeForRank != 0)
        {
            // The upgrade id from openUpgradesFoRank is used directly as an index into
            // upgradesManager.Upgrades.
            advanceText =advanceText+"Unlocked " +upgradesManager.Upgrades[upgradeForRank].ShortDescription + " upgrade";
        }
        return advanceText;
            
    }
	
    /// <summary>
    /// Advances the rank and grants the rewards of the new rank
    /// </summary>
    public void AdvanceRank( )
    {
        // The rank is raised first, so every reward below is looked up for the new rank.
        rank++;
        Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "Rank_" + rank,TotalRollsPlayed);
	    // coinsForRank is evaluated before the coins are added, so percentage-based rewards use
	    // the balance held before this grant.
	    AddGoldCoins(coinsForLastRank = coinsForRank(rank));
        addSlotDollars(SlotDollarsForRank(rank));
        
        int maxBetFoRank=openMaxbetForRank(rank);
        if(maxBetFoRank != 0)
        {
            // Assigned to the field, not through MaxBet, so it reaches prefs only at the next
            // WriteData.
            maxBet = maxBetFoRank;
        }
        
        int upgradeForRank=openUpgradesFoRank(rank);
        if(upgradeForRank != 0)
        {
            // The rank's upgrade id is passed to BuyUpgrade with true.
            upgradesManager.BuyUpgrade( upgradeForRank ,true);
        }
    }
    /// <summary>
    /// Returns null for ranks that unlock no upgrade.
    /// </summary>
    public Upgrade GetopenUpgradesFoRank(int arank)
    {
        int upgradeForRank=openUpgradesFoRank(arank);
        if(upgradeForRank != 0)
        {
            return upgradesManager.Upgrades[upgradeForRank];
        }
        else
        {
            return null;
        }
    }
    
    /// <summary>
    /// Maps a rank to the upgrade id it unlocks, with 0 meaning none; 16 ranks between 2 and 39
    /// unlock one.
    /// </summary>
    public int openUpgradesFoRank(int arank)
    {
        switch (arank)
        {
            case 2:
                return 1;
            case 3:
                return 8;
            case 4:
                return 15;
            case 6:
                return 2;
            case 8:
                return 9;
            case 11:
                return 18;
            case 15:
                return 3;
            case 16:
                return 10;
            case 17:
                return 4;
            case 18:
                return 11;
            case 21:
                return 16;
            case 23:
                return 5;
            case 25:
                return 12;
            case 28:
                return 6;
            case 33:
                return 13;
            case 39:
                return 14;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Maps a rank to its new bet limit, with 0 meaning unchanged; limits rise from 15 at rank 2 to
    /// 2500 at rank 35.
    /// </summary>
    public int openMaxbetForRank(int arank)
    {
        switch (arank)
        {
            case 2:
                return 15;
            case 5:
                return 25;
            case 8:
                return 50;
            case 9:
                return 100;
            case 11:
                return 150;
            case 14:
                return 250;
            case 18:
                return 500;
            case 22:
                return 1000;
            case 29:
                return 1500;
            case 35:
                return 2500;
            default:
                return 0;
        }
        
    }
   
    
    public int SlotDollarsForRank(int arank)
     {
        // Checked before the switch: above rank 20, every multiple of 3 gives 5, so rank 24
        // returns 5 while rank 26 falls through to its case and returns 10.
        if (arank > 20 && (arank % 3 == 0))
        {
            return 5;
        }
        switch(arank)
        {	
            case 3:
                return 5;
            case 5:
                return 5;
            case 7:
                return 7;
            case 10:
                return 10;
            case 13:
                return 15;
            case 19:
                return 10;
            case 26:
                return 10;
            case 32:
                return 10;
            case 37:
                return 15;
            default :
                return 0;
        }
    }
    public int coinsForRank(int arank)
    {
        // Above rank 15, multiples of 3 take this path before the switch is checked, so rank 18
        // gets at least 50 coins.
        if (arank > 15 && (arank % 3 == 0))
        {
            return (balnceLodaerHelper(50));
        }
        switch(arank)
        {	
        case 2:
            return (balnceLodaerHelper(50));
        case 3:
            return balnceLodaerHelper(15);
        case 5:
            return balnceLodaerHelper(15);
        case 6:
            return balnceLodaerHelper(20);
        case 9:
            return balnceLodaerHelper(10);
        case 11:
            return balnceLodaerHelper(20);
        case 12:
            return balnceLodaerHelper(20);
        case 14:
            return balnceLodaerHelper(20);
        case 17:
            return balnceLodaerHelper(35);
        case 21:
            return balnceLodaerHelper(30);
        case 24:
            return balnceLodaerHelper(25);
        case 27:
            return balnceLodaerHelper(25);
        case 31:
            return balnceLodaerHelper(50);
        case 34:
            return balnceLodaerHelper(30);
        case 36:
            return balnceLodaerHelper(40);
        case 38:
            return balnceLodaerHelper(50);
        default :
            return 0;
        }
    }

    private int balnceLodaerHelper(int minCoins)
    {
         // The reward is the larger of 10% of current coins and the minimum, truncated: 1234 coins
         // with a minimum of 50 gives 123, and 200 coins gives 50.
         return (int)Math.Max(GoldCoins*0.1f,minCoins);
    }
    #region other Getters and Setters
    
    /// <summary>
    /// Gets or sets the xp.
    /// </summary>
    /// <value>The xp.</value>
    public int XP { 
        get {
            return xp;
        }
        set {
            xp = value;
        }
    }

    public float PartOfcurrentLevelFilled
    {
        get {
            // Progress between the previous and next thresholds, where 1f forces float division.
            // At rank 3 with 575 XP, (575 − 350) / (800 − 350) = 0.5; at rank 1 the lower bound is
            // table entry 0, which is 0.
            float partFilled = 1f * (xp - GetXpToRank(rank - 1)) / (GetXpToRank(rank) - GetXpToRank(rank - 1));
            Debug.Log("PartOfcurrentLevelFilled xp: " + xp + " ret: " + partFilled);
            return partFilled;
        }
    }

    /// <summary>
    /// Gets the minimal bet.
    /// </summary>
    /// <value>The minimal bet.</value>
    public int MinBet {
        // Fixed at 5 regardless of rank.
        get {
			return 5;
        }
    }
    public int MaxBet {
        get {
            return maxBet;
        }
        set {
            // Persisted as soon as it is set, unlike direct writes to maxBet.
            maxBet = value;
			SlotMachinePLayerPrefs.SetInt( maxBetPrefsKey, maxBet );
        }
    }

    /// <summary>
    /// Sends the data to net.
    /// will update the current GC and SD amount for Network Highscore.
    /// will update the current Statistics informations.
    /// </summary>
    public void SendDataToNet()
    {
        // Nothing is uploaded unless the player is logged in, and each data object is filled only
        // if it exists: coins, dollars and roll counters go to the private data, and rank and XP
        // go to the public data.
        if ( dallelia.social.ParseClassInitializer.LoggedIn) //hack to not break when you are not online.
        {
            if( dallelia.social.ParseClassInitializer.myPrivateData != null ) {
                dallelia.social.ParseClassInitializer.myPrivateData.goldCoins = GoldCoins;
                dallelia.social.ParseClassInitializer.myPrivateData.slotDollars = SlotDpllars;
                dallelia.social.ParseClassInitializer.myPrivateData.totalRollsPlayed = TotalRollsPlayed;
                dallelia.social.ParseClassInitializer.myPrivateData.onBoardingRollCounter = OnBoardingRollCounter;
                dallelia.social.ParseClassInitializer.SavePrivateData();
            }
            if( dallelia.social.ParseClassInitializer.myPublicData != null ) {
                dallelia.social.ParseClassInitializer.myPublicData.rank = rank;
                dallelia.social.ParseClassInitializer.myPublicData.xp = xp;
                dallelia.social.ParseClassInitializer.SavePublicData();
            }
        }
        // Runs whether or not the player is logged in.
        statistics.SendSessionDataToNet();
    }
    #endregion
}
