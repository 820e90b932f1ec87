/*
 * Tracks two saved counters for consecutive rounds in which the chosen line matched the best line,
 * plus a nested accumulator of per-session round results. Each finished round goes through
 * EnterNewRound, which updates the counters, adds the round to sessionData and saves both counters
 * through SlotMachinePLayerPrefs. SendSessionDataToNet turns the session totals into averages for
 * an online session record when logged in, then sends analytics events and clears the totals. The
 * counters are read from the prefs store only once, in the constructor. The property setters
 * change only memory until writeData or EnterNewRound saves the values.
 */
using UnityEngine;

public class Statistics
{

    /// <summary>
    /// Length of the current run of matched rounds, and a phase count that rises once for every
    /// five matches within a run; this class never makes either one negative.
    /// </summary>
    private int conssecutiveCounter,conssecutiveCounterPhase;
    /// <summary>
    /// Keys the two counters are stored under; values saved under other keys are not read, so the
    /// counters would start at zero.
    /// </summary>
    private string conssecutiveCounterPrefsKey = "conssecutiveCounterPrefsKey",conssecutiveCounterPhasePrefsKey = "conssecutiveCounterPhasePrefsKey";
    public SessionData sessionData = new SessionData();

    /// <summary>
    /// Loads both counters, with zero as the default when nothing has been stored yet.
    /// </summary>
    public Statistics()
    {
        conssecutiveCounter = SlotMachinePLayerPrefs.GetInt(conssecutiveCounterPrefsKey,0);
        conssecutiveCounterPhase = SlotMachinePLayerPrefs.GetInt(conssecutiveCounterPhasePrefsKey,0);
    }
    public int ConssecutiveCounterPhase
    {
        get { return conssecutiveCounterPhase; }
        set { conssecutiveCounterPhase = value; }
    }
    public int ConssecutiveCounter
    {
        get { return conssecutiveCounter; }
        set { conssecutiveCounter = value; }
    }
    /// <summary>
    /// Saves both counters under the same two keys that EnterNewRound writes at its end.
    /// </summary>
    public void writeData()
    {
        SlotMachinePLayerPrefs.SetInt(conssecutiveCounterPrefsKey,conssecutiveCounter);
        SlotMachinePLayerPrefs.SetInt(conssecutiveCounterPhasePrefsKey,conssecutiveCounterPhase);
    }

    /// <summary>
    /// Zeroes the run and the phase and saves them at once, which the property setters do not do.
    /// </summary>
    public void reset()
    {
        conssecutiveCounter = 0;
        conssecutiveCounterPhase = 0;
        writeData();
    }

    /// <summary>
    /// A round counts as matched when the chosen line has the same series length and symbol as the
    /// best line. Example: the counter is at 4, a matched round makes it 5, 5 % 5 is 0, so the
    /// phase goes from 0 to 1; matches 6 to 9 leave the phase alone, and match 10 raises it to 2.
    /// </summary>
    public void EnterNewRound(FinishedRoundData data)
    {
        if (data.chosen.seriesLength == data.best.seriesLength && data.chosen.chosenSymbol == data.best.chosenSymbol)
        {
            conssecutiveCounter++;
            if (conssecutiveCounter % 5 == 0)
            {
                conssecutiveCounterPhase++;
            }
        }
        else
        {
            // A miss ends the run but keeps the phase, so the phase keeps counting completed
            // five-match blocks across runs until it is reset.
            conssecutiveCounter = 0;
        }

        // The session totals are updated on every round, matched or not, before the counters are
        // saved.
        sessionData.addRollToStat(data);
        SlotMachinePLayerPrefs.SetInt(conssecutiveCounterPrefsKey,conssecutiveCounter);
        SlotMachinePLayerPrefs.SetInt(conssecutiveCounterPhasePrefsKey,conssecutiveCounterPhase);
    }

    /// <summary>
    /// Clears only the phase; the current run length is kept and saved along with it.
    /// </summary>
    public void ResetConsecutivePhase()
    {
        conssecutiveCounterPhase = 0;
        writeData();
    }

