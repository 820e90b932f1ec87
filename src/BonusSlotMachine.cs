using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The small bonus machine that BonusMachineController puts under itself: three wheels of the
/// player's potential bonuses, laid out over the whole screen box and scaled down by scaleDown.
/// The line the player marks on it picks the active bonuses, the first wheel's bonus first.
/// </summary>
public class BonusSlotMachine : SlotMachinceSkeleton
{
	public SlotMachine fatherSlot;
	public float scaleDown = 1;
	public float[] wheelTimes = {2.5f,2.8f,3.1f};

	BonusWheelSymbolResolver[] symbolResolvers;
	Vector3 frontBox;
	double lastStatetimeChange;

	public void Awake(){
		base.Awake ();
		numberOfWheels = 3;
		// A larger radius than the main machine's, so the three front rows fill the box's height.
		WheelRadiusFactor = 1f;
	}

	public void Start(){
		// ReStartMachine can come before the engine's first Start; whichever comes first builds.
		if (wheels != null) {
			return;
		}
		base.Start ();
		wheelSpacings = slotMachineBoundingBox.x * 2 / numberOfWheels;
		frontBox = new Vector3 (wheelSpacings * 1.5f, slotMachineBoundingBox.y * 0.9f, slotMachineBoundingBox.z);
		CreateLogic ();
		wheels = new SlotWheel[numberOfWheels];
		wheelGo = new GameObject[numberOfWheels];
		symbolResolvers = new BonusWheelSymbolResolver[numberOfWheels];
		for (int i = 0; i < numberOfWheels; i++) {
			wheelGo[i] = new GameObject ("BonusWheel" + i);
			wheelGo[i].transform.parent = transform;
			wheelGo[i].transform.localPosition = new Vector3 ((i - 1) * wheelSpacings, 0, wheelRadius);
			wheels[i] = wheelGo[i].AddComponent ("SlotWheel") as SlotWheel;
			wheels[i].wheelNUmber = i;
			wheels[i].raduis = - wheelRadius;
			wheels[i].xWidth = wheelSpacings * 0.78f;
			symbolResolvers[i] = new BonusWheelSymbolResolver ();
			symbolResolvers[i].slotLogicRef = slotLogic;
			symbolResolvers[i].wheelNum = i;
			wheels[i].wheelSymbolResolver = symbolResolvers[i];
		}
		chosenLineDrawer = new LineDrawer (gameObject, LineDrawer.LINE_KIND.CHOSEN, "BonusChosenLineDrawer", numberOfWheels, numberOfFrontSymbols, -0.02f, frontBox);
		bestLineDrawer = new BonusAfterChosenLineDrawer (gameObject, LineDrawer.LINE_KIND.BEST, "BonusBestLineDrawer", numberOfWheels, numberOfFrontSymbols, -0.04f, frontBox);
		// Scaled last, so everything built above shrinks with the machine.
		transform.localScale = new Vector3 (scaleDown, scaleDown, scaleDown);
	}

	void CreateLogic() {
		slotLogic = new BonusSlotLogic (numberOfWheels, numberOfSymbolsOnWheel, numberOfFrontSymbols);
		if (symbolResolvers != null) {
			for (int i = 0; i < numberOfWheels; i++) {
				symbolResolvers[i].slotLogicRef = slotLogic;
			}
		}
	}

	/// <summary>
	/// Offers the potential bonuses as they are now (upgrades bought or unlocked since the game
	/// started included) on newly drawn wheels and spins them.
	/// </summary>
	public void ReStartMachine() {
		Start ();
		PLayer.Instance.BonusManager.UpdtateData ();
		CreateLogic ();
		SetTouchConstraints ();
		slotLogic.StartNewRoll ();
		chosenLineDrawer.clearLine ();
		bestLineDrawer.clearLine ();
		for (int i = 0; i < numberOfWheels; i++) {
			wheels[i].PaintSymbols ();
		}
		// The spin starts on the next Update: wheels built just now get their Start first.
		slotMachineState = SlotMachineState.JUST_LOADED;
		fatherSlot.ReachedBonusSLot ();
	}

