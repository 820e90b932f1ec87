/*
 * Runs a step-by-step tutorial over the player's first rolls on a slot machine, showing and hiding
 * a pointing finger, a spotlight overlay and a text hint. Each call to HandleOnUpdate reads the
 * player's onboarding roll counter and the machine's current state, and maps that pair to a
 * tutorial step. Every step goes through stateProgression, which lays out the three overlays and
 * records the step in lastState. HandleOnButtons and Clear_WRONG_FOR_THE_FIRST_TIME read lastState
 * to dismiss prompts that wait for a button press. During the early rolls it also changes the
 * machine itself: it zeroes one probability, holds the timer stopped and sets up a bonus.
 */
using UnityEngine;
using com.ktsoftware.DynamicTextManager;
public class OnBoardingManager
{
    public enum STATE_PROGRESS
    {
        FIRST_PRESS_ON_SPIN,
        CHOOSE_FIRST_LINE,
        CHOOSE_SECOND_LINE,
        CHOOSE_THIRD_LINE,
        SHOW_BET_BUTTONS,
        CLEAR,
        CONTINUE,
        RIGHT_FOR_THE_FIRST_TIME,
        WRONG_FOR_THE_FIRST_TIME,
        STARTING_TO_COUNT_TIME,
        PRESS_THE_BONUS_MACHINE
    }

    private SlotMachine slotMachineRef;
    private OnBoardingFinger finger;
    private OnBoardingSpotLIght spotLIght;
    private OnBoardingText text;
    /// <summary>
    /// Starts as CLEAR, which matches the constructor hiding every overlay. It is the only record
    /// of what is on screen, and it is read by HandleOnButtons, Clear_WRONG_FOR_THE_FIRST_TIME and
    /// the roll 4–9 and roll 12 branches.
    /// </summary>
    private STATE_PROGRESS lastState = STATE_PROGRESS.CLEAR;
    /// <summary>
    /// These two flags limit the right and wrong first-time messages to one showing each for the
    /// life of this manager. Nothing here resets them.
    /// </summary>
    private bool WasRightForTHeFirstTime;
    private bool WasWrongForTHeFirstTime;
	
	/// <summary>
	/// The machine reference supplies the button positions, the machine state and the machine
	/// logic. All three overlays start hidden, so nothing shows until a step is applied.
	/// </summary>
	public OnBoardingManager(SlotMachine slotMachineRef)
    {
        this.slotMachineRef = slotMachineRef;
        finger = new OnBoardingFinger();
        spotLIght = new OnBoardingSpotLIght();
        text = new OnBoardingText();
        text.Visible = false;
        spotLIght.Visible =  false;
        finger.Visible = false;

    }

    /// <summary>
    /// It clears the wrong-line hint or the bonus-machine prompt on any button press reported here,
    /// whichever button it is. Any other current step stays on screen.
    /// </summary>
    public void HandleOnButtons()
    {
        switch (lastState)
        {
            case STATE_PROGRESS.WRONG_FOR_THE_FIRST_TIME:
            case STATE_PROGRESS.PRESS_THE_BONUS_MACHINE:
                stateProgression(STATE_PROGRESS.CLEAR);
                break;
        }
    }

    public void HandleOnUpdate(FinishedRoundData finishedRoundData)
    {
        // Past roll 25 the tutorial does nothing at all. Up to roll 10 the timer is forced to stop
        // on every call, so from roll 11 on this code stops holding it, which is when the time
        // hint appears.
        if (PLayer.Instance.OnBoardingRollCounter > 25) return;
        if (PLayer.Instance.OnBoardingRollCounter <= 10) slotMachineRef.TimeIsStopped = true;
         

        // Counters 13 to 19 and 22 to 25 have no case, so those rolls change nothing on screen.
        switch (PLayer.Instance.OnBoardingRollCounter)
        {
            case 0:
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS)
                {
                    // While the counter is 0 and the machine is between runs, this zeroes entry 3
                    // of the probability array and recalculates the accumulated values. It repeats
                    // on every such call along with the spin prompt.
                    slotMachineRef.machineLogic.probs[3] = 0;
                    slotMachineRef.machineLogic.CalcAccumaltiveProbces();
                    stateProgression(STATE_PROGRESS.FIRST_PRESS_ON_SPIN);
                } 
                break;
            // Rolls 1 to 3 follow one pattern against the machine state. Spinning clears the
            // overlay and passes this roll's line step to the machine logic. Stopped shows the
            // finger gesture for that line. Images chosen clears it again, and between runs
            // prompts the next spin.
            case 1:
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.SPINNING)
                {
                    stateProgression(STATE_PROGRESS.CLEAR);
                    slotMachineRef.machineLogic.OnBoardingHandler(STATE_PROGRESS.CHOOSE_FIRST_LINE);

                }

