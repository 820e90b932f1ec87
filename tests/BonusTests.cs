/*
 * Drives the bonus features through the same taps, drags and engine runs a player would make, then
 * checks the screen text, the machine state and the player's bonus manager. Screen positions are
 * fractions of the screen, and the small bonus machine's wheels and rows, the bonus button and the
 * three bonus slots are kept as constants. The helpers build on each other: PlayRoll and
 * PlayRightRoll spin, mark a line and call EndRound, which also closes a level up dialog before
 * the next roll. OpenBonusMachine returns the bonus machine's logic through reflection so tests
 * can read which symbols were marked. Activate sets the active bonuses directly without playing
 * the bonus machine.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The bonus machine, the clickable bonuses and the onboarding rolls (jobs 11-13) driven as the
/// host does, then the rules they rest on.
/// </summary>
public class BonusTests : GameTest
{
	// The three wheels and front rows (top first) of the small bonus machine, the main machine's
	// wheels and rows, the bonus button and the three bonus slots.
	static readonly float[] BonusWheelX = { 0.924f, 0.946f, 0.968f };
	/// <summary>
	/// Rows are screen fractions that fall from top to bottom, so BonusRowY[1] is the front middle
	/// row the tests drag along.
	/// </summary>
	static readonly float[] BonusRowY = { 0.287f, 0.267f, 0.247f };
	/// <summary>
	/// Slot 0 is the top bonus slot; TapSlot indexes this array, so slots run from 0 to 2.
	/// </summary>
	static readonly float[] SlotY = { 0.75f, 0.575f, 0.4f };
	const float BonusX = 0.948f, BonusY = 0.253f, SlotX = 0.951f;

	/// <summary>Taps the bonus button and lets the bonus machine's wheels stop.</summary>
	static SlotLogicBase OpenBonusMachine(SlotMachine machine)
	{
		Tap(BonusX, BonusY);
		Engine.Run(4);
		// slotLogic is a private field declared on SlotMachinceSkeleton, so it is looked up on
		// that type rather than on the bonus machine's own type; with no bonus machine open,
		// bonusSlotMachine is null and GetValue throws.
		return (SlotLogicBase)typeof(SlotMachinceSkeleton).GetField("slotLogic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(machine.bonusSlotMachine);
	}

	/// <summary>A bonus slot acts when its release animation ends.</summary>
	static void TapSlot(int slot)
	{
		Tap(SlotX, SlotY[slot]);
		Engine.Run(1);
	}

	/// <summary>Makes the potential bonuses of these kinds the active ones, as the onboarding's tenth roll does.</summary>
	static void Activate(SlotMachine machine, params Bonus.BONUS_KIND[] kinds)
	{
		BonusManager bonusManager = PLayer.Instance.BonusManager;
		bonusManager.RemoveAllActiveBonuses();
		// Bonuses are added by their index in the potential list, so each kind must be among the
		// potential bonuses, which depends on the upgrades the machine was opened with; otherwise
		// FindIndex gives -1.
		foreach (Bonus.BONUS_KIND kind in kinds) bonusManager.AddToActive(bonusManager.getPotenialBonusesFor().FindIndex(b => b.Kind == kind));
		// Records the current roll as the purchase roll, so the bonuses' ten-roll life starts now;
		// a test that needs an older purchase calls SetLastRoll again afterwards.
		bonusManager.SetLastRoll(PLayer.Instance.TotalRollsPlayed);
		// Evaluating before showing makes the slots and frames reflect the new active list before
		// the short run lets them draw.
		machine.machineLogic.EvaluateBounses();
		machine.ShowBonuses();
		Engine.Run(0.5f);
	}

	/// <summary>Lets the round's coins land and closes a level up dialog.</summary>
	static void EndRound()
	{
		Engine.Run(4);
		// The tap closes the level up dialog, so a roll that crosses a level does not leave it on
		// the screen.
		if (ScreenText().Contains("Level Up!")) { Tap(0.642f, 0.358f); Engine.Run(1); }
	}

	/// <summary>A roll with the middle row marked.</summary>
	static void PlayRoll()
	{
		SpinAndStop();
		// Drags from the left edge to the right edge at mid height, across every wheel's middle
		// row.
		Drag(0.1f, 0.5f, 0.9f, 0.5f);
		EndRound();
	}

	static void PlayRightRoll(SlotMachine machine)
	{
		SpinAndStop();
		MarkBestLine(machine);
		EndRound();
	}

	#region Jobs

	[Fact]
	public void Job11_TheBonusMachineMakesTheMarkedBonusesActiveAndCloses()
	{
		// Two simultaneous bonuses are allowed, so of the three marked wheels only the first two
		// give active bonuses, as the assert on wheels 0 and 1 below checks.
		SlotMachine machine = OpenMachine(("BonusnumberOfSimulatneousBonusesPossible", 2));
		Assert.Contains("BonusButtonText \"Play\"", ScreenText());
		SlotLogicBase logic = OpenBonusMachine(machine);
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.BONUS_SLOT, machine.machineState);
		Assert.DoesNotContain("BonusButtonPlane", ScreenText());
		// Dragging along the middle row from the first to the third wheel marks front index 1 on
		// all three wheels.
		Drag(BonusWheelX[0], BonusRowY[1], BonusWheelX[2], BonusRowY[1]);
		List<Bonus> potential = PLayer.Instance.BonusManager.getPotenialBonusesFor();
		List<Bonus> active = PLayer.Instance.BonusManager.GetActiveBounsList();
		Assert.Equal(new[] { 1, 1, 1 }, new[] { logic.GetFrontPressedSymbolIndex(0), logic.GetFrontPressedSymbolIndex(1), logic.GetFrontPressedSymbolIndex(2) });
		Assert.Equal(new[] { potential[logic.GetFrontPressedSymbolForWheel(0)], potential[logic.GetFrontPressedSymbolForWheel(1)] }, active);
		// After the wait the bonus machine closes, the button counts the ten rolls the bonuses
		// last, and slots one and two show the bonuses' textures.
		Engine.Run(3);
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS, machine.machineState);
		Assert.Equal(active, machine.machineLogic.evaluatedBonuses);
		string screen = ScreenText();
		Assert.Contains("BonusButtonText \"10\"", screen);
		Assert.Contains("bonus1Plane graphics/" + active[0].BonusTextureName, screen, System.StringComparison.OrdinalIgnoreCase);
		Assert.Contains("bonus2Plane graphics/" + active[1].BonusTextureName, screen, System.StringComparison.OrdinalIgnoreCase);
	}

	[Fact]
	public void Job12_ClickableBonusesStopTimeShowTheBestLineAndSpinAgain()
	{
		SlotMachine machine = OpenMachine(("Upgrade_Stop time", 1), ("Upgrade_Spin again", 1), ("Upgrade_Show best line", 1), ("BonusnumberOfSimulatneousBonusesPossible", 3));
		// The order of activation fills the slots: slot 0 stop time, slot 1 best line, slot 2
		// re-roll, which the TapSlot calls below follow.
		Activate(machine, Bonus.BONUS_KIND.STOP_TIME, Bonus.BONUS_KIND.BEST_LNE_IF_THREE, Bonus.BONUS_KIND.RE_ROLL);
		string screen = ScreenText();
		Assert.Contains("bonusframe1Plane graphics/bonus frames/pressable-frame", screen);
		// The re-roll bonus starts with one click left.
		Assert.Contains("bonusframe3Text \"1\"", screen);
		SpinAndStop();
		TapSlot(0);
		Assert.True(machine.TimeIsStopped);
		TapSlot(1);
		Assert.Contains("BestLineDrawerss4", ScreenText());
		// The wait leaves the machine STOPPED, the state from which the third slot's re-roll
		// starts a new spin.
		Engine.Run(6);
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.STOPPED, machine.machineState);
		TapSlot(2);
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.SPINNING, machine.machineState);
		// The re-roll counts as a roll, and its frame drops to 0 clicks left.
		Assert.Equal(195, PLayer.Instance.GetGC());
		Assert.Equal(32, PLayer.Instance.TotalRollsPlayed);
		Assert.Contains("bonusframe3Text \"0\"", ScreenText());
	}

	[Fact]
	public void Job13_OnboardingPromptsThenGivesABonusAtRollTenAndPointsAtTheBonusMachineAtRollTwenty()
	{
		Load("SlotMachine");
		Engine.Run(0.5f);
		SlotMachine machine = GameObject.Find("SlotMachine").GetComponent<SlotMachine>();
		// The screen text holds the two characters backslash and n where these prompts break,
		// hence the doubled backslashes.
		Assert.Contains("\"Press The\\n\\nspin Button\"", ScreenText());
		SpinAndStop();
		Assert.Contains("\"Mark the\\nwin line\"", ScreenText());
		// The finger's path runs along the middle row, where its holder was placed.
		Assert.Equal(GameObject.Find("fingerHolder").transform.position.y, GameObject.Find("OnBoardigfinger").transform.position.y, 3);
		MarkBestLine(machine);
		EndRound();
		Assert.True(PLayer.Instance.GetGC() > 95);
		for (int roll = 2; roll <= 10; roll++) PlayRightRoll(machine);
		// The tenth onboarding roll makes the potential bonus at index 2 the only active one.
		Bonus given = PLayer.Instance.BonusManager.getPotenialBonudByIndex(2);
		Assert.Equal(new[] { given }, PLayer.Instance.BonusManager.GetActiveBounsList());
		Assert.Contains("bonus1Plane graphics/" + given.BonusTextureName, ScreenText(), System.StringComparison.OrdinalIgnoreCase);
		// Rolls 11 to 20 lead to the bonus machine prompt, which opening the machine then removes.
		for (int roll = 11; roll <= 20; roll++) PlayRightRoll(machine);
		string screen = ScreenText();
		Assert.Contains("\"Check out the\\nbonus machine\"", screen);
		Assert.Contains("BonusButtonText \"Play\"", screen);
		OpenBonusMachine(machine);
		Assert.DoesNotContain("Check out the", ScreenText());
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.BONUS_SLOT, machine.machineState);
	}

	#endregion

	#region Rules

	[Fact]
	public void TheBonusLogicHasOneSymbolPerPotentialBonusWithItsProbAsOdds()
	{
		OpenMachine(("Upgrade_Stop time", 1));
		List<Bonus> potential = PLayer.Instance.BonusManager.getPotenialBonusesFor();
		// Zero odds keep the first bonus's symbol off the wheels, which is why every symbol below
		// must fall between 1 and Count - 1.
		potential[0].Prob = 0;
		BonusSlotLogic logic = new BonusSlotLogic(3, 20, 3);
		// There is one symbol type per potential bonus, and each bonus's Prob is copied as that
		// symbol's odds.
		Assert.Equal(potential.Count, logic.numberOfTypesOsSymbols);
		for (int i = 0; i < potential.Count; i++) Assert.Equal(potential[i].Prob, logic.probs[i]);
		logic.StartNewRoll();
		for (int w = 0; w < 3; w++)
			foreach (int symbol in logic.getSymbolsForWheel(w)) Assert.InRange(symbol, 1, potential.Count - 1);
	}

	[Fact]
	public void TimeRunningOutOnTheBonusMachineCompletesTheLineAndOneSlotTakesTheFirstWheelsBonus()
	{
		SlotMachine machine = OpenMachine();
		SlotLogicBase logic = OpenBonusMachine(machine);
		// Only the first wheel's top row is marked; when time runs out, the other wheels are
		// filled with their middle row, index 1.
		Tap(BonusWheelX[0], BonusRowY[0]);
		Engine.Run(6);
		Assert.Equal(new[] { 0, 1, 1 }, new[] { logic.GetFrontPressedSymbolIndex(0), logic.GetFrontPressedSymbolIndex(1), logic.GetFrontPressedSymbolIndex(2) });
		// With the default of one bonus slot, only the first wheel's bonus becomes active, and the
		// purchase is recorded at roll 30.
		Assert.Equal(new[] { PLayer.Instance.BonusManager.getPotenialBonudByIndex(logic.GetFrontPressedSymbolForWheel(0)) }, PLayer.Instance.BonusManager.GetActiveBounsList());
		Assert.Equal(30, PLayer.Instance.BonusManager.LastRollWhenBonusesWereBought);
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS, machine.machineState);
	}

	[Fact]
	public void TheBonusMachineOffersUpgradesBoughtSinceTheGameStartedOnItsWheels()
	{
		SlotMachine machine = OpenMachine();
		Upgrade stopTime = PLayer.Instance.UpgradesManager.Upgrades.Find(u => u.UpgradeKind == Upgrade.UPGRADE_KIND.BONUS_STOP_TIME);
		PLayer.Instance.UpgradesManager.BuyUpgrade(stopTime, true);
		OpenBonusMachine(machine);
		List<Bonus> potential = PLayer.Instance.BonusManager.getPotenialBonusesFor();
		int index = potential.FindIndex(b => b.Kind == Bonus.BONUS_KIND.STOP_TIME);
		Assert.True(index >= 0);
		Assert.Equal("graphics/bonus/freez-time", BonusSymbolLoader.Instance.getMaterial(index).mainTexture.name);
		// An index one past the last potential bonus gives no material.
		Assert.Null(BonusSymbolLoader.Instance.getMaterial(potential.Count));
		List<Material> symbols = new List<Material>();
		for (int i = 0; i < potential.Count; i++) symbols.Add(BonusSymbolLoader.Instance.getMaterial(i));
		Material[] wheel = GameObject.Find("BonusWheel1").renderer.sharedMaterials;
		// The wheel holds 22 materials, and only the first 20 are checked to be bonus symbols.
		Assert.Equal(22, wheel.Length);
		for (int i = 0; i < 20; i++) Assert.Contains(wheel[i], symbols);
	}

	[Fact]
	public void ActiveBonusesLastTenRollsThenTheButtonSaysPlayAndTheyAreTakenOff()
	{
		SlotMachine machine = OpenMachine();
		Activate(machine, Bonus.BONUS_KIND.TIME_EXTENSION);
		// Backdates the purchase to roll 22, so the ten-roll life is nearly used: the next roll
		// leaves the button counting 1, and the roll after it takes the bonus off.
		PLayer.Instance.BonusManager.SetLastRoll(22);
		PlayRoll();
		Assert.Contains("BonusButtonText \"1\"", ScreenText());
		// The active time extension raises the choosing time limit to 10.
		Assert.Equal(10f, machine.machineLogic.GetTimeLimitForChoosing());
		// Tapping the bonus button while bonuses are still active opens no bonus machine.
		Tap(BonusX, BonusY);
		Engine.Run(1);
		Assert.Null(machine.bonusSlotMachine);
		PlayRoll();
		Assert.Contains("BonusButtonText \"Play\"", ScreenText());
		Assert.Empty(machine.machineLogic.evaluatedBonuses);
		OpenBonusMachine(machine);
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.BONUS_SLOT, machine.machineState);
	}

	[Fact]
	public void BeforeRollElevenTheBonusButtonOpensNothing()
	{
		// With ten onboarding rolls counted the button reads Play, yet a tap creates no bonus
		// machine controller.
		SlotMachine machine = OpenMachine(("OnBoardingRollCounter", 10));
		Assert.Contains("BonusButtonText \"Play\"", ScreenText());
		Tap(BonusX, BonusY);
		Engine.Run(1);
		Assert.Null(GameObject.Find("BonusSLotMachineController"));
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS, machine.machineState);
	}

	[Fact]
	public void AClickableBonusCountsOneClickARollAndIsSpentAtZero()
	{
		// Level 2 of the stop time upgrade gives two clicks. A tap before any spin counts nothing,
		// two taps in one roll count once, the next roll spends the second click, and a third
		// roll's tap leaves ClickCount at 2 and time running.
		SlotMachine machine = OpenMachine(("Upgrade_Stop time", 2));
		Activate(machine, Bonus.BONUS_KIND.STOP_TIME);
		ClickAbleBonus stopTime = (ClickAbleBonus)PLayer.Instance.BonusManager.GetActiveBounsList()[0];
		TapSlot(0);
		Assert.Equal(0, stopTime.ClickCount);
		SpinAndStop();
		TapSlot(0);
		TapSlot(0);
		Assert.Equal(1, stopTime.ClickCount);
		Assert.Contains("bonusframe1Text \"1\"", ScreenText());
		Drag(0.1f, 0.5f, 0.9f, 0.5f);
		EndRound();
		SpinAndStop();
		TapSlot(0);
		Assert.Contains("bonusframe1Text \"0\"", ScreenText());
		Drag(0.1f, 0.5f, 0.9f, 0.5f);
		EndRound();
		SpinAndStop();
		TapSlot(0);
		Assert.Equal(2, stopTime.ClickCount);
		Assert.False(machine.TimeIsStopped);
	}

	[Fact]
	public void UnlockingBonusSlotsTakesSlotDollarsAndTheThirdCostsMore()
	{
		// With 130 slot dollars, the second slot costs 25 (105 left) and the third costs 100 (5
		// left).
		OpenMachine(("SDCount", 130));
		TapSlot(1);
		Assert.Contains("\"Unlcok This Bonus for\\n25 Slot Dollars\"", ScreenText());
		Tap(0.78f, 0.4f);
		Engine.Run(0.5f);
		Assert.Equal(105, PLayer.Instance.GetSD());
		Assert.Contains("bonusframe2Plane graphics/bonus frames/opened-2", ScreenText());
		Assert.Equal(2, PlayerPrefs.GetInt("BonusnumberOfSimulatneousBonusesPossible", 0));
		TapSlot(2);
		Assert.Contains("\"Unlcok This Bonus for\\n100 Slot Dollars\"", ScreenText());
		// The third slot's confirm button sits higher than the second slot's, which is at 0.4.
		Tap(0.78f, 0.47f);
		Engine.Run(0.5f);
		Assert.Equal(5, PLayer.Instance.GetSD());
		Assert.Contains("bonusframe3Plane graphics/bonus frames/opened-3", ScreenText());
	}

	[Fact]
	public void TooFewSlotDollarsToUnlockOffersTheMoneyShop()
	{
		// 10 slot dollars are below the 25 the second slot costs.
		SlotMachine machine = OpenMachine(("SDCount", 10));
		SpinAndStop();
		// During a spin a locked slot offers no unlock; it is offered again once the round ends.
		TapSlot(1);
		Assert.DoesNotContain("Unlcok", ScreenText());
		Drag(0.1f, 0.5f, 0.9f, 0.5f);
		EndRound();
		TapSlot(1);
		Tap(0.78f, 0.4f);
		Engine.Run(0.5f);
		Assert.Contains("\"Not Enough SD\\nOpen Shop?\"", ScreenText());
		Assert.Equal(10, PLayer.Instance.GetSD());
		Assert.Equal(1, PLayer.Instance.BonusManager.NumberOfSimulatneousBonusesPossible);
		// Accepting the prompt opens the shop on its money page, with nothing spent and still only
		// one slot.
		Tap(0.37f, 0.4f);
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("ShopScreen3"));
		Assert.True(Shop3Controller.ShowOnlyMoneyShop);
	}

	[Fact]
	public void TheFirstRightLineShowsTheStrikeHintAndTheFirstWrongOneTheWinButtonHintUntilTheWinTable()
	{
		// Starts at the third onboarding roll, so the next right line is the first one the hints
		// react to.
		SlotMachine machine = OpenMachine(("OnBoardingRollCounter", 3), ("TotalRollsPlayed", 3));
		PlayRightRoll(machine);
		Assert.Contains("Try to get five", ScreenText());
		// A tap at the bottom left leaves the strike hint showing.
		Tap(0.278f, 0.073f);
		Engine.Run(0.5f);
		Assert.Contains("Try to get five", ScreenText());
		// A straight row that scores below the best line, checked while the finger is still down.
		bool wrong = false;
		// Plays rolls until a marked row scores differently from the best line, and gives up once
		// the onboarding counter reaches 9.
		while (!wrong && PLayer.Instance.OnBoardingRollCounter < 9)
		{
			SpinAndStop();
			WinData best = new WinData(5);
			machine.machineLogic.GetBestWinData(ref best);
			int row = -1;
			while (!wrong && ++row < 3)
			{
				// Holds the mouse down over each wheel of the row with a step between, so the line
				// is marked one wheel at a time while the button is still pressed.
				for (int w = 0; w < 5; w++) { Input.SetMouse(At(WheelX[w], RowY[row]), true); Engine.Step(); }
				WinData chosen = new WinData(5);
				machine.machineLogic.CheckForWin(ref chosen);
				// A differing winRatio tells a wrong line from the best one.
				wrong = chosen.winRatio != best.winRatio;
			}
			// Releases over the last wheel; if no row was wrong, row has reached 3, and Min keeps
			// the index at the bottom row, 2.
			Input.SetMouse(At(WheelX[4], RowY[System.Math.Min(row, 2)]), false);
			EndRound();
		}
		Assert.Contains("\"Press on the Win Button to\\nsee line order\"", ScreenText());
		// Tapping the win button at the top right clears the hint.
		Tap(0.954f, 0.917f);
		Engine.Run(0.5f);
		Assert.DoesNotContain("Press on the Win Button", ScreenText());
	}

	#endregion
}