    /// <summary>
    /// Passes EnterNewRound a built round whose chosen and best lines are identical (series length
    /// 5, symbol 1), so it always extends the run and is also added to the session totals; its bet,
    /// win and time fields are left unset.
    /// </summary>
    public void fraudled()
    {
        FinishedRoundData newData = new FinishedRoundData();
        newData.best = new WinData(5);
        newData.best.seriesLength = 5;
        newData.best.chosenSymbol = 1;
        newData.chosen = new WinData(5);
        newData.chosen.seriesLength = 5;
        newData.chosen.chosenSymbol = 1;
        EnterNewRound(newData);
    }

    /// <summary>
    /// The online record is built only when logged in and the session store exists, but the
    /// analytics events and the reset that follow run in every case. SendDataToNet must come before
    /// ResetData, because it reads the totals and the start time that ResetData overwrites.
    /// </summary>
    public void SendSessionDataToNet()
    {
        if (dallelia.social.ParseClassInitializer.LoggedIn)
        {
            Debug.Log("about to updateSpptnslot sessionData");
            if (dallelia.social.ParseClassInitializer.sessions != null)
            {
                Debug.Log("about to updateSpptnslot sessionData1");
                dallelia.social.spotnslot.SpotNSlotSessionData netData = new dallelia.social.spotnslot.SpotNSlotSessionData();
                Debug.Log("about to updateSpptnslot sessionData2");
                // Counts are copied as they are; the averages below are worked out here, not in
                // SessionData.
                netData.rolls = sessionData.rolls;
                netData.winLose = sessionData.winLose;
                netData.bucketsreleased = sessionData.bucketsreleased;
                netData.fiteenLedCounter = sessionData.fiteenLedCounter;
                netData.choosingTheBestLine = sessionData.choosingTheBestLine;
                // With no rolls, or no best-line picks, an average is sent as zero.
                netData.averageTimeOfChossingLine = sessionData.rolls > 0 ? sessionData.accumaltiveTimeOfChossingLine / (1f * sessionData.rolls) : 0f;
                netData.averageTimeOfChossingTheBestLine = sessionData.choosingTheBestLine > 0 ? sessionData.accumaltiveTimeOfChoosingTheBestLine / (1f * sessionData.choosingTheBestLine) : 0f;
                netData.averageBetValue = sessionData.rolls > 0 ? sessionData.accumaltiveBetValue / (1f * sessionData.rolls) : 0f;
                netData.averageChosenWinRatio = sessionData.rolls > 0 ? sessionData.accumaltiveChosenWinRatio / (1f * sessionData.rolls) : 0f;
                // The best-ratio average divides by rolls, not by best-line picks, because
                // accumaltiveBestRatio grows on every roll.
                netData.averageBestsenWinRatio = sessionData.rolls > 0 ? sessionData.accumaltiveBestRatio / (1f * sessionData.rolls) : 0f;
                Debug.Log("about to updateSpptnslot sessionData3");
                dallelia.social.ParseClassInitializer.SaveSession(netData);
                Debug.Log("about to updateSpptnslot sessionData4");
            }
        }
        sessionData.SendDataToNet();
        sessionData.ResetData();
    }

    /// <summary>
    /// Clears the session totals without sending anything and restarts the session clock.
    /// </summary>
    public void ResetSessionData()
    {
        sessionData.ResetData();
    }

    /// <summary>
    /// Running totals for one session; ResetData sets every field back together.
    /// </summary>
    public class SessionData
    {
        /// <summary>
        /// Game time in seconds at the last reset; until the first reset it is zero, so the
        /// duration is counted from game start.
        /// </summary>
        public float timeOfStartSession;
        public int rolls;
        public int winLose;
        /// <summary>
        /// bucketsreleased, totalbucketGcReleased and fiteenLedCounter are reset and reported here
        /// but are never increased inside this class.
        /// </summary>
        public int bucketsreleased;
        public int totalbucketGcReleased;
        public int fiteenLedCounter;
        public int choosingTheBestLine;
        public float accumaltiveTimeOfChossingLine;
        public float accumaltiveTimeOfChoosingTheBestLine;
        public float accumaltiveBetValue;
        public float accumaltiveChosenWinRatio;
        public float accumaltiveBestRatio;