                // In case the time run out
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.STOPPED)
                    stateProgression(STATE_PROGRESS.CHOOSE_FIRST_LINE);


                // In case the time run out
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.IMAGES_CHOSEN)
                    stateProgression(STATE_PROGRESS.CLEAR);


                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS)
                    stateProgression(STATE_PROGRESS.FIRST_PRESS_ON_SPIN);
                

                break;
            case 2:
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.SPINNING)
                {
                    stateProgression(STATE_PROGRESS.CLEAR);
                    slotMachineRef.machineLogic.OnBoardingHandler(STATE_PROGRESS.CHOOSE_SECOND_LINE);
                }

                // In case the time run out
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.STOPPED)
                    stateProgression(STATE_PROGRESS.CHOOSE_SECOND_LINE);

                // In case the time run out
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.IMAGES_CHOSEN)
                    stateProgression(STATE_PROGRESS.CLEAR);


                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS)
                    stateProgression(STATE_PROGRESS.FIRST_PRESS_ON_SPIN);


                break;
            case 3:
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.SPINNING)
                {
                    stateProgression(STATE_PROGRESS.CLEAR);
                    slotMachineRef.machineLogic.OnBoardingHandler(STATE_PROGRESS.CHOOSE_THIRD_LINE);
                }

                // In case the time run out
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.STOPPED)
                    stateProgression(STATE_PROGRESS.CHOOSE_THIRD_LINE);


                // In case the time run out
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.IMAGES_CHOSEN)
                    stateProgression(STATE_PROGRESS.CLEAR);


                // After the third guided line, the between-runs prompt switches to the free-play
                // CONTINUE hint instead of the spin prompt.
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS)
                    stateProgression(STATE_PROGRESS.CONTINUE);


                break;
            case 4:

            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                // This clears every update during rolls 4 to 9, except a first-time message, which
                // only comes from the BETWEEN_RUNS block below and stays until the next spin.
                if (lastState != STATE_PROGRESS.RIGHT_FOR_THE_FIRST_TIME && lastState != STATE_PROGRESS.WRONG_FOR_THE_FIRST_TIME)
                    stateProgression(STATE_PROGRESS.CLEAR);
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS)
                {

                    // The two tests are exclusive, so at most one message fires per call. Example:
                    // best and chosen ratios of 3 and 3 show the right message once; a later round
                    // of 3 against 2 shows the wrong message once; after that, neither shows
                    // again.
                    if (!WasRightForTHeFirstTime && finishedRoundData.best.winRatio == finishedRoundData.chosen.winRatio)
                    {
                        WasRightForTHeFirstTime = true;
                        stateProgression(STATE_PROGRESS.RIGHT_FOR_THE_FIRST_TIME);
                    }

                    if (!WasWrongForTHeFirstTime && finishedRoundData.best.winRatio != finishedRoundData.chosen.winRatio)
                    {
                        WasWrongForTHeFirstTime = true;
                        stateProgression(STATE_PROGRESS.WRONG_FOR_THE_FIRST_TIME);
                    }

                }

                // In case the current state isn't CLEAR and the machine is SPINNING 
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.SPINNING && lastState != STATE_PROGRESS.CLEAR)
                    stateProgression(STATE_PROGRESS.CLEAR);
                break;
            case 10:

                // While between runs at roll 10, this replaces all active bonuses with bonus 2 and
                // stamps the total roll count as the last roll. It then re-evaluates and shows the
                // bonuses, repeating on every call until the machine leaves BETWEEN_RUNS.
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS)
                {
                    stateProgression(STATE_PROGRESS.CLEAR);
                    PLayer.Instance.BonusManager.RemoveAllActiveBonuses();
                    PLayer.Instance.BonusManager.AddToActive(2);
                    PLayer.Instance.BonusManager.SetLastRoll(PLayer.Instance.TotalRollsPlayed);
                    slotMachineRef.machineLogic.EvaluateBounses();
                    slotMachineRef.ShowBonuses();

                }
                

                break;
            case 11:
                // Roll 11 is the first roll without the forced timer stop, so a spin shows the
                // time hint. STARTING_TO_COUNT_TIME touches only the text, and the hint is cleared
                // once the machine stops.
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.SPINNING)
                    stateProgression(STATE_PROGRESS.STARTING_TO_COUNT_TIME);
                // In case the time run out
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.STOPPED)
                    stateProgression(STATE_PROGRESS.CLEAR);
                break;
            case 12:
                // In case the current state isn't CLEAR and the machine is SPINNING 
                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.SPINNING && lastState != STATE_PROGRESS.CLEAR)
                    stateProgression(STATE_PROGRESS.CLEAR);
                break;
            case 20:

               // At roll 20, once images are chosen, the finger points at the bonus machine. A
               // button press through HandleOnButtons clears it, and so does the first spin at
               // roll 21.
               if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.IMAGES_CHOSEN)
                    stateProgression(STATE_PROGRESS.PRESS_THE_BONUS_MACHINE); 
                break;

            case 21:

                if (slotMachineRef.machineState == SlotMachinceSkeleton.SlotMachineState.SPINNING)
                    stateProgression(STATE_PROGRESS.CLEAR);
                break;
        }
       
     }

        /// <summary>
        /// Only the wrong-line hint is cleared; any other step is left as it is.
        /// </summary>
        public void Clear_WRONG_FOR_THE_FIRST_TIME()
        {
            if (lastState == STATE_PROGRESS.WRONG_FOR_THE_FIRST_TIME) stateProgression(STATE_PROGRESS.CLEAR);
        }
        
        /// <summary>
        /// A step's overlay layout is applied first and then stored in lastState. Overlays a step
        /// does not set keep whatever the previous step left. For example, RIGHT_FOR_THE_FIRST_TIME
        /// never touches the finger, and STARTING_TO_COUNT_TIME changes only the text.
        /// </summary>
        private void stateProgression(STATE_PROGRESS stateProgress)
    {
       switch (stateProgress) {
            case STATE_PROGRESS.FIRST_PRESS_ON_SPIN:
                finger.finger.animation.Stop();
                finger.locateOnScreen(slotMachineRef.spinButton.location.center);
                finger.Visible = true;
                finger.animatePress();
                spotLIght.spotLight.ChangePlaneTexture("OnBoarding/spin");
                spotLIght.Visible =  true;
                text.Visible = true;
                    text.locateInScreenSpace(new Vector2(-0.4f,-0.25f), true);
               
               text.UpdateText(Strings.PRESS_THE_SPIN_BUTTON);
                break;
            case STATE_PROGRESS.CLEAR :
                finger.Visible = false;
                spotLIght.Visible = false;
                text.Visible = false;
             break;
            case STATE_PROGRESS.CHOOSE_FIRST_LINE:
            case STATE_PROGRESS.CHOOSE_SECOND_LINE:
            case STATE_PROGRESS.CHOOSE_THIRD_LINE:
                finger.Visible = true;
                text.Visible = true;
                // The finger is placed at the origin first, and then each line step animates it.
                // The first two steps sweep straight across the middle from x -0.75 to 0.75.
                finger.locateOnScreen(new Vector2(0, 0));
                if (stateProgress == STATE_PROGRESS.CHOOSE_FIRST_LINE)
                {
                    finger.animateFromTo(new Vector2(-0.75f, 0),new Vector2(0.75f, 0));
                    spotLIght.spotLight.ChangePlaneTexture("OnBoarding/middle");
                    text.locateInScreenSpace(new Vector2(-0.4f, 0.5f), true);
                    text.UpdateText(Strings.MARK_THE_WIN_LINE);
                }
                else if (stateProgress == STATE_PROGRESS.CHOOSE_SECOND_LINE)
                {
                    finger.animateFromTo(new Vector2(-0.75f, 0.0f), new Vector2(0.75f, 0));
                        spotLIght.spotLight.ChangePlaneTexture("OnBoarding/middle");
                        text.locateInScreenSpace(new Vector2(-0.4f, 0.5f), true);
                        text.UpdateText(Strings.DID_YOU_SPOT_THE_3_SEVENS);
                }
                else if (stateProgress == STATE_PROGRESS.CHOOSE_THIRD_LINE)
                {
                    // The third path runs from the left edge up to (-0.4, 0.4), down through the
                    // centre to (0.4, -0.4), and back up to (0.75, 0) on the right. Each corner
                    // point is listed twice, matching the zigzag spotlight texture set next.
                    finger.animateOnPoints(new Vector2[] { new Vector2(-0.75f, 0.0f), new Vector2(-0.5f, 0.2f),
                                                            new Vector2(-0.4f, 0.4f) , new Vector2(-0.4f, 0.4f) , new Vector2(0.0f, 0.0f), 
                                                            new Vector2(0.4f, -0.4f), new Vector2(0.4f, -0.4f),  new Vector2(0.5f, -0.2f),
                                                           new Vector2(0.75f, 0.0f)});
                    spotLIght.spotLight.ChangePlaneTexture("OnBoarding/zigzag");
                    text.locateInScreenSpace(new Vector2(0.40f, 0.5f), true);
                    text.UpdateText("The line can go\nup and down");
                }

                // Visibility is set after the branch, so every line step ends with the spotlight
                // shown whatever texture it chose.
                spotLIght.Visible = true;
                break;
            // CONTINUE hides the finger but keeps the spotlight on the spin texture with the text
            // in the spin prompt's position.
            case STATE_PROGRESS.CONTINUE :
                text.Visible = true;
                text.UpdateText("Try For yourself\nTip:\n\nMore is better");
                finger.Visible = false;
                spotLIght.spotLight.ChangePlaneTexture("OnBoarding/spin");
                text.locateInScreenSpace(new Vector2(-0.4f, -0.25f), true);
                spotLIght.Visible = true;
                break;
            case STATE_PROGRESS.RIGHT_FOR_THE_FIRST_TIME :
                text.Visible = true;
                text.locateInScreenSpace(new Vector2(-0.4f, 0.25f), false);
                text.UpdateText("When the best\nline is chosen the\nstrike leds are lit\n\nTry to get five\nPress spin to continue");
                spotLIght.Visible = true;
                spotLIght.spotLight.ChangePlaneTexture("OnBoarding/strike");
                break;
            case STATE_PROGRESS.WRONG_FOR_THE_FIRST_TIME :
                text.Visible = true;
                // Unlike the right message, this one hides the spotlight and points the finger at
                // the win-ratio button. HandleOnButtons or Clear_WRONG_FOR_THE_FIRST_TIME
                // dismisses it.
                text.locateInScreenSpace(new Vector2(0.40f, 0.25f), false);
                text.UpdateText("Press on the Win Button to\nsee line order");
                spotLIght.Visible = false;
                finger.Visible = true;
                finger.locateOnScreen(slotMachineRef.winRatioButton.location.center);
                finger.finger.animation.Stop();
                finger.animatePress();
                break;
            case STATE_PROGRESS.STARTING_TO_COUNT_TIME :
                text.Visible = true;
                text.locateInScreenSpace(new Vector2(0.45f, -0.4f),true);
                text.UpdateText("The time\nis running");
                break;
            case STATE_PROGRESS.PRESS_THE_BONUS_MACHINE:
                finger.finger.animation.Stop();
                finger.locateOnScreen(slotMachineRef.bonusMain.location.center);
                finger.Visible = true;
                finger.animatePress();
                text.Visible = true;
                text.locateInScreenSpace(new Vector2(0.5f, 0.0f), true);
                text.UpdateText("Check out the\nbonus machine");
                break;
        }
        // The step is recorded after its visuals, so lastState always names the step most recently
        // applied.
        lastState = stateProgress;
    }

   
}
