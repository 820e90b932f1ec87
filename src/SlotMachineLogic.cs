using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main machine's rules on top of the reel engine: symbol odds, bets, scoring a line (the
/// joker standing in for any fruit), the best line, the bonuses and the onboarding rigging.
/// </summary>
public class SlotMachineLogic : SlotLogicBase
{
	public WinRatioLogic winRatioLogic;
	/// <summary>
	/// The bonuses EvaluateBounses applied; empty once UnEvaluateBonuses has run.
	/// </summary>
	public List<Bonus> evaluatedBonuses = new List<Bonus>();

	// PLayer.MinBet and the limits of PLayer.openMaxbetForRank.
	private int[] betSteps = {5,10,15,25,50,100,150,250,500,1000,1500,2500};
	private int betIndex = 0;
	private double[] baseProbs;

	public SlotMachineLogic(int numberOfWheels, int numberOfSymbolsOnWheel, int numberOfFrontSymbols) : base(numberOfWheels, numberOfSymbolsOnWheel, numberOfFrontSymbols)
	{
		winRatioLogic = new WinRatioLogic(numberOfTypesOsSymbols);
		baseProbs = (double[])probs.Clone();
		betIndex = Array.IndexOf(betSteps, GetMinBetPossible());
	}

	/// <summary>
	/// Joker, seven, watermelon, orange, lemon, plum, cherry: cherry the commonest, the joker the
	/// rarest.
	/// </summary>
	protected override void InitSymbolsProb()
	{
		base.InitSymbolsProb();
		double[] odds = {1,2,3,4,5,7,25};
		for (int i = 0; i < numberOfTypesOsSymbols; i++) {
			probs[i] = odds[i];
		}
	}

	#region Bets

	public int GetBetValue()
	{
		return betSteps[betIndex];
	}

	public int GetMinBetPossible()
	{
		return PLayer.Instance.MinBet;
	}

	/// <summary>
	/// The next step up, or the current bet at the top step.
	/// </summary>
	public int GetOnUpBetValue()
	{
		return betSteps[Math.Min(betIndex + 1, betSteps.Length - 1)];
	}

	/// <summary>
	/// One step up, but not past the player's MaxBet, or one step down, but not below the minimum.
	/// </summary>
	public void ChangeBet(bool up)
	{
		if (up) {
			if (betIndex < betSteps.Length - 1 && betSteps[betIndex + 1] <= PLayer.Instance.MaxBet) {
				betIndex++;
			}
		} else if (betIndex > 0 && betSteps[betIndex - 1] >= GetMinBetPossible()) {
			betIndex--;
		}
	}

	#endregion

	#region Wins

	/// <summary>
	/// Scores the line the player marked.
	/// </summary>
	public void CheckForWin(ref WinData winData)
	{
		Score(getFrontPressedWheelData(), winData);
	}

	/// <summary>
	/// Finds the legal line (neighbouring wheels at most one row apart, and only touchable rows
	/// while the roll is rigged) that pays most; the tiny ratios of one- and two-symbol series rank
	/// the lines that pay nothing.
	/// </summary>
	public void GetBestWinData(ref WinData winData)
	{
		int[] rows = new int[numberOfWheels];
		WinData candidate = new WinData(numberOfWheels);
		WinData best = null;
		int lines = (int)Math.Pow(numberOfFrontSymbols, numberOfWheels);
		for (int line = 0; line < lines; line++) {
			int rest = line;
			bool legal = true;
			PressedWheelsData pressed = new PressedWheelsData(numberOfWheels);
			for (int i = 0; i < numberOfWheels; i++) {
				rows[i] = rest % numberOfFrontSymbols;
				rest /= numberOfFrontSymbols;
				if (i > 0 && Math.Abs(rows[i] - rows[i - 1]) > 1) {
					legal = false;
				}
				if (fingeralgo.riggedFingers != null && !fingeralgo.riggedFingers[i][rows[i]]) {
					legal = false;
				}
				pressed.press(i, rows[i]);
			}
			if (!legal) {
				continue;
			}
			Score(pressed, candidate);
			if (best == null || candidate.winRatio * candidate.bonuseMultiplier > best.winRatio * best.bonuseMultiplier) {
				best = new WinData(numberOfWheels);
				candidate.CopyTo(ref best);
			}
		}
		best.CopyTo(ref winData);
	}

