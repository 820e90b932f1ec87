/*
 * Tests the machine scene through taps and drags on the host screen. Then it tests
 * SlotMachineLogic on its own through the nested Logic subclass, which sets the three front rows
 * by hand and marks a line as a finger would. Scene tests start from OpenMachine's 200 coins and a
 * bet of 5, so an expected balance reads as 195 plus the win. Rule tests name symbols with the
 * constants from J to CHERRY. They compare WinData's symbol, series length from the first wheel,
 * ratio, bonus multiplier and whole-coin total.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The machine scene (jobs 3-10) driven as the host does, then the rules of SlotMachineLogic.
/// </summary>
public class SlotMachineTests : GameTest
{
	// Where the buttons sit on the screen.
	const float SpinX = 0.5f, SpinY = 0.114f;

	/// <summary>
	/// Scores the line currently marked in the logic, so after a round it returns the line the
	/// player chose.
	/// </summary>
	static WinData Chosen(SlotMachine machine)
	{
		WinData chosen = new WinData(5);
		machine.machineLogic.CheckForWin(ref chosen);
		return chosen;
	}

	#region Jobs

	[Fact]
	public void Job3_SpinTakesTheBetAndStopsTheWheels()
	{
		SlotMachine machine = OpenMachine();
		Tap(SpinX, SpinY);
		// The bet is taken at the tap, before the wheels stop: 200 minus 5.
		Assert.Equal(195, PLayer.Instance.GetGC());
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.SPINNING, machine.machineState);
		Engine.Run(5);
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.STOPPED, machine.machineState);
		// The onboarding prefs seeded 30 rolls, and this spin makes 31.
		Assert.Equal(31, PLayer.Instance.TotalRollsPlayed);
	}

	[Fact]
	public void Job4_DraggingALinePaysTheWinAndDrawsTheBestLine()
	{
		SlotMachine machine = OpenMachine();
		SpinAndStop();
		// A drag across the middle row marks all five wheels.
		Drag(0.1f, 0.5f, 0.9f, 0.5f);
		WinData chosen = Chosen(machine);
		Assert.Equal(5, chosen.pressedWheelData.GetNumberOfWheelsPressed());
		// Four seconds cover scoring, paying and the line animations before the next run can
		// start.
		Engine.Run(4);
		Assert.Equal(195 + chosen.totalWin, PLayer.Instance.GetGC());
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS, machine.machineState);
		string screen = ScreenText();
		Assert.Contains("BalanceTextText \"" + PLayer.Instance.GetGC() + "\"", screen);
		Assert.Contains("ChosenLineDrawerss4", screen);
		Assert.Contains("BestLineDrawerss4", screen);
		Assert.Equal(1, PLayer.Instance.Statistics.sessionData.rolls);
		Assert.True(PLayer.Instance.GetXP() > 0);
	}

	[Fact]
	public void Job5_TimeRunningOutCompletesAndScoresTheLine()
	{
		SlotMachine machine = OpenMachine();
		SpinAndStop();
		Tap(WheelX[0], RowY[0]);
		// Six seconds outlast the five-second choosing limit. The logic then completes the line on
		// the middle rows, giving rows 0, 1, 1, 1, 1.
		Engine.Run(6);
		PressedWheelsData line = machine.machineLogic.getFrontPressedWheelData();
		Assert.Equal(new[] { 0, 1, 1, 1, 1 }, new[] { line.getPreseedInWheel(0), line.getPreseedInWheel(1), line.getPreseedInWheel(2), line.getPreseedInWheel(3), line.getPreseedInWheel(4) });
		Assert.Equal(1, PLayer.Instance.Statistics.sessionData.rolls);
		Assert.Equal(195 + Chosen(machine).totalWin, PLayer.Instance.GetGC());
	}

	[Fact]
	public void Job6_BetStepsStayWithinMinimumLimitAndBalance()
	{
		SlotMachine machine = OpenMachine(("maxBet", 15));
		// With a maxBet of 15, three steps up go 5, 10, 15 and then stay at 15.
		for (int i = 0; i < 3; i++) { Tap(0.278f, 0.073f); Engine.Run(0.5f); }
		Assert.Equal(15, machine.machineLogic.GetBetValue());
		Assert.Contains("betTextText \"15\"", ScreenText());
		// Three steps down stop at the minimum bet of 5.
		for (int i = 0; i < 3; i++) { Tap(0.072f, 0.073f); Engine.Run(0.5f); }
		Assert.Equal(5, machine.machineLogic.GetBetValue());
		// 200 minus 188 leaves 12 coins. Two steps up reach 10 only, because 15 exceeds the
		// balance.
		PLayer.Instance.AddGoldCoins(-188);
		for (int i = 0; i < 2; i++) { Tap(0.278f, 0.073f); Engine.Run(0.5f); }
		Assert.Equal(10, machine.machineLogic.GetBetValue());
	}

	[Fact]
	public void Job7_WinTableShowsThePayoutsForTheBetAndCloses()
	{
		OpenMachine();
		Tap(0.954f, 0.917f);
		Engine.Run(0.2f);
		string screen = ScreenText();
		Assert.Contains("Label \"100\"", screen);
		Assert.Contains("Label \"8\"", screen);
		Tap(0.9f, 0.861f);
		Engine.Run(0.2f);
		// With the table closed, no "gui " lines remain in the listing.
		Assert.DoesNotContain("gui ", ScreenText());
	}

	[Fact]
	public void Job8_StreakLightsLedsFillsTheBucketAndTheFifthEmptiesItAndPaysTheBigLed()
	{
		// The streak prefs put the counter at 3 in phase 2 with 7 coins in the bucket. A winning
		// best line lights LED index 3 and adds one coin, so the bucket reads 8.
		SlotMachine machine = OpenMachine(("conssecutiveCounterPrefsKey", 3), ("conssecutiveCounterPhasePrefsKey", 2), ("goldInBucket", 7), ("RankCount", 5), ("XPCount", 1500));
		SpinAndStop();
		MarkBestLine(machine);
		Engine.Run(4);
		string screen = ScreenText();
		Assert.Contains("SingleStrikeLed3Plane", screen);
		Assert.DoesNotContain("SingleStrikeLed4Plane", screen);
		Assert.Contains("BucketTextText \"8\"", screen);

		// Leaving the machine and starting again keeps the bucket and the streak.
		int balance = PLayer.Instance.GetGC();
		// The host restarts on the same folder, so the bucket and streak must come back from
		// storage.
		Engine.Reset();
		ForgetSingletons();
		Engine.DataFolder = dataFolder;
		machine = OpenMachine();
		Assert.Contains("BucketTextText \"8\"", ScreenText());
		Assert.Equal(balance, PLayer.Instance.GetGC());

		SpinAndStop();
		WinData best = MarkBestLine(machine);
		Engine.Run(4);
		// The bucket's 8, the fifth LED's coin and three times the bet for the big LED.
		Assert.Equal(balance - 5 + best.totalWin + 8 + 1 + 15, PLayer.Instance.GetGC());
		// The fifth win of the streak empties the bucket and resets the phase to 0.
		Assert.Contains("BucketTextText \"0\"", ScreenText());
		Assert.Equal(0, PLayer.Instance.Statistics.ConssecutiveCounterPhase);
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS, machine.machineState);
	}

	[Fact]
	public void Job9_LevelUpOpensTheDialogReleasesCoinsAndTheLevelButtonShowsIt()
	{
		// Rich enough that the reward is a tenth of the balance, which the coins on screen must match.
		SlotMachine machine = OpenMachine(("XPCount", 95), ("GCCount", 2000));
		SpinAndStop();
		Drag(0.1f, 0.5f, 0.9f, 0.5f);
		int win = Chosen(machine).totalWin;
		Engine.Run(4);
		string screen = ScreenText();
		Assert.Contains("\"Level Up!\"", screen);
		Assert.Contains("LevelTextText \"2\"", screen);
		// The int cast drops the fraction. With a win of 6, 1995 plus 6 is 2001, the reward is
		// 200, and the balance is 2201.
		Assert.Equal(1995 + win + (int)((1995 + win) * 0.1f), PLayer.Instance.GetGC());
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.BETWEEN_RUNS, machine.machineState);
		Assert.Contains("BalanceTextText \"" + PLayer.Instance.GetGC() + "\"", screen);
		// The first tap closes the level-up dialog. The second taps the level button, which shows
		// the level and XP.
		Tap(0.642f, 0.358f);
		Engine.Run(1);
		Assert.DoesNotContain("Level Up!", ScreenText());
		Tap(0.048f, 0.244f);
		Engine.Run(1);
		Assert.Contains("\"Level 2\\nXP " + PLayer.Instance.GetXP() + "\"", ScreenText());
	}

	[Fact]
	public void Job10_TooLittleMoneyOffersTheMoneyShop()
	{
		SlotMachine machine = OpenMachine(("GCCount", 3));
		// Three coins are below the minimum bet of 5, so the spin is refused and nothing is taken.
		Tap(SpinX, SpinY);
		Assert.Equal(SlotMachinceSkeleton.SlotMachineState.NO_MONEY, machine.machineState);
		Engine.Run(0.5f);
		Assert.Contains("No Money\\nOpen Shop?", ScreenText());
		Assert.Equal(3, PLayer.Instance.GetGC());
		// Yes opens the newer shop set to show only money packs.
		Tap(0.368f, 0.402f);
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("ShopScreen3"));
		Assert.True(Shop3Controller.ShowOnlyMoneyShop);
	}

	#endregion

	#region Rules

	[Fact]
	public void APlayerLeftWithFiveCoinsADayAgoGetsAHundred()
	{
		// The stored bankruptcy time is two days back, in seconds. A player at 5 coins then gets
		// 100, making 105, and the key is removed.
		PlayerPrefs.SetString("bankRuptcyDatesec", "" + (System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond - 2 * 24 * 3600));
		OpenMachine(("GCCount", 5));
		Assert.Equal(105, PLayer.Instance.GetGC());
		Assert.False(PlayerPrefs.HasKey("bankRuptcyDatesec"));
	}

	[Fact]
	public void TheWinPanelShowsOnlyTheIconsOfTheLineItIsShowing()
	{
		SlotMachine machine = OpenMachine();
		WinData best = new WinData(5) { seriesLength = 3, chosenSymbol = CHERRY, totalWin = 30 };
		WinData chosen = new WinData(5) { seriesLength = 5, chosenSymbol = LEMON, totalWin = 20 };
		// The panel alternates between the two lines. When it shows the best line, worth 30 with a
		// series of 3, only icons 0 to 2 may be visible.
		machine.secondaryPanel.setSymbols(best, chosen);
		int bestShown = 0;
		// Forty frames of 0.05 s span two seconds. Frames showing the chosen line are skipped.
		for (int frame = 0; frame < 40; frame++)
		{
			Engine.Run(0.05f);
			string screen = ScreenText();
			if (!screen.Contains("WinTextText \"30\"")) continue;
			bestShown++;
			Assert.Contains("TopPanelSmallIcon2", screen);
			Assert.DoesNotContain("TopPanelSmallIcon3", screen);
			Assert.DoesNotContain("TopPanelSmallIcon4", screen);
		}
		Assert.True(bestShown > 0);
	}

	/// <summary>The logic with its front rows set by hand and a line marked by hand.</summary>
	class Logic : SlotMachineLogic
	{
		/// <summary>
		/// The arguments match the five wheels, twenty sections and three front rows that the code
		/// below uses.
		/// </summary>
		public Logic() : base(5, 20, 3) { }
		public Logic Front(int[] top, int[] middle, int[] bottom)
		{
			// Frontsymbols is indexed by wheel, then row, with row 0 at the top.
			for (int w = 0; w < 5; w++) { Frontsymbols[w][0] = top[w]; Frontsymbols[w][1] = middle[w]; Frontsymbols[w][2] = bottom[w]; }
			return this;
		}
		public WinData Mark(params int[] rows)
		{
			// Presses one row on each wheel, then scores the result the same way the scene does.
			for (int w = 0; w < 5; w++) fingeralgo.press(w, rows[w]);
			WinData win = new WinData(5);
			CheckForWin(ref win);
			return win;
		}
		public WinData Best()
		{
			WinData win = new WinData(5);
			GetBestWinData(ref win);
			return win;
		}
		public int[] Rows(WinData win)
		{
			int[] rows = new int[5];
			for (int w = 0; w < 5; w++) rows[w] = win.pressedWheelData.getPreseedInWheel(w);
			return rows;
		}
		public int Front(int wheel, int row) { return Frontsymbols[wheel][row]; }
	}

	const int J = 0, SEVEN = 1, MELON = 2, ORANGE = 3, LEMON = 4, PLUM = 5, CHERRY = 6;

	[Fact]
	public void TheSeriesRunsFromTheFirstWheelAndPaysBetTimesRatioInWholeCoins()
	{
		// Four melons run from the first wheel before the cherry breaks the series. Ratio 1.3 at
		// the bet of 5 gives 6.5, paid as 6.
		WinData win = new Logic().Front(new[] { 1, 1, 1, 1, 1 }, new[] { MELON, MELON, MELON, MELON, CHERRY }, new[] { 2, 2, 2, 2, 2 }).Mark(1, 1, 1, 1, 1);
		Assert.Equal(MELON, win.chosenSymbol);
		Assert.Equal(4, win.seriesLength);
		Assert.Equal(1.3, win.winRatio);
		Assert.Equal(6, win.totalWin);
	}

	[Fact]
	public void JokersStandInForTheFirstFruitAndFiveJokersAreAJokerSeries()
	{
		Logic logic = new Logic().Front(new[] { J, J, SEVEN, J, SEVEN }, new[] { J, J, J, J, J }, new[] { CHERRY, J, PLUM, PLUM, J });
		// Two leading jokers take on the first non-joker fruit, a seven, giving five sevens worth
		// 50.
		WinData sevens = logic.Mark(0, 0, 0, 0, 0);
		Assert.Equal(SEVEN, sevens.chosenSymbol);
		Assert.Equal(5, sevens.seriesLength);
		Assert.Equal(50, sevens.totalWin);
		// A row of jokers alone is a joker series, worth 100.
		WinData jokers = logic.Mark(1, 1, 1, 1, 1);
		Assert.Equal(J, jokers.chosenSymbol);
		Assert.Equal(5, jokers.seriesLength);
		Assert.Equal(100, jokers.totalWin);
		// The line reads cherry, then the jokers on the second and third wheels, then a plum. The
		// series stops at 3.
		WinData cherries = logic.Mark(2, 2, 1, 2, 2);
		Assert.Equal(CHERRY, cherries.chosenSymbol);
		Assert.Equal(3, cherries.seriesLength);
	}

	[Fact]
	public void TheBestLineIsTheLegalLineThatPaysMost()
	{
		// Sevens on 0,0,2,2,2 would pay most, but neighbouring wheels may be only one row apart.
		Logic logic = new Logic().Front(new[] { SEVEN, SEVEN, CHERRY, PLUM, LEMON }, new[] { CHERRY, CHERRY, PLUM, LEMON, ORANGE }, new[] { MELON, ORANGE, SEVEN, SEVEN, SEVEN });
		WinData best = logic.Best();
		Assert.Equal(CHERRY, best.chosenSymbol);
		Assert.Equal(3, best.seriesLength);
		// Cherries lie in the middle rows of the first two wheels and the top row of the third, a
		// legal line of 3 paying 1 coin.
		Assert.Equal(new[] { 1, 1, 0 }, new[] { logic.Rows(best)[0], logic.Rows(best)[1], logic.Rows(best)[2] });
		Assert.Equal(1, best.totalWin);
	}

	[Fact]
	public void WhenNoLinePaysTheTinyRatiosRankTheLines()
	{
		// No line makes a series of three. The best has two sevens on the bottom rows and pays 0,
		// yet it still ranks above other lines.
		Logic logic = new Logic().Front(new[] { CHERRY, CHERRY, PLUM, LEMON, ORANGE }, new[] { PLUM, LEMON, ORANGE, MELON, SEVEN }, new[] { SEVEN, SEVEN, CHERRY, PLUM, LEMON });
		WinData best = logic.Best();
		Assert.Equal(SEVEN, best.chosenSymbol);
		Assert.Equal(2, best.seriesLength);
		Assert.Equal(0, best.totalWin);
	}

	[Fact]
	public void BetsStepBetweenTheMinimumAndThePlayersMaxBet()
	{
		PLayer.Instance.MaxBet = 25;
		Logic logic = new Logic();
		Assert.Equal(5, logic.GetBetValue());
		Assert.Equal(5, logic.GetMinBetPossible());
		logic.ChangeBet(false);
		Assert.Equal(5, logic.GetBetValue());
		int[] seen = new int[4];
		for (int i = 0; i < 4; i++) { logic.ChangeBet(true); seen[i] = logic.GetBetValue(); }
		// Steps up go 10 and 15, then the max of 25, where they stay.
		Assert.Equal(new[] { 10, 15, 25, 25 }, seen);
		// The next value up is reported as 50 even while the bet is held at 25.
		Assert.Equal(50, logic.GetOnUpBetValue());
		logic.ChangeBet(false);
		// Stepping down from 25 goes to 15.
		Assert.Equal(15, logic.GetBetValue());
	}

	[Fact]
	public void BonusesApplyFromTheBaseStateAndUnEvaluateRestoresIt()
	{
		// The bonuses go in before the Logic is built, so its evaluation finds them.
		List<Bonus> active = PLayer.Instance.BonusManager.GetActiveBounsList();
		active.Add(new FruitProbChanger(CHERRY, 1.5f));
		active.Add(new FruitWinRatioChangerBonus(MELON, 1.25f));
		active.Add(new SeriesWinRatioChanger(5, 2f));
		active.Add(new Bonus(Bonus.BONUS_KIND.TIME_EXTENSION));
		Logic logic = new Logic();
		double cherryOdds = logic.probs[CHERRY];
		logic.EvaluateBounses();
		// Evaluating twice still gives 1.5 times the base odds, not 2.25, because each evaluation
		// starts from the base state.
		logic.EvaluateBounses();
		Assert.Equal(cherryOdds * 1.5, logic.probs[CHERRY]);
		Assert.Equal(1.25, logic.winRatioLogic.GetBonusMultiplerFor(MELON, 3));
		// A melon series of 5 takes both the melon bonus and the series bonus: 1.25 times 2 is
		// 2.5. A cherry series of 5 takes only the series bonus.
		Assert.Equal(2.5, logic.winRatioLogic.GetBonusMultiplerFor(MELON, 5));
		Assert.Equal(2, logic.winRatioLogic.GetBonusMultiplerFor(CHERRY, 5));
		// The time-extension bonus doubles the choosing limit from 5 to 10 seconds.
		Assert.Equal(10, logic.GetTimeLimitForChoosing());
		WinData melons = logic.Front(new[] { 1, 1, 1, 1, 1 }, new[] { MELON, MELON, MELON, PLUM, PLUM }, new[] { 1, 1, 1, 1, 1 }).Mark(1, 1, 1, 1, 1);
		Assert.Equal(1.25, melons.bonuseMultiplier);
		// Three melons with the 1.25 multiplier pay 2 whole coins.
		Assert.Equal(2, melons.totalWin);

		// Restoring must return the odds, the multipliers and the time limit to their base values.
		logic.UnEvaluateBonuses();
		Assert.Equal(cherryOdds, logic.probs[CHERRY]);
		Assert.Equal(1, logic.winRatioLogic.GetBonusMultiplerFor(MELON, 5));
		Assert.Equal(5, logic.GetTimeLimitForChoosing());
	}

	[Fact]
	public void AppliedLuckAndWinRatioBonusesGiveTheirSymbolsTheirMaterials()
	{
		PLayer.Instance.BonusManager.GetActiveBounsList().Add(new FruitProbChanger(CHERRY, 1.5f));
		PLayer.Instance.BonusManager.GetActiveBounsList().Add(new FruitWinRatioChangerBonus(PLUM, 1.25f));
		Logic logic = new Logic();
		logic.EvaluateBounses();
		// Builds a resolver by hand for wheel 0, reading from this logic.
		SlotWheelSymbolResolver resolver = new SlotWheelSymbolResolver { numberOfSections = 20, symbolLoader = SlotSymbolLoader.Instance, slotMachineLogicRef = logic, wheelNum = 0 };
		int[] symbols = logic.getSymbolsForWheel(0);
		// The test relies on writes to the returned array reaching what the resolver reads.
		symbols[0] = CHERRY; symbols[1] = PLUM; symbols[2] = SEVEN;
		Material[] materials = resolver.GetMaterials();
		Assert.Same(SlotSymbolLoader.Instance.getMaterial(CHERRY, SlotSymbolLoader.MatKind.LUCK), materials[0]);
		Assert.Same(SlotSymbolLoader.Instance.getMaterial(PLUM, SlotSymbolLoader.MatKind.WINRATIO), materials[1]);
		Assert.Same(SlotSymbolLoader.Instance.getMaterial(SEVEN), materials[2]);
		// Index 21 of the resolver's materials holds the right-side material.
		Assert.Same(SlotSymbolLoader.Instance.getRightSideMat(), materials[21]);
		logic.UnEvaluateBonuses();
		Assert.Same(SlotSymbolLoader.Instance.getMaterial(CHERRY), resolver.GetMaterials()[0]);
	}

	[Fact]
	public void TheFirstOnboardingRollRigsFiveOrangesOnTheMiddleRowAndOnlyItCanBeTouched()
	{
		Logic logic = new Logic();
		// Touches are accepted between (0,0) and (500,300). At x 50, y 250 lands on the top row of
		// the first wheel and y 150 on its middle row.
		logic.setTouchConstratins(new Vector3(0, 0, 0), new Vector3(500, 300, 0));
		logic.StartNewRoll();
		logic.OnBoardingHandler(OnBoardingManager.STATE_PROGRESS.CHOOSE_FIRST_LINE);
		// Each orange sits one section past the wheel's location, wrapping at 20, which the best
		// line reports as the middle row.
		for (int w = 0; w < 5; w++) Assert.Equal(ORANGE, logic.getSymbolsForWheel(w)[(1 + logic.wheelLocations[w]) % 20]);
		WinData best = logic.Best();
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, logic.Rows(best));
		Assert.Equal(5, best.seriesLength);
		// The top row of the first wheel is refused, its middle row taken.
		bool[] spinning = new bool[5];
		Assert.False(logic.HandleTouch(new TouchCombined.SlotMachinetouch { phase = TouchPhase.Began, touchPos = new Vector3(50, 250, 0) }, spinning));
		Assert.True(logic.HandleTouch(new TouchCombined.SlotMachinetouch { phase = TouchPhase.Began, touchPos = new Vector3(50, 150, 0) }, spinning));
	}

	[Fact]
	public void TheSecondOnboardingRollStartsTheMiddleRowWithThreeSevens()
	{
		Logic logic = new Logic();
		logic.StartNewRoll();
		logic.OnBoardingHandler(OnBoardingManager.STATE_PROGRESS.CHOOSE_SECOND_LINE);
		Assert.Equal(new[] { SEVEN, SEVEN, SEVEN }, new[] { logic.Front(0, 1), logic.Front(1, 1), logic.Front(2, 1) });
		WinData best = logic.Best();
		Assert.Equal(SEVEN, best.chosenSymbol);
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, logic.Rows(best));
	}

	[Fact]
	public void TheThirdOnboardingRollRigsTheZigzagAsTheBestLine()
	{
		Logic logic = new Logic();
		logic.StartNewRoll();
		logic.OnBoardingHandler(OnBoardingManager.STATE_PROGRESS.CHOOSE_THIRD_LINE);
		WinData best = logic.Best();
		// The zigzag is legal, since each pair of neighbouring wheels is at most one row apart.
		Assert.Equal(new[] { 1, 0, 1, 2, 1 }, logic.Rows(best));
		Assert.Equal(5, best.seriesLength);
		Assert.True(best.totalWin > 0);
	}

	#endregion
}