	/// <summary>
	/// The touch area is the front box as it lies on the screen, after the scaling and wherever
	/// the controller put the machine.
	/// </summary>
	void SetTouchConstraints() {
		Vector3 center = transform.position;
		float depth = center.z - Camera.main.transform.position.z;
		Vector3 screenBottomLeft = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, depth));
		Vector3 screenTopRight = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, depth));
		float pixelsPerUnitX = Screen.width / (screenTopRight.x - screenBottomLeft.x);
		float pixelsPerUnitY = Screen.height / (screenTopRight.y - screenBottomLeft.y);
		float halfX = frontBox.x * transform.lossyScale.x;
		float halfY = frontBox.y * transform.lossyScale.y;
		slotLogic.setTouchConstratins (new Vector3 ((center.x - halfX - screenBottomLeft.x) * pixelsPerUnitX, (center.y - halfY - screenBottomLeft.y) * pixelsPerUnitY, 0),
		                               new Vector3 ((center.x + halfX - screenBottomLeft.x) * pixelsPerUnitX, (center.y + halfY - screenBottomLeft.y) * pixelsPerUnitY, 0));
	}

	public void Update () {
		getTouches ();
		switch (slotMachineState) {
		case SlotMachineState.JUST_LOADED:
			for (int i = 0; i < numberOfWheels; i++) {
				wheels[i].StartSpin (slotLogic.wheelLocations[i], wheelTimes[i], 1);
			}
			slotMachineState = SlotMachineState.SPINNING;
			break;
		case SlotMachineState.SPINNING:
			bool allStopped = true;
			for (int i = 0; i < numberOfWheels; i++) {
				wheelsSpinning[i] = wheels[i].IsSpinning ();
				if (wheelsSpinning[i]) {
					allStopped = false;
				}
			}
			if (allStopped) {
				slotMachineState = SlotMachineState.STOPPED;
				lastStatetimeChange = Time.time;
			}
			HandleTouchForWheels ();
			break;
		case SlotMachineState.STOPPED:
			// As on the main machine, running out of time completes the line by force.
			if (lastStatetimeChange + slotLogic.GetTimeLimitForChoosing () <= Time.time) {
				slotLogic.ForceChoose ();
				DisplayTouchOnWheels ();
				OnSymbolsChosen ();
			}
			HandleTouchForWheels ();
			break;
		default:
			break;
		}
	}

	protected override void DisplayTouchOnWheels() {
		chosenLineDrawer.chosenSymbol (slotLogic.getFrontPressedWheelData ());
	}

	protected override void HandleTouchUp() {
		if (slotMachineState == SlotMachineState.STOPPED && slotLogic.AreAllWheelsChosen ()) {
			OnSymbolsChosen ();
		}
	}

	/// <summary>
	/// The bonuses marked on the first NumberOfSimulatneousBonusesPossible wheels become the active
	/// ones, and the main machine takes over again.
	/// </summary>
	void OnSymbolsChosen() {
		slotMachineState = SlotMachineState.IMAGES_CHOSEN;
		bestLineDrawer.chosenSymbol (slotLogic.getFrontPressedWheelData ());
		BonusManager bonusManager = PLayer.Instance.BonusManager;
		bonusManager.RemoveAllActiveBonuses ();
		for (int i = 0; i < bonusManager.NumberOfSimulatneousBonusesPossible; i++) {
			bonusManager.AddToActive (slotLogic.GetFrontPressedSymbolForWheel (i));
		}
		bonusManager.SetLastRoll (PLayer.Instance.TotalRollsPlayed);
		fatherSlot.ReturnFromBonusSLot ();
	}
}

/// <summary>
/// The bonus machine's logic: one symbol type per potential bonus, in BonusManager's order, each
/// with its bonus's Prob as its odds.
/// </summary>
public class BonusSlotLogic : SlotLogicBase
{
	public BonusSlotLogic (int numberOfWheels, int numberOfSymbolsOnWheel, int numberOfFrontSymbols) : base (numberOfWheels, numberOfSymbolsOnWheel, numberOfFrontSymbols)
	{
	}

	protected override void InitSymbolsProb ()
	{
		List<Bonus> bonuses = PLayer.Instance.BonusManager.getPotenialBonusesFor ();
		numberOfTypesOsSymbols = bonuses.Count;
		base.InitSymbolsProb ();
		for (int i = 0; i < numberOfTypesOsSymbols; i++) {
			probs[i] = bonuses[i].Prob;
		}
	}
}

/// <summary>
/// A bonus wheel's materials: BonusSymbolLoader's material for each symbol on the wheel, then the
/// left and right side materials.
/// </summary>
public class BonusWheelSymbolResolver : WheelMeshSymbolResolver
{
	public SlotLogicBase slotLogicRef;
	public int wheelNum;

	public Material[] GetMaterials() {
		int[] symbols = slotLogicRef.getSymbolsForWheel (wheelNum);
		Material[] materials = new Material[symbols.Length + 2];
		for (int i = 0; i < symbols.Length; i++) {
			materials[i] = BonusSymbolLoader.Instance.getMaterial (symbols[i]);
		}
		materials[symbols.Length] = BonusSymbolLoader.Instance.getLeftSideMat ();
		materials[symbols.Length + 1] = BonusSymbolLoader.Instance.getRightSideMat ();
		return materials;
	}
}