	/// <summary>
	/// The series is the run of equal symbols from the first wheel; jokers stand in for the first
	/// fruit on the line, and five jokers are a joker series.
	/// </summary>
	private void Score(PressedWheelsData pressed, WinData winData)
	{
		int symbol = 0;
		for (int i = 0; i < numberOfWheels && symbol == 0; i++) {
			symbol = FrontSymbol(pressed, i);
		}
		int length = 0;
		while (length < numberOfWheels && (FrontSymbol(pressed, length) == symbol || FrontSymbol(pressed, length) == 0)) {
			length++;
		}
		winData.chosenSymbol = symbol;
		winData.seriesLength = length;
		winData.winRatio = winRatioLogic.GetLogicalWinRatioFor(symbol, length);
		winData.bonuseMultiplier = winRatioLogic.GetBonusMultiplerFor(symbol, length);
		winData.totalWin = (int)(GetBetValue() * winData.winRatio * winData.bonuseMultiplier);
		pressed.copyTo(winData.pressedWheelData);
	}

	private int FrontSymbol(PressedWheelsData pressed, int wheel)
	{
		int row = pressed.getPreseedInWheel(wheel);
		return row < 0 ? -1 : Frontsymbols[wheel][row];
	}

	#endregion

	#region Bonuses

	/// <summary>
	/// Applies the player's active bonuses to the base odds, win ratios and choosing time, so a
	/// second call does not stack them.
	/// </summary>
	public void EvaluateBounses()
	{
		UnEvaluateBonuses();
		foreach (Bonus bonus in PLayer.Instance.BonusManager.GetActiveBounsList()) {
			switch (bonus.Kind) {
			case Bonus.BONUS_KIND.FRUIT_PROB_CHANGER:
				FruitProbChanger probChanger = bonus as FruitProbChanger;
				probs[probChanger.FruitKind] *= probChanger.ProbMultiplier;
				break;
			case Bonus.BONUS_KIND.FRUIT_WIN_RATIO_CHANGER:
			case Bonus.BONUS_KIND.SERIES_WIN_RATIO_CHANGER:
				winRatioLogic.insertBonus(bonus);
				break;
			case Bonus.BONUS_KIND.TIME_EXTENSION:
				timeLimitForChoosing += INITIATL_TIME_FOR_CHOOSING;
				break;
			default:
				break;
			}
			evaluatedBonuses.Add(bonus);
		}
		CalcAccumaltiveProbces();
	}

	public void UnEvaluateBonuses()
	{
		Array.Copy(baseProbs, probs, numberOfTypesOsSymbols);
		CalcAccumaltiveProbces();
		winRatioLogic.ResetBonusMultiplerWinRatioTable();
		timeLimitForChoosing = INITIATL_TIME_FOR_CHOOSING;
		evaluatedBonuses.Clear();
	}

	#endregion

	/// <summary>
	/// Rigs the roll that has just started for an onboarding step and lets only the rigged line's
	/// rows be touched, which also makes it the best line.
	/// </summary>
	public void OnBoardingHandler(OnBoardingManager.STATE_PROGRESS state)
	{
		int fruit = 1 + (int)(UnityEngine.Random.value * (numberOfTypesOsSymbols - 1)) % (numberOfTypesOsSymbols - 1);
		int[] rows;
		int[] line;
		switch (state) {
		case OnBoardingManager.STATE_PROGRESS.CHOOSE_FIRST_LINE:
			// Oranges, which onboarding took off the wheels for this roll, so the line stands alone.
			rows = new int[] {1,1,1,1,1};
			line = new int[] {3,3,3,3,3};
			break;
		case OnBoardingManager.STATE_PROGRESS.CHOOSE_SECOND_LINE:
			rows = new int[] {1,1,1,1,1};
			line = new int[] {1,1,1,-1,-1};
			break;
		case OnBoardingManager.STATE_PROGRESS.CHOOSE_THIRD_LINE:
			// The finger's zigzag: up, middle, down, middle.
			rows = new int[] {1,0,1,2,1};
			line = new int[] {fruit,fruit,fruit,fruit,fruit};
			break;
		default:
			return;
		}
		fingeralgo.riggedFingers = new bool[numberOfWheels][];
		for (int i = 0; i < numberOfWheels; i++) {
			fingeralgo.riggedFingers[i] = new bool[numberOfFrontSymbols];
			fingeralgo.riggedFingers[i][rows[i]] = true;
			if (line[i] >= 0) {
				symbols[i][(rows[i] + wheelLocations[i]) % numberOfSymbolsOnWheel] = line[i];
				setFrontSymbolsFromSymbols(i);
			}
		}
	}
}