        public SessionData()
        {
        }

        public void ResetData()
        {
            rolls = 0;
            winLose = 0;
            bucketsreleased = 0;
            totalbucketGcReleased = 0;
            fiteenLedCounter = 0;
            choosingTheBestLine = 0;
            accumaltiveTimeOfChossingLine = 0f;
            accumaltiveTimeOfChoosingTheBestLine = 0f;
            accumaltiveBetValue = 0f;
            accumaltiveChosenWinRatio = 0f;
            accumaltiveBestRatio = 0f;
            timeOfStartSession = Time.time;
        }

        /// <summary>
        /// Sends one analytics event per total; the duration is in whole seconds since the last
        /// reset, with the fraction cut off by the int cast.
        /// </summary>
        public void SendDataToNet()
        {
            Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "duration", (int)(Time.time - timeOfStartSession));
            Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "rolls", rolls);
            Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "winLose", winLose);
            Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "bucketsreleased", bucketsreleased);
            Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "totalbucketGcReleased", totalbucketGcReleased);
            Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "fiteenLedCounter", fiteenLedCounter);
            // Each average is sent only when its divisor is positive; the online report sends zero.
            if (rolls > 0)
            {
                // Share of rolls on which the best line was picked, as a truncated percentage: 3
                // picks in 8 rolls gives 100 * 3 / 8 = 37.5, which is sent as 37.
                Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "averageOfChoosingTheBestLine", (int)(100f * choosingTheBestLine / rolls));
            }
            if (rolls > 0)
            {
                // The time and ratio averages are multiplied by 1000 before truncation so that
                // fractions survive as an int; an average of 2.5 is sent as 2500.
                Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "averageTimeOfChossingLine", (int)(1000f * accumaltiveTimeOfChossingLine / rolls));
            }
            if (choosingTheBestLine > 0)
            {
                Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "averageTimeOfChossingBestLine", (int)(1000f * accumaltiveTimeOfChoosingTheBestLine / choosingTheBestLine));
            }
            if (rolls > 0)
            {
                Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "averageBetValue", (int)(1000f * accumaltiveBetValue / rolls));
            }
            if (rolls > 0)
            {
                Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "averageChosenWinRatio", (int)(1000f * accumaltiveChosenWinRatio / rolls));
            }
            if (rolls > 0)
            {
                Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_PLAY, SlotMachineGoogleAnaltyicsHelper.ACTION_SESSION, "AverageBestRatio", (int)(1000f * accumaltiveBestRatio / rolls));
            }
        }

        /// <summary>
        /// Adds one finished round to the totals. Here a best-line pick means equal win ratios,
        /// unlike EnterNewRound's series-and-symbol test, so the two counts can differ.
        /// </summary>
        public void addRollToStat(FinishedRoundData roundData)
        {
            rolls++;
            // Net result of the round: a bet of 10 with a win of 25 adds 15, and a lost bet of 10
            // adds -10.
            winLose += roundData.actualWin - roundData.betValue;
            if (roundData.chosen.winRatio == roundData.best.winRatio)
            {
                choosingTheBestLine++;
                accumaltiveTimeOfChoosingTheBestLine += roundData.time;
            }
            accumaltiveTimeOfChossingLine += roundData.time;
            accumaltiveBetValue += roundData.betValue;
            // Payout per unit bet for the chosen line; a win of 25 on a bet of 10 adds 2.5. The 1f
            // makes the division floating point.
            accumaltiveChosenWinRatio += 1f * roundData.actualWin / roundData.betValue;
            // Best possible ratio with its bonus multiplier: a ratio of 3 with a multiplier of 2
            // adds 6.
            accumaltiveBestRatio += (float)(1d * roundData.best.winRatio * roundData.best.bonuseMultiplier);
        }
    }
}
