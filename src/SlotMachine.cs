/*
 * Runs a five-wheel slot machine screen. Start builds the backgrounds, wheels, line drawers,
 * buttons, texts and logo, and Update then drives play through a state machine. A normal round
 * goes from BETWEEN_RUNS to SPINNING, where the bet is taken and the wheels start. It then reaches
 * STOPPED, a timed phase for picking symbols, and IMAGES_CHOSEN, where the win is scored and coins
 * fly. It returns to BETWEEN_RUNS once the shown balance catches up. CHANGING_BET, NO_MONEY and
 * BONUS_SLOT branch off that loop. The shown balance lags the player's real gold: coin animations
 * aimed at this object raise it through ReceiveCoin. Text styling and first values are set in
 * LateUpdate on the first two frames, and BETWEEN_RUNS is entered on the fourth Update.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// As a CoinReceiver, this object is the target of most coin animations here. Each coin that lands
/// calls ReceiveCoin, which adds the coin's value to the shown balance.
/// </summary>
public class SlotMachine : SlotMachinceSkeleton, CoinReceiver
{
	#region Fields

	/// <summary>
	/// Shows the amount in the bucket of gold. Its holder's position is also the start or end point
	/// for coin animations that go into or out of the bucket.
	/// </summary>
	private SlotMachineText bucketSMText;

	/// <summary>
	/// betText and betTextAlter form a pair for the bet slide animation. betText sits in
	/// betTextHolder at the resting spot, and betTextAlter enters from one side with the new value.
	/// </summary>
	private SlotMachineText betText;
	SlotMachinePlane betTextHolder;

	private SlotMachineText betTextAlter;
	SlotMachinePlane betTextAlterHolder;

	private SlotMachineText LevelSMText;
	private SlotMachineText winSMText;
	private SlotMachineText balanceSMText;

	private SlotMachineButton RankButton;

	/// <summary>
	/// Five small LEDs, lit from the consecutive counter in Statistics taken modulo five, as
	/// computed in HandleLedVisual.
	/// </summary>
	private SlotMachineButton[] Leds;
	private SlotMachineButton BigLed;
	/// <summary>
	/// Four BigLed textures indexed by stats.ConssecutiveCounterPhase 0 to 3. The load loop builds
	/// the paths from i*5, so the names end in 0, 5, 10 and 15 "-strikes".
	/// </summary>
	private Texture[] textureForLedBars;
	private SlotMachinePlane balanceHolder;
	/// <summary>
	/// AddButtons assigns this field twice. After it runs, the field holds the second button, the
	/// bar, which is also the parent of bucketSMText.
	/// </summary>
	private SlotMachineButton bucketandXPHolder;

	GameObject betWheel;

	Statistics stats;
	PLayer player;
	BucketOfGold bucketOfGold;
	OnBoardingManager onboardingManager;
	/// <summary>
	/// While true, the STOPPED state skips the choosing countdown, so the round ends only when the
	/// player has chosen on every wheel. The STOP_TIME bonus sets it, and each new spin clears it.
	/// </summary>
	bool timeIsStopped = false;

	public SecondaryPanel secondaryPanel;
	GameObject topBarPlane;
	public Vector3 coinSpinDirection = new Vector3(1,0,0);

	float zBackGroundPlane;
	AudioSource audioSource;
	SlotMachineLogic slotMachineLogic;
	/// <summary>
	/// The spin length for wheel i is wheelTimes[i] + Random.value * wheelTimesUncertainty[i]. For
	/// example, wheel 0 spins between 2.5 and 2.6 seconds and wheel 4 spins exactly 4.5. These
	/// three arrays are indexed by wheel and need at least numberOfWheels entries.
	/// </summary>
	public float[] wheelTimes = {2.5f,2.8f,3.1f,3.6f,4.5f};
	public int[] addedRolles = {1,1,1,1,1};
	public float[] wheelTimesUncertainty = {0.1f,0.15f,0.2f,0.2f,0f};

	public SlotMachineAnimatingButton shopButton;
	public SlotMachineAnimatingButton spinButton;
	public SlotMachineAnimatingButton raiseBetButton;
	public SlotMachineAnimatingButton lowerBetButton;
	public SlotMachineAnimatingButton mainMenuButton;
	SlotMachineAnimatingButton XPBAR;
	SlotMachineAnimatingButton bonusMainBG;
	public SlotMachineAnimatingButton bonusMain;
	public SlotMachineAnimatingButton winRatioButton;
	/// <summary>
	/// Holds the three bonus buttons in slot order. Index i matches bonusFrames[i],
	/// bonusFramesCounter[i] and entry i of the active bonus list.
	/// </summary>
	List<SlotMachineAnimatingButton> activeBonusesAnimationButtons = new List<SlotMachineAnimatingButton>();
SlotMachinePlane[] bonusFrames;
SlotMachineText[] bonusFramesCounter;
SlotMachineText bonusTotalRollCounterText;

	/// <summary>
	/// World point that coins fly to when they are paid into the balance. CreateText computes it
	/// from the balance holder's rectangle.
	/// </summary>
	public Vector3 balancLocation;
	/// <summary>
	/// The last fill fraction passed to setXPBAR. It starts at 0, and setXPBAR compares against it
	/// to skip repeats and to spot a drop after a level-up.
	/// </summary>
	float lastLevelXpDisplayed;
	/// <summary>
	/// The XP bar's local position before it is pushed down, which is where the bar sits when
	/// completely full.
	/// </summary>
	Vector3 XPBARORIGLOCATION;

	public WinTableDisplayer winTableDisplayer;

	/// <summary>
	/// Set by ActivateBonusChoosing and read in Update. It stays true across frames until
	/// loadBonuseScene clears it.
	/// </summary>
	bool OpenBonusSlotMachine = false;
 GameObject bmscGO;
BonusMachineController bonusMachineController;
	public BonusSlotMachine bonusSlotMachine;

	int lastWin;
	/// <summary>
	/// Counts Update calls. LateUpdate uses it to style texts on frame 1 and fill them on frame 2,
	/// and Update uses it to enter BETWEEN_RUNS when the count is 3.
	/// </summary>
	int updatesThisSession =0;
	/// <summary>
	/// The balance drawn on screen. In the states that handleMoney leaves alone, it trails the
	/// player's real gold and rises as coins land.
	/// </summary>
	int balanceToDisplay = 0;
	int rollsLeftForBonuses =0;
	/// <summary>
	/// Makes the time-running-out sound play once per round. TranstionToSpinning resets it.
	/// </summary>
	bool soundingTheTimeRunnintOutSound = false;
	/// <summary>
	/// Time.time at which all wheels stopped. It is both the start of the choosing countdown and
	/// the reference for the round time in the round data.
	/// </summary>
	double lastStatetimeChange;
	/// <summary>
	/// Rank last announced with a level-up dialog, persisted under the same key in
	/// SlotMachinePLayerPrefs. The level text shows this value.
	/// </summary>
	int lastLevelAdvanceShowed = 0;

	/// <summary>
	/// State of the bet slide: start time, 0.2 second duration, signed slide distance, and
	/// betText's resting position.
	/// </summary>
	float betChangeStartTime;
	float betChangeDuration = 0.2f;
	float allMoveDistance;
	Vector3 betTextOrigLocation;

	/// <summary>
	/// A single instance refilled at the end of each round and handed to the onboarding manager on
	/// every state transition.
	/// </summary>
	FinishedRoundData lastRoundFinishedDataData = new FinishedRoundData();
	/// <summary>
	/// Caps how many coin objects one payout burst spawns. Larger amounts are split so that each
	/// coin carries more value.
	/// </summary>
	static int MAX_NUMBER_OF_SIMULTANEOUS_COINS = 100;

	#endregion


	#region Initialization

	/// <summary>
	/// Sets the wheel count to five after the base Awake. CreateWheels, the line drawers, the logic
	/// and the per-wheel timing arrays all rely on this value. If ProductionManger.timeBombQuiet()
	/// returns true, the component destroys itself.
	/// </summary>
	public void Awake(){
		base.Awake ();
		numberOfWheels = 5;

		if(ProductionManger.timeBombQuiet()){
			Destroy(this);
		}
	}

	/// <summary>
	/// The order of these steps matters. The logic must exist before CreateWheels, because each
	/// wheel's symbol resolver takes it. AddButtons must run before CreateText, which reads
	/// balanceHolder, bucketandXPHolder and RankButton. Bonuses are evaluated before they are
	/// shown. The onboarding manager comes last, and every TranistionToState call uses it, so no
	/// state transition may happen before it exists.
	/// </summary>
	public void Start(){
		base.Start ();
		Debug.Log ("SLotMachineStart");
		player = PLayer.Instance;
		// Starts the shown balance at the real gold, so the first frames show no catch-up.
		balanceToDisplay = player.GetGC();
		bucketOfGold = new BucketOfGold ();


		setBackGroundPlane ();

	

		CreateSlotMachineLogic ();

		stats = player.Statistics;
		
		CreateWheels ();

		lastLevelAdvanceShowed = SlotMachinePLayerPrefs.GetInt ("lastLevelAdvanceShowed", 1);
		// The secondary panel lives on a child object of this machine and shares the back plane
		// bounds. It later draws the choosing time bar and the symbols of the best and chosen
		// lines.
		GameObject go = new GameObject ("secondaryPanel");
		go.transform.parent = transform;
		secondaryPanel = go.AddComponent ("SecondaryPanel") as SecondaryPanel;
		secondaryPanel.backPlaneBoundingBox = backPlaneBoundingBox;
		CreateLineDrawers ();
		AddButtons ();
		CreateText ();
		CreateLogo ();
		slotMachineLogic.EvaluateBounses ();
		ShowBonuses ();
		onboardingManager = new OnBoardingManager (this);
	
	}

	/// <summary>
	/// Places wheel i at x = (i-2)*wheelSpacings*0.95, so wheel 2 is centred on zero and wheel 0
	/// sits at -1.9 spacings. Each wheel gets its own symbol resolver, which ties it to the shared
	/// logic and its wheel index.
	/// </summary>
	private void CreateWheels() {

		wheels = new SlotWheel[numberOfWheels];
		wheelGo = new GameObject[numberOfWheels];

		for (int i = 0; i < numberOfWheels; i++) {
			wheelGo[i] = new GameObject ("wheel"+i);

			
			wheelGo[i].transform.position = new Vector3 ((i-2)*wheelSpacings*0.95f , wheelGo[i].transform.position.y, wheelRadius);
			
			wheels[i] = wheelGo[i].AddComponent("SlotWheel") as SlotWheel;
			wheels[i].wheelNUmber = i ;
			
			// The radius is stored negated and the visible width is 78% of the spacing between
			// wheels.
			wheels[i].raduis = - wheelRadius;
			wheels[i].xWidth = wheelSpacings*0.78f;
			wheels[i].transform.parent = this.transform;
			
			SlotWheelSymbolResolver wheelSymbolResolver = new SlotWheelSymbolResolver();
			wheelSymbolResolver.numberOfSections = numberOfSymbolsOnWheel;
			wheelSymbolResolver.symbolLoader = SlotSymbolLoader.Instance;
			wheelSymbolResolver.slotMachineLogicRef = slotMachineLogic;
			wheelSymbolResolver.wheelNum = i;
			wheels[i].wheelSymbolResolver = wheelSymbolResolver;
		}
	}


	/// <summary>
	/// Both drawers cover a box that is 83% by 69% of the machine bounds. They differ only in kind,
	/// name and the depth argument, -0.02 against -0.04. The chosen drawer shows the player's picks
	/// and the best drawer shows the best available line.
	/// </summary>
	void CreateLineDrawers() {
		Vector3 lineDrawerBoundingBox = new Vector3 (slotMachineBoundingBox.x*0.830f, slotMachineBoundingBox.y*0.69f,  slotMachineBoundingBox.z);
		chosenLineDrawer = new LineDrawer (gameObject, LineDrawer.LINE_KIND.CHOSEN, "ChosenLineDrawer", numberOfWheels, numberOfFrontSymbols, -0.02f, lineDrawerBoundingBox);
		bestLineDrawer = new LineDrawer (gameObject, LineDrawer.LINE_KIND.BEST, "BestLineDrawer", numberOfWheels, numberOfFrontSymbols, -0.04f, lineDrawerBoundingBox);
	}

	/// <summary>
	/// AddButtons passes its own boxes in a different order. Here boundBehindBox is the caller's
	/// boundBeforeBox, boundBehindBox1 is the caller's boundBehindBox, and boundBeforeBox is the
	/// caller's boundBeforeBox1.
	/// </summary>
	private void AddBonusButtonsAndSuch(Vector3 boundBehindBox,Vector3 boundBehindBox1, Vector3 boundBeforeBox){


		// The main bonus button starts unclickable. TransitionToBeforeRun makes it clickable only
		// once the bonus rolls have run out.
		bonusMain = slotMachineButtonsContainer.newButton (gameObject, "BonusButton", "buttons/bonus-button", new Vector2 (1, -0.613f), new Vector2 (1, -1), new Vector2 (0.21604939f, 0.24074075f), boundBeforeBox, () => {ActivateBonusChoosing();});
		bonusMain.ClickAble = SlotMachineButton.CLICKABLE.NO;
		bonusMain.resizeOnclick = false;

		bonusMainBG = slotMachineButtonsContainer.newButton (gameObject, "BonusButtonBG", "buttons/bonus-no-text-countdown", new Vector2 (1, -0.57f), new Vector2 (1, -1), new Vector2 (0.2f, 0.2f), boundBehindBox1, null);
		bonusTotalRollCounterText = new SlotMachineText(bonusMainBG.holderGO, "BonusButton", new Vector2 (0f, 0.05f),new Vector2 (0, 0),new Vector2 (0.3f,0.3f),-0.005f,SlotMachineText.TextFont.OpenSans_BoldItalic, 4);
		// Must run after bonusMainBG is created, because the clip records that button's current
		// local position as its start point.
		registerBonusAnimation ();


		// Frame i is placed at y = 0.5 - 0.35i, which gives 0.5, 0.15 and -0.2 and matches the y
		// positions of the three bonus buttons below. Frames up to the unlocked count get an
		// opened texture, and the rest get a locked one.
		bonusFrames = new SlotMachinePlane[3];// bonus3,bonus2,bonus1;
		bonusFramesCounter = new SlotMachineText[3];// bonus3,bonus2,bonus1;
		int howmayOpened = player.BonusManager.NumberOfSimulatneousBonusesPossible;
		for(int i = 0; i < 3; i++){
			if(i < howmayOpened) {
				bonusFrames[i] = new SlotMachinePlane(gameObject,"bonusframe"+(i+1),"bonus frames/opened-"+(i+1),new Vector2(0.9f, 0.5f-i*0.35f), new Vector2(0, 0),new Vector2(0.175f,0.26f),boundBeforeBox);
			}else{
				bonusFrames[i] = new SlotMachinePlane(gameObject,"bonusframe"+(i+1),"bonus frames/locked"+(i+1),new Vector2(0.9f, 0.5f-i*0.35f), new Vector2(0, 0),new Vector2(0.175f,0.26f),boundBeforeBox);
			}
			bonusFramesCounter[i] = new SlotMachineText(bonusFrames[i].holderGO, "bonusframe"+(i+1), new Vector2(-0.55f,0.55f),new Vector2(-1f, -1),new Vector2(0.22f,0.25f),-0.005f,SlotMachineText.TextFont.OpenSans_ExtraBoldItalic, 2);
			// Counters stay hidden until ShowBonuses finds a clickable bonus in that slot.
			bonusFramesCounter[i].holderGO.renderer.enabled = false;
		}


		// These buttons have no texture until ShowBonuses assigns one. Their order maps buttons 0,
		// 1 and 2 to ActivateBonus(0), (1) and (2).
		activeBonusesAnimationButtons.Add(slotMachineButtonsContainer.newButton(gameObject,"bonus1",null,new Vector2(0.9025f, 0.5f),   new Vector2(0, 0),new Vector2(0.14f,0.19f),boundBehindBox1, () => {ActivateBonus1 ();}));
		activeBonusesAnimationButtons.Add(slotMachineButtonsContainer.newButton(gameObject,"bonus2",null,new Vector2(0.9025f, 0.15f),   new Vector2(0, 0),new Vector2(0.14f,0.19f),boundBehindBox1, () => {ActivateBonus2 ();}));
		activeBonusesAnimationButtons.Add(slotMachineButtonsContainer.newButton(gameObject,"bonus3",null,new Vector2(0.9025f, -0.19999999f), new Vector2(0, 0),new Vector2(0.14f,0.19f),boundBehindBox1, () => {ActivateBonus3 ();}));
		slotMachineButtonsContainer.newButton (gameObject, "Bounsbg", "below the green back ground/bonus-black-back-ground", new Vector2 (0.9f, 0.15f), new Vector2 (0, 0), new Vector2 (0.145f, 1), boundBehindBox, null);
	}

	/// <summary>
	/// All five LEDs share one anchor, and the offset -8.3-1.7i steps each one further along the
	/// strike bar. They start hidden.
	/// </summary>
	private void AddLeds(Vector3 boundBehindBox,Vector3 boundBeforeBox1) {

		Leds = new SlotMachineButton[5];

		for(int i = 0; i < 5; i++){

			Leds[i]=slotMachineButtonsContainer.newButton(this.gameObject,"SingleStrikeLed"+i,"buttons/strike balance bar/single-strike-led",new Vector2(-0.975f, 0.81f),new Vector2(-8.3f-1.7f*i, 0),new Vector2(-0.065f,0.13f),boundBeforeBox1,null);
			Leds[i].plane.renderer.enabled = false;
		}


		textureForLedBars = new Texture[4];
		BigLed = slotMachineButtonsContainer.newButton(this.gameObject,"BigLed","buttons/strike balance bar/0-strikes",new Vector2(-0.975f,0.83f),new Vector2(-1, 0),new Vector2(-0.25f,0.25f),boundBeforeBox1,null);
		for(int i = 0; i < 4; i++) {
			textureForLedBars[i] = Resources.Load("graphics/buttons/strike balance bar/"+i*5+"-strikes") as Texture;
		}

	}


	/// <summary>
	/// Advances the consecutive counter through Statistics.fraudled, then runs the LED display and
	/// coin payout. It also adds one XP and animates the XP bar to the new fill.
	/// </summary>
	public void TestLeds(){
		player.Statistics.fraudled ();
		HandleLeds ();
		player.XP++;
		setXPBAR(player.PartOfcurrentLevelFilled);
	}

	/// <summary>
	/// The six bounds differ from the back plane only in z, by +0.15, +0.075, -0.2, -0.075, -0.05
	/// and -0.025. Which element is drawn over which depends on the box each one is given.
	/// </summary>
	private void AddButtons() {
		
		
		Vector3 boundBeforeBox = new Vector3 (backPlaneBoundingBox.x,backPlaneBoundingBox.y,backPlaneBoundingBox.z+0.15f);
		Vector3 boundBehindBox = new Vector3 (backPlaneBoundingBox.x,backPlaneBoundingBox.y,backPlaneBoundingBox.z+0.075f);
		Vector3 boundCounterRotator = new Vector3 (backPlaneBoundingBox.x,backPlaneBoundingBox.y,backPlaneBoundingBox.z-0.2f);
		Vector3 boundBehindBox1 = new Vector3 (backPlaneBoundingBox.x,backPlaneBoundingBox.y,backPlaneBoundingBox.z-0.075f);
		Vector3 boundBeforeBox1 = new Vector3 (backPlaneBoundingBox.x,backPlaneBoundingBox.y,backPlaneBoundingBox.z-0.05f);
		Vector3 boundHolderBGBox = new Vector3 (backPlaneBoundingBox.x,backPlaneBoundingBox.y,backPlaneBoundingBox.z-0.025f);


		slotMachineButtonsContainer.newButton (this.gameObject, "LevelDeepBG", "below the green back ground/bonus-black-back-ground", new Vector2 (-1, 0), new Vector2 (-1, 0), new Vector2 (0.15f, 1), boundBeforeBox, null);
		slotMachineButtonsContainer.newButton (this.gameObject, "LevelBG", "buttons/level/BG", new Vector2 (-1, -0.65f), new Vector2 (-1, -1), new Vector2 (0.2f, 0.6f), boundHolderBGBox, null);
		XPBAR = slotMachineButtonsContainer.newButton (this.gameObject, "XPBar", "buttons/level/level-bar-BG", new Vector2 (-1, -0.23f), new Vector2 (-1, 0), new Vector2 (0.2f, 0.32f), boundBehindBox, null);
		// Stores the full-bar position, then moves the bar down by its own world height so it
		// starts empty. setXPBAR then animates it up to the player's current fill.
		XPBARORIGLOCATION = new Vector3(XPBAR.holderGO.transform.localPosition.x,XPBAR.holderGO.transform.localPosition.y,XPBAR.holderGO.transform.localPosition.z);
		XPBAR.holderGO.transform.Translate(new Vector3(0,-XPBAR.holderGO.transform.lossyScale.y,0));
		setXPBAR (player.PartOfcurrentLevelFilled);

		RankButton=slotMachineButtonsContainer.newButton(this.gameObject,"LevelButton","buttons/level/level",new Vector2(-1, -0.65f), new Vector2(-1, -1),new Vector2(0.2f,0.2814f),boundBeforeBox1,()=> {ShowRankScreen();});



		spinButton = slotMachineButtonsContainer.newButton (this.gameObject, "SpinButton", "buttons/spin", new Vector2 (0, -0.95f), new Vector2 (0, -1), new Vector2 (-0.61f,0.383f), boundCounterRotator, () => {StartSpining ();});
		winRatioButton = slotMachineButtonsContainer.newButton (this.gameObject, "WinRatioButton", "buttons/win-button", new Vector2 (0.98315f, 0.97f), new Vector2 (1, 1), new Vector2 (-0.2814f, 0.2814f), boundBeforeBox1, () => {ShowWinTable();});
		
		// The menu and shop buttons wait for their release animation before leaving the scene.
		mainMenuButton = slotMachineButtonsContainer.newButton(this.gameObject,"config","buttons/home",new Vector2(-1, 0.14814815f), new Vector2(-1, 0),new Vector2(0.18f,-0.18f),boundBeforeBox1,()=>{Application.LoadLevel("MainMenu");});
		mainMenuButton.waitWIthActionForEndOfUnpressAnimation = true;
		
		shopButton = slotMachineButtonsContainer.newButton(this.gameObject,"Shop","buttons/buy",new Vector2(-1, 0.47777778f),new Vector2(-1, 0),new Vector2(0.2f,-0.2f),boundBeforeBox1,()=> {StartShop(false);});
		shopButton.waitWIthActionForEndOfUnpressAnimation = true;

		// CreateText uses this holder's rectangle to work out balancLocation and parents the
		// balance text to it.
		balanceHolder = slotMachineButtonsContainer.newButton (this.gameObject, "BalanceHolder", "buttons/balance-bar", new Vector2 (0.98315f, 0.97f), new Vector2 (1.74f, 1), new Vector2 (-0.7222f,0.2537f), boundBeforeBox1, null);
		bucketandXPHolder = slotMachineButtonsContainer.newButton (this.gameObject, "BucketandXPHolderBG", "buttons/strike balance bar/strike-balance-BG", new Vector2 (-0.98315f, 0.97f), new Vector2 (-0.97818184f, 0.88095236f), new Vector2 (-1.0185186f,0.31111112f), boundHolderBGBox, null);
		bucketandXPHolder = slotMachineButtonsContainer.newButton (this.gameObject, "BucketandXPHolder", "buttons/strike balance bar/strike-balance-bar", new Vector2 (-0.98315f, 0.97f), new Vector2 (-0.97818184f, 0.88095236f), new Vector2 (-1.0185186f,0.31111112f), boundBehindBox1, null);
		bucketandXPHolder.resizeOnclick = false;

		AddBonusButtonsAndSuch (boundBeforeBox, boundBehindBox, boundBeforeBox1);



		slotMachineButtonsContainer.newButton(gameObject,"betBg" ,"below the green back ground/bet-bar-back-ground" ,new Vector2(-0.655f, -0.85f), new Vector2(0, 0),new Vector2(0.25f,0.2f),boundBeforeBox,null);
		raiseBetButton = slotMachineButtonsContainer.newButton(this.gameObject,"Plus","betbar/plus",new Vector2(-0.535f, -0.85f), new Vector2(-1, 0),new Vector2(-0.33f,0.23f),boundBeforeBox1,()=> {RaiseBet();});
		lowerBetButton = slotMachineButtonsContainer.newButton(this.gameObject,"Minus","betbar/minus",new Vector2(-0.76f, -0.85f), new Vector2(1, 0),new Vector2(-0.33f,0.23f),boundBeforeBox1,()=> {LowerBet();});



		// The bet, spin and win-table buttons act at once instead of waiting for the release
		// animation.
		raiseBetButton.waitWIthActionForEndOfUnpressAnimation = false;
		lowerBetButton.waitWIthActionForEndOfUnpressAnimation = false;
		spinButton.waitWIthActionForEndOfUnpressAnimation = false;
		winRatioButton.waitWIthActionForEndOfUnpressAnimation = false;


		
		AddLeds (boundBeforeBox, boundBeforeBox1);

	}

	
	private void CreateLogo() {
		Vector3 boundLogoVector3 = new Vector3 (backPlaneBoundingBox.x, backPlaneBoundingBox.y,backPlaneBoundingBox.z - 0.05f);
		new SlotMachinePlane(gameObject,"LogoName","logo/spotnslot",new Vector2(0,0.83f), new Vector2(0, 0),new Vector2(0.4f,0.25f),boundLogoVector3);
	}
	

	/// <summary>
	/// balancLocation is the point 85% of the way across the balance holder's rectangle and halfway
	/// up, scaled by the machine bounds, with z = 0. The win text sits at the origin and stays
	/// hidden until a round is scored.
	/// </summary>
	private  void CreateText(){
		Vector3 boundLogoVector3 = new Vector3 (backPlaneBoundingBox.x, backPlaneBoundingBox.y,backPlaneBoundingBox.z - 0.05f);
		
		balancLocation = new Vector3(slotMachineBoundingBox.x *(balanceHolder.location.x+balanceHolder.location.width*0.85f), slotMachineBoundingBox.y *(balanceHolder.location.y+balanceHolder.location.height*0.5f), 0);

		balanceSMText = new SlotMachineText(balanceHolder.holderGO, "BalanceText", new Vector2(0.52f,-0.3f),new Vector2(-1, 0),new Vector2(0.27f,0.3f),-0.05f,SlotMachineText.TextFont.OpenSans_ExtraBoldItalic, 4);
		winSMText = new SlotMachineText(this.gameObject, "WinText", new Vector2(0*boundLogoVector3.x,0*boundLogoVector3.y),new Vector2(0, 0),new Vector2(0.5f,0.5f),-1f,SlotMachineText.TextFont.OpenSans_ExtraBoldItalic, 4);
		winSMText.holderGO.renderer.enabled = false;
		bucketSMText = new SlotMachineText(bucketandXPHolder.holderGO, "BucketText", new Vector2(0.65f,-0.2f),new Vector2(0, 0),new Vector2(0.2f,0.25f),-0.05f,SlotMachineText.TextFont.OpenSans_ExtraBoldItalic, 2);
		LevelSMText = new SlotMachineText(RankButton.holderGO, "LevelText", new Vector2(0f, 0.2f),new Vector2(-1, -1),new Vector2(0.5f,0.5f),-0.05f,SlotMachineText.TextFont.OpenSans_ExtraBoldItalic, 2);



		// The two bet text holders have no texture. They serve only as movable parents for the
		// sliding bet numbers.
		betTextHolder = new SlotMachinePlane (this.gameObject, "betTextHolder", null, new Vector2 (-0.64f, -0.85f), new Vector2 (0, 0), new Vector2 (0.06f, -0.06f), backPlaneBoundingBox);
		betTextAlterHolder = new SlotMachinePlane (this.gameObject, "betTextAlterHolder", null, new Vector2 (-0.50f, -0.85f), new Vector2 (0, 0), new Vector2 (0.06f, -0.06f), backPlaneBoundingBox);

		betText = new SlotMachineText (betTextHolder.holderGO, "betText", new Vector2 (-1f, 0f), new Vector2 (1, 1), new Vector2 (1.3f, 1.3f), 0f, SlotMachineText.TextFont.OpenSans_ExtraBoldItalic, 3);

		betTextAlter = new SlotMachineText (betTextAlterHolder.holderGO, "betText", new Vector2 (-1f, 0f), new Vector2 (1, 1), new Vector2 (1.3f, 1.3f), 0f, SlotMachineText.TextFont.OpenSans_ExtraBoldItalic, 3);
	

	}
	
	/// <summary>
	/// Runs once from LateUpdate on the first frame. It styles every text and clears all of them
	/// except betText, which shows the current bet. It then moves betTextAlter's holder sideways by
	/// 0.2 of the back plane's width, so it sits out of the way until a bet change places it.
	/// </summary>
	private void updateText(){
		for(int i = 0; i < 3; i++){
			bonusFramesCounter [i].ColorTop = new Color (1f, 0.72156864f, 0.11764706f, 1);
			bonusFramesCounter [i].ColorBottom = new Color (0.9843137f, 0.8352941f, 0f, 1);
			bonusFramesCounter [i].EnableShadow = true;
			bonusFramesCounter [i].ShadowColor = new Color (0.19607843f, 0.19607843f, 0.19607843f, 0.8862745f);
			bonusFramesCounter [i].alignment = TextAlignment.Center;
			bonusFramesCounter [i].Anchor = TextAnchor.MiddleCenter;
			bonusFramesCounter [i].Text = "";
		}
		 
		balanceSMText.ColorTop = new Color(1f,0.72156864f,0.11764706f,1);
		balanceSMText.ColorBottom = new Color(0.9843137f,0.8352941f,0f,1);
		balanceSMText.EnableShadow = true;
		balanceSMText.ShadowColor = new Color(0.19607843f,0.19607843f,0.19607843f,0.8862745f);
		balanceSMText.alignment = TextAlignment.Right;
		balanceSMText.Anchor = TextAnchor.MiddleRight;
		balanceSMText.Text = "";
		
		winSMText.ColorTop = new Color(1f,0.72156864f,0.11764706f,1);
		winSMText.ColorBottom = new Color(0.9843137f,0.8352941f,0f,1);
		winSMText.EnableShadow = true;
		winSMText.ShadowColor = new Color(0.19607843f,0.19607843f,0.19607843f,0.8862745f);
		winSMText.alignment = TextAlignment.Center;
		winSMText.Anchor = TextAnchor.MiddleCenter;
		winSMText.Text = "";
		
		bucketSMText.ColorTop = new Color(1f,0.72156864f,0.11764706f,1);
		bucketSMText.ColorBottom = new Color(0.9843137f,0.8352941f,0f,1);
		bucketSMText.EnableShadow = true;
		bucketSMText.ShadowColor = new Color(0.19607843f,0.19607843f,0.19607843f,0.8862745f);
		bucketSMText.alignment = TextAlignment.Right;
		bucketSMText.Anchor = TextAnchor.MiddleRight;
		bucketSMText.Text = "";
		
		
		LevelSMText.ColorTop = new Color(1,1,1,1);
		LevelSMText.ColorBottom = new Color (1, 1, 1, 1);
		LevelSMText.EnableShadow = false;
		LevelSMText.EnableOutline = true;
		LevelSMText.alignment = TextAlignment.Center;
		LevelSMText.Anchor = TextAnchor.MiddleCenter;
		LevelSMText.Text = "";





		bonusTotalRollCounterText.ColorTop = new Color (1, 1, 1, 1);
		bonusTotalRollCounterText.ColorBottom = new Color (1, 1, 1, 1);
		bonusTotalRollCounterText.EnableShadow = true;
		bonusTotalRollCounterText.ShadowColor = new Color (0.19607843f, 0.19607843f, 0.19607843f, 0.8862745f);
		bonusTotalRollCounterText.alignment = TextAlignment.Center;
		bonusTotalRollCounterText.Anchor = TextAnchor.MiddleCenter;
		bonusTotalRollCounterText.Text = "";



		betText.ColorTop = new Color (0, 0, 0, 1);
		betText.ColorBottom = new Color (0.15686275f, 0.15686275f, 0.15686275f, 1);
		betText.EnableShadow = false;
		betText.EnableOutline = false;
		betText.alignment = TextAlignment.Center;
		betText.Anchor = TextAnchor.MiddleCenter;
		betText.Text = slotMachineLogic.GetBetValue () + "";

		betTextAlterHolder.holderGO.transform.Translate (new Vector3 (backPlaneBoundingBox.x * 0.2f, 0, 0));
		betTextAlter.ColorTop = new Color (0, 0, 0, 1);
		betTextAlter.ColorBottom = new Color (0.15686275f, 0.15686275f, 0.15686275f, 1);
		betTextAlter.EnableShadow = false;
		betTextAlter.EnableOutline = false;
		betTextAlter.alignment = TextAlignment.Center;
		betTextAlter.Anchor = TextAnchor.MiddleCenter;
		betTextAlter.Text = "";
	}
	#endregion

	/// <summary>
	/// Four planes frame the screen along the top, left, right and bottom edges of the back plane
	/// bounds.
	/// </summary>
	private void setBackGroundPlane() {

		new SlotMachinePlane (gameObject, "upperBG", "main/upper-main-back-ground", new Vector2 (0, 1), new Vector2 (0, 1), new Vector2 (2, 0.31111112f), backPlaneBoundingBox);
		new SlotMachinePlane (gameObject, "leftBG", "main/left-main-back-ground", new Vector2 (-1, 0), new Vector2 (-1, 0), new Vector2 (0.23950617f, 2), backPlaneBoundingBox);
		new SlotMachinePlane (gameObject, "rightBG", "main/right-main-back-ground", new Vector2 (1, 0), new Vector2 (1, 0), new Vector2 (0.23950617f, 2), backPlaneBoundingBox);
		new SlotMachinePlane (gameObject, "lowerBG", "main/lower-main-back-ground", new Vector2 (0, -1), new Vector2 (0, -1), new Vector2 (2, 0.32962963f), backPlaneBoundingBox);
	
		
	}
	
	/// <summary>
	/// Credits the whole bucket to the player at once, then spawns one coin of value 1 per unit.
	/// The coins fly from the bucket text to the balance. Each coin that lands raises the shown
	/// balance by 1 through ReceiveCoin, so the display counts up to the credited amount.
	/// </summary>
	public void TryAndEmptyBucket() {
		if(bucketOfGold.BucketCanBeEmptied()) {
			int Amount = bucketOfGold.EmptyBucket();
			player.AddGoldCoins(Amount);
			player.Statistics.sessionData.bucketsreleased++;
			player.Statistics.sessionData.totalbucketGcReleased += Amount;
			Vector3 initLocation = new Vector3(bucketSMText.holderGO.transform.position.x,bucketSMText.holderGO.transform.position.y, 0);
			for (int i = 0; i < Amount; i++) {
				CoinGenerator.GenerateCoinWithAnimAndValue(initLocation,balancLocation,-slotMachineBoundingBox.y, 3f, 1,1f, this);
			}
		}
		
	}
	
	public void ShowRankScreen() {
		slotMachineButtonsContainer.CreadeContinueDialog (gameObject, "Rank", "Level " + player.GetRank () + "\nXP " + player.GetXP (), new Vector2 (0, 0), new Vector2 (0, 0), new Vector2 (1f, 1f), new Vector3 (slotMachineBoundingBox.x, slotMachineBoundingBox.y, -0.7f), () => {emptyVoidFunc ();});
	}
	
	/// <summary>
	/// Writes the shop's static start settings before loading the shop scene. The shop is told to
	/// return to this scene. Passing true opens only the money section, which the no-money paths
	/// use.
	/// </summary>
	public void StartShop(bool onlyMoney) {
		Shop3Controller.SceneToGoBackTo = "SlotMachine";
		if(onlyMoney) {
			Shop3Controller.firstStateToShow = Shop3Controller.ShopState.Money;
			Shop3Controller.ShowOnlyMoneyShop = true;
		} else {
			Shop3Controller.firstStateToShow = Shop3Controller.ShopState.General;
			Shop3Controller.ShowOnlyMoneyShop = false;
		}
		
		
		Application.LoadLevel("ShopScreen3");
	}
	
	/// <summary>
	/// Builds a 1.5 second clip that moves the bar's local y from where it is now to orig.y -
	/// height*(1-fill). For example, a fill of 0.25 ends a quarter height below full. Calls with
	/// the same fraction as last time do nothing.
	/// </summary>
	public void setXPBAR(float LevelXpFilled) {
		if(lastLevelXpDisplayed == LevelXpFilled) {
			return;
		}

		// The Animation component is added on first use only.
		if(XPBAR.holderGO.animation == null) {
			XPBAR.holderGO.AddComponent<Animation>();
		}
		
		AnimationClip curClip = new AnimationClip();
		curClip.name = "TransLateY";
		
		float animationDuration = 1.5f;
		
		AnimationCurve translateX = AnimationCurve.EaseInOut(0.0f, XPBARORIGLOCATION.x, animationDuration,  XPBARORIGLOCATION.x);
		
		AnimationCurve translateY = AnimationCurve.EaseInOut(0.0f, XPBAR.holderGO.transform.localPosition.y, animationDuration, XPBARORIGLOCATION.y - XPBAR.holderGO.transform.lossyScale.y*(1-LevelXpFilled));
		
		// The denominator adds up to 1, so this is (1 - last fill) * 1.5. For example, a last fill
		// of 0.6 gives 0.6 seconds. It has to be read before lastLevelXpDisplayed is overwritten
		// below.
		float goupTimeFraction = (1 - lastLevelXpDisplayed)/(1 - lastLevelXpDisplayed + lastLevelXpDisplayed) * animationDuration;
		
		// When the fill drops, as after a level-up, the bar first rises to full at that time and
		// falls to empty 0.2 seconds later. It then eases to the new fill by the end of the clip.
		if(LevelXpFilled < lastLevelXpDisplayed){
			translateY.AddKey(new Keyframe(goupTimeFraction,  XPBARORIGLOCATION.y - XPBAR.holderGO.transform.lossyScale.y*(0)));
			translateY.AddKey(new Keyframe(goupTimeFraction + 0.2f,  XPBARORIGLOCATION.y - XPBAR.holderGO.transform.lossyScale.y*(1)));
		}
		lastLevelXpDisplayed = LevelXpFilled;
		
		AnimationCurve translateZ = AnimationCurve.EaseInOut(0.0f, XPBARORIGLOCATION.z, animationDuration, XPBARORIGLOCATION.z);
		
		curClip.SetCurve("", typeof(Transform),"localPosition.x",translateX);
		curClip.SetCurve("", typeof(Transform),"localPosition.y",translateY);
		curClip.SetCurve("", typeof(Transform),"localPosition.z",translateZ);
		
		XPBAR.holderGO.animation.AddClip(curClip, curClip.name);
		XPBAR.holderGO.animation.Play(curClip.name);
		
	}
	
	/// <summary>
	/// Adds the win table component once and reuses it on later presses.
	/// </summary>
	public void ShowWinTable() {
		if(winTableDisplayer == null) {
			winTableDisplayer = this.gameObject.AddComponent("WinTableDisplayer") as WinTableDisplayer;
			winTableDisplayer.SlotMachineLogicRef = slotMachineLogic;
		}
		winTableDisplayer.IsDisplayed = true;
		onboardingManager.Clear_WRONG_FOR_THE_FIRST_TIME();
	}
	
	/// <summary>
	/// Checks the money first, which may switch to NO_MONEY and route this press to the shop
	/// branch. After a round, and only past seven onboarding rolls, the press passes through
	/// BETWEEN_RUNS to re-enable buttons. It checks money again and spins unless a modal dialog is
	/// open. For example, with too little gold the first check enters NO_MONEY, so the shop
	/// button's mute click plays instead of a spin.
	/// </summary>
	public void StartSpining() {
		CheckThatPlayerHasEnoughMoneyToBet ();
		if(slotMachineState == SlotMachineState.IMAGES_CHOSEN) {
			if(player.OnBoardingRollCounter > 7) {
				TranistionToState(SlotMachineState.BETWEEN_RUNS);
				CheckThatPlayerHasEnoughMoneyToBet();
				if(!slotMachineButtonsContainer.ModalMode) {
					TranistionToState(SlotMachineState.SPINNING);
				}
			}
		} else if(slotMachineState == SlotMachineState.BETWEEN_RUNS) {
			TranistionToState(SlotMachineState.SPINNING);
		} else if(slotMachineState == SlotMachineState.NO_MONEY) {
			shopButton.startMuteClick();
			
		}
	}

	/// <summary>
	/// The "bonusSide" clip slides the bonus background to the right by 1.05 times its plane's
	/// world width over 0.5 seconds. The extra z key at 1.3 seconds holds still and stretches the
	/// clip to that length. Because ReturnFromBonusSLot plays it backwards from its end, the
	/// reverse slide starts after a 0.8 second pause.
	/// </summary>
	void registerBonusAnimation() {
		AnimationClip curClip = new AnimationClip();
		float animationDuration = 0.5f;
		float wait = 0.8f;
		curClip.name = "bonusSide";
		
		
		
		curClip.SetCurve("", typeof(Transform),"localPosition.x",new AnimationCurve(new Keyframe(0, bonusMainBG.holderGO.transform.localPosition.x), new Keyframe(animationDuration, bonusMainBG.holderGO.transform.localPosition.x + bonusMainBG.plane.transform.lossyScale.x * 1.05f)));
		curClip.SetCurve("", typeof(Transform),"localPosition.y",new AnimationCurve(new Keyframe(0, bonusMainBG.holderGO.transform.localPosition.y), new Keyframe(animationDuration, bonusMainBG.holderGO.transform.localPosition.y)));
		curClip.SetCurve("", typeof(Transform),"localPosition.z",new AnimationCurve(new Keyframe(0, bonusMainBG.holderGO.transform.localPosition.z), new Keyframe(animationDuration, bonusMainBG.holderGO.transform.localPosition.z), new Keyframe(animationDuration+wait, bonusMainBG.holderGO.transform.localPosition.z)));
		bonusMainBG.holderGO.animation.AddClip(curClip, curClip.name);
	}

	/// <summary>
	/// Runs once, the first frame the bonus flag is set. The controller is placed relative to the
	/// back plane bounds and keeps a reference back to this machine.
	/// </summary>
	private void CreateBonusSLot() {
		bmscGO = new GameObject ("BonusSLotMachineController");
		bmscGO.transform.localPosition = new Vector3 (backPlaneBoundingBox.x * 0.9f, -backPlaneBoundingBox.y * 0.47f, backPlaneBoundingBox.z + 0.1f);
		bonusMachineController = bmscGO.AddComponent ("BonusMachineController") as BonusMachineController;
		bonusMachineController.fatherSlot = this;

	}

	/// <summary>
	/// Runs on the frame after the controller exists, because Update creates it on one frame and
	/// calls this method on the next. BONUS_SLOT has no entry step, so the state is simply stored.
	/// The flag is cleared so this runs only once per request.
	/// </summary>
	public void loadBonuseScene() {
		TranistionToState (SlotMachineState.BONUS_SLOT);
		bonusMachineController.bonusSlotMachine.ReStartMachine ();
		OpenBonusSlotMachine = false;
		AudioManager.Instance.Play (AudioManager.Sounds.bonusMachineIn);
		bonusMainBG.holderGO.animation ["bonusSide"].speed = 1;
		bonusMainBG.holderGO.animation ["bonusSide"].time = 0;
		bonusMainBG.holderGO.animation.Play ("bonusSide");

	}

	/// <summary>
	/// Only works past ten onboarding rolls. The request is then carried out by Update on later
	/// frames.
	/// </summary>
	public void ActivateBonusChoosing() {
		if (player.OnBoardingRollCounter > 10) {
			OpenBonusSlotMachine = true;
			onboardingManager.HandleOnButtons ();
		}
	}

	public void ReachedBonusSLot() {
		
		bonusMain.holderGO.SetActive (false);
	}
	
	/// <summary>
	/// Plays the slide clip backwards from its end, makes the bonus button visible again but
	/// unclickable, re-evaluates and redraws the bonuses, and returns to BETWEEN_RUNS.
	/// </summary>
	public void ReturnFromBonusSLot() {
		bonusMainBG.holderGO.animation ["bonusSide"].speed = -1;
		bonusMainBG.holderGO.animation ["bonusSide"].time = bonusMainBG.holderGO.animation ["bonusSide"].length;
		bonusMainBG.holderGO.animation.Play ("bonusSide");
		AudioManager.Instance.Play (AudioManager.Sounds.bonusMachineOut);
		bonusMain.ClickAble = SlotMachineButton.CLICKABLE.NO;
		bonusTotalRollCounterText.Visible = true;
		bonusMain.holderGO.SetActive (true);
		slotMachineLogic.EvaluateBounses ();
		ShowBonuses ();
		TranistionToState (SlotMachineState.BETWEEN_RUNS);
	}


	/// <summary>
	/// Fills one button per active bonus, so the list must hold no more than three entries.
	/// Clickable bonuses get a counter showing the presses left, and the others are made
	/// unclickable. The entrance animation runs only when bonusSlotMachine is set.
	/// </summary>
	public void ShowBonuses() {

		List<Bonus> bonusList = PLayer.Instance.BonusManager.GetActiveBounsList();
		for(int i = 0; i < bonusList.Count; i++) {
			activeBonusesAnimationButtons[i].Setcolor(new Color(1, 1, 1, 1));
			activeBonusesAnimationButtons[i].ChangePlaneTexture(bonusList[i].BonusTextureName);
			activeBonusesAnimationButtons[i].plane.renderer.enabled = true;
			bool clickAble = bonusList[i] is ClickAbleBonus;
			bonusFramesCounter[i].holderGO.renderer.enabled = clickAble;
			if(clickAble) {
				activeBonusesAnimationButtons[i].ClickAble = SlotMachineButton.CLICKABLE.YES;
				activeBonusesAnimationButtons[i].waitWIthActionForEndOfUnpressAnimation = true;
				ClickAbleBonus clickAbleBonus = bonusList[i] as ClickAbleBonus;
				bonusFramesCounter[i].Text = "" + clickAbleBonus.NumberOfTimeLeftToPress();
			} else {
				activeBonusesAnimationButtons[i].ClickAble = SlotMachineButton.CLICKABLE.NO;
			}

			float animationStopTime = 2f;
			float animationBonusEnteranceInterTIme = 0.4f;
			if(bonusSlotMachine != null) {
				Animation anim = activeBonusesAnimationButtons[i].holderGO.animation;

				// On a later call, the clip built the first time is rewound rather than rebuilt.
				if(anim["Enterance"] != null) {
					anim["Enterance"].speed = 1;
					anim["Enterance"].time = 0;
					
				} else {
					// Each button flies in from the bonus machine's best-line symbol segment i to
					// its own place, scaled up from lossyScale*scaleDown to its local scale. It
					// takes 2 + 0.4i seconds, so the third button lands after 2.8 seconds. The
					// keys at 0.001 pin the start values.
					AnimationClip curClip = new AnimationClip();
					
					curClip.name = "Enterance";
					AnimationCurve translateX = AnimationCurve.EaseInOut(0.0f, bonusSlotMachine.bestLineDrawer.symbolSegments[i].transform.position.x,
					                                                     animationStopTime + animationBonusEnteranceInterTIme * i,
					                                                     activeBonusesAnimationButtons[i].holderGO.transform.localPosition.x);
					AnimationCurve translateY = AnimationCurve.EaseInOut(0.0f, bonusSlotMachine.bestLineDrawer.symbolSegments[i].transform.position.y, 
					                                                     animationStopTime + animationBonusEnteranceInterTIme * i,
					                                                     activeBonusesAnimationButtons[i].holderGO.transform.localPosition.y);
					AnimationCurve translateZ = AnimationCurve.EaseInOut(0.0f, bonusSlotMachine.bestLineDrawer.symbolSegments[i].transform.position.z + 1, 
					                                                     animationStopTime + animationBonusEnteranceInterTIme * i,
					                                                     activeBonusesAnimationButtons[i].holderGO.transform.localPosition.z);
					translateX.AddKey (0.001f, bonusSlotMachine.bestLineDrawer.symbolSegments[i].transform.position.x);
					translateY.AddKey (0.001f, bonusSlotMachine.bestLineDrawer.symbolSegments[i].transform.position.y);
					translateZ.AddKey (0.001f, bonusSlotMachine.bestLineDrawer.symbolSegments[i].transform.position.z);
					
					translateZ.SmoothTangents (1, -1);
		  
					AnimationCurve scaleX = AnimationCurve.EaseInOut(0.0f, activeBonusesAnimationButtons[i].holderGO.transform.lossyScale.x * bonusSlotMachine.scaleDown, 
					                                                     animationStopTime + animationBonusEnteranceInterTIme * i,
					                                                 activeBonusesAnimationButtons[i].holderGO.transform.localScale.x);
					AnimationCurve scaleY = AnimationCurve.EaseInOut(0.0f, activeBonusesAnimationButtons[i].holderGO.transform.lossyScale.y * bonusSlotMachine.scaleDown, 
					                                                     animationStopTime + animationBonusEnteranceInterTIme * i,
					                                                 activeBonusesAnimationButtons[i].holderGO.transform.localScale.y);
					AnimationCurve scaleZ = AnimationCurve.EaseInOut(0.0f, activeBonusesAnimationButtons[i].holderGO.transform.lossyScale.z * bonusSlotMachine.scaleDown, 
					                                                     animationStopTime + animationBonusEnteranceInterTIme * i,
					                                                 activeBonusesAnimationButtons[i].holderGO.transform.localScale.z);
					
					curClip.SetCurve("", typeof(Transform),"localPosition.x",translateX);
					curClip.SetCurve("", typeof(Transform),"localPosition.y",translateY);
					curClip.SetCurve("", typeof(Transform),"localPosition.z",translateZ);
					curClip.SetCurve("", typeof(Transform),"localScale.x",scaleX);
					curClip.SetCurve("", typeof(Transform),"localScale.y",scaleY);
					curClip.SetCurve("", typeof(Transform),"localScale.z",scaleZ);
					anim.AddClip(curClip, curClip.name);
				}
				anim.Play("Enterance");
			}
			

		}
			// Refreshes the frame textures after the buttons, because a slot's frame depends on
			// whether its bonus is clickable.
			updatebonusFrames ();
	}



	/// <summary>
	/// Reverses the entrance clip from its end, so the button flies back into the machine. The
	/// speed check keeps a clip that is already reversing from being restarted, and the sound with
	/// it.
	/// </summary>
	public void sendBonusBackToMachine(SlotMachineAnimatingButton bonusButton) {
		if (bonusButton.holderGO.animation != null && bonusButton.holderGO.animation ["Enterance"] != null && bonusButton.holderGO.animation ["Enterance"].speed != -1) {
		   
			AudioManager.Instance.Play (AudioManager.Sounds.bonusOver);
				bonusButton.holderGO.animation ["Enterance"].speed = -1;
				bonusButton.holderGO.animation ["Enterance"].time = bonusButton.holderGO.animation ["Enterance"].length;
				bonusButton.holderGO.animation.Play ("Enterance");
		}
	}

	public void ActivateBonus1() {
		ActivateBonus (0);
	}

	public void ActivateBonus2() {
		ActivateBonus (1);
	}

	public void ActivateBonus3() {
		ActivateBonus (2);
	}

	/// <summary>
	/// An index at or beyond the unlocked count offers an unlock, but not while the wheels are
	/// spinning or stopped. Otherwise the bonus in that slot is used if it has presses left and
	/// clickedBonus accepts the current roll total. RE_ROLL refunds the bet before spinning, and
	/// the spin takes it again, so a bet of 10 nets zero. Once no presses remain, the button is
	/// dimmed, set to NOT_NOW and sent back.
	/// </summary>
	void ActivateBonus(int activeBonusIndex) {
		if (activeBonusIndex >= player.BonusManager.NumberOfSimulatneousBonusesPossible) {
			if(slotMachineState != SlotMachineState.SPINNING && slotMachineState != SlotMachineState.STOPPED) {
				OfferToUnLockBonus(activeBonusesAnimationButtons[activeBonusIndex].location);
			}
		} else if(PLayer.Instance.BonusManager.GetActiveBounsList().Count > activeBonusIndex) {
			ClickAbleBonus currentBonus = PLayer.Instance.BonusManager.GetActiveBounsList()[activeBonusIndex] as ClickAbleBonus;
			
			if((currentBonus.NumberOfTimeLeftToPress() > 0) && currentBonus.clickedBonus (player.TotalRollsPlayed)) {
				switch(currentBonus.Kind) {
				case Bonus.BONUS_KIND.STOP_TIME:
					timeIsStopped = true;
					break;
				case Bonus.BONUS_KIND.RE_ROLL:
					player.AddGoldCoins(slotMachineLogic.GetBetValue());
					TranistionToState(SlotMachineState.SPINNING);
					break;
				case Bonus.BONUS_KIND.BEST_LNE_IF_THREE:
					WinData bestWinData = new WinData(numberOfWheels);
					slotMachineLogic.GetBestWinData(ref bestWinData);
					bestLineDrawer.chosenSymbol(bestWinData.pressedWheelData);
					break;
				default:
					break;
				}
				if(currentBonus.NumberOfTimeLeftToPress() == 0){
					activeBonusesAnimationButtons[activeBonusIndex].ClickAble = SlotMachineButton.CLICKABLE.NOT_NOW;
					activeBonusesAnimationButtons[activeBonusIndex].Setcolor(new Color(1, 1, 1, 0.45f));
					sendBonusBackToMachine(activeBonusesAnimationButtons[activeBonusIndex]);
				}
				bonusFramesCounter[activeBonusIndex].Text = "" + currentBonus.NumberOfTimeLeftToPress();
			}
		}
	}
	
	/// <summary>
	/// The dialog opens at the button's centre and is pointed by the sign of its position, so a
	/// button at x 0.9 gives signX.x = 1. The price shown is costOfUnLockingBonus[unlocked count -
	/// 1], which is entry 0 when one slot is open.
	/// </summary>
	void OfferToUnLockBonus(Rect location) {
		Vector3 bonudBox = new Vector3 (slotMachineBoundingBox.x, slotMachineBoundingBox.y, -1);
		
		Vector2 signX; signX = new Vector2 ();
		signX.x = (location.x > 0) ? 1 : -1;
		signX.y = (location.y > 0) ? 1 : -1;
		
		slotMachineButtonsContainer.CreadeYesNoDialog (this.gameObject, "UnLockBonus",
		                                               "Unlcok This Bonus for\n" + player.BonusManager.costOfUnLockingBonus [player.BonusManager.NumberOfSimulatneousBonusesPossible - 1] + " Slot Dollars",
		                                               location.center, signX, new Vector2 (0.5f, 0.5f), bonudBox, () => {BuyLockedBonus();}, null);

	}
	
	/// <summary>
	/// On success, only the frames are redrawn. Otherwise the not-enough dialog is opened through a
	/// coroutine.
	/// </summary>
	void BuyLockedBonus() {
		if(player.BonusManager.UnLockOneMoreBonusPlace()) {
			AudioManager.Instance.Play(AudioManager.Sounds.bounsUnLock);
			updatebonusFrames();
		} else {
			StartCoroutine(NotEnoughSD());
		}
	}
	
	/// <summary>
	/// The first yield delays the dialog by one frame, so it is created after the current yes/no
	/// callback has returned.
	/// </summary>
	public IEnumerator NotEnoughSD() {
		yield return null;
		
		Vector3 bonudBox = new Vector3 (slotMachineBoundingBox.x, slotMachineBoundingBox.y, -1);
		slotMachineButtonsContainer.CreadeYesNoDialog (gameObject, "NO SD",
		                                               "Not Enough SD\nOpen Shop?",
		                                               new Vector2(0,0), new Vector2(0,0), new Vector2 (1f, 1f), bonudBox, () => {StartShop(true);}, null);
	}

	/// <summary>
	/// Slots up to the unlocked count show the pressable frame when they hold a clickable bonus and
	/// the opened frame otherwise. Slots beyond the count show the locked frame.
	/// </summary>
	public void updatebonusFrames() {
		int howmayOpened = player.BonusManager.NumberOfSimulatneousBonusesPossible;
		for (int i = 0; i < 3; i++) {
			if(i < howmayOpened) {
				Bonus activeBonus = null;
				if(player.BonusManager.GetActiveBounsList().Count > i)
				{
					activeBonus = player.BonusManager.GetActiveBounsList()[i];
				}
				if(activeBonus != null && activeBonus is ClickAbleBonus) {
					bonusFrames[i].ChangePlaneTexture("bonus frames/pressable-frame");
				} else {
					bonusFrames[i].ChangePlaneTexture("bonus frames/opened-"+(i+1));
				}
			} else {			
				bonusFrames[i].ChangePlaneTexture("bonus frames/locked"+(i+1));
				
			}
		}
	}

	public void WaitForEndOfFrame() {

	}

	void OfferToQuitGame() { 
		Vector3 bonudBox = new Vector3 (slotMachineBoundingBox.x, slotMachineBoundingBox.y, -0.7f);
		slotMachineButtonsContainer.CreadeYesNoDialog (gameObject, "QuitGame",
			"Quit?", 
			new Vector2(0,0), new Vector2(0,0), new Vector2 (1.3f, 1.3f), bonudBox, () => {Application.LoadLevel("MainMenu");}, null);
	}

	/// <summary>
	/// The order within the frame is: touch input, the Escape check, the one-time BETWEEN_RUNS
	/// entry on the fourth call, the bonus machine request, per-state work, the frame count, and
	/// last the texts.
	/// </summary>
	public void Update () {
		AudioManager.Instance.print ();


		getTouches ();
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OfferToQuitGame ();
		}
		switch (updatesThisSession) {
		case 3:
				TranistionToState (SlotMachineState.BETWEEN_RUNS);
			
			break;
		default:
			break;
		}
		if (OpenBonusSlotMachine) {
			if (bmscGO == null) {
				CreateBonusSLot ();
				bmscGO.SetActive(true);
			} else {
				loadBonuseScene();
			}
		}
		CheckWhileInState ();


		updatesThisSession ++;
		handleMoney ();
	}

	/// <summary>
	/// LateUpdate runs after Update has incremented the count. The first frame therefore sees 1 and
	/// styles the texts, and the second sees 2 and fills them.
	/// </summary>
	void LateUpdate () {
		switch(updatesThisSession) {
		case 1:
			updateText();
			break;
		case 2:
			firstSHowTexts();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Resets the shown balance to the real gold and fills every text. From the next Update on,
	/// handleMoney shows lastLevelAdvanceShowed in the level text instead of the live rank.
	/// </summary>
	void firstSHowTexts() {
		balanceToDisplay = player.GetGC();
		balanceSMText.Text = "" + (balanceToDisplay);
		winSMText.Text = "+ " + lastWin;
		LevelSMText.Text = "" + player.GetRank ();
		bucketSMText.Text = "" + bucketOfGold.howMuchGoldInBucket();
		betTextAlter.Text = "" + slotMachineLogic.GetBetValue();
		betText.Text = "" + slotMachineLogic.GetBetValue();
	}

	/// <summary>
	/// In SPINNING, NO_MONEY, BONUS_SLOT and any other state not listed, the shown balance snaps to
	/// the real gold. In the four listed states it keeps its lagging value, which ReceiveCoin
	/// raises coin by coin. For example, after a win of 30 the gold already holds the 30, and the
	/// display climbs as the coins land.
	/// </summary>
	void handleMoney() {
		if (slotMachineState != SlotMachineState.BETWEEN_RUNS
		    && slotMachineState != SlotMachineState.IMAGES_CHOSEN
		    && slotMachineState != SlotMachineState.STOPPED
		    && slotMachineState != SlotMachineState.CHANGING_BET) {
			balanceToDisplay = player.GetGC();
		}
		balanceSMText.Text = "" + (balanceToDisplay);
		winSMText.Text = "+ " + lastWin;
		LevelSMText.Text = "" + lastLevelAdvanceShowed;
		bucketSMText.Text = "" + bucketOfGold.howMuchGoldInBucket();
	}
	
	/// <summary>
	/// Per-frame work for the current state. Button touches are handled in every listed state, and
	/// wheel touches only while the wheels are spinning or stopped.
	/// </summary>
	private void CheckWhileInState() {
		switch (slotMachineState) {
		case SlotMachineState.BETWEEN_RUNS:
			HandleTouchForButtons();
			break;
			
		case SlotMachineState.CHANGING_BET:
			ChangedBet();
			break;
			
		case SlotMachineState.SPINNING:
			// Polls every wheel and stores the results in wheelsSpinning. The countdown start is
			// stamped after STOPPED is entered, because that transition only stops the audio.
			bool allStopped = true;

			for (int i = 0; i < numberOfWheels; i++) {
				wheelsSpinning[i] = wheels[i].IsSpinning();
				if(wheelsSpinning[i]) {

					allStopped = false;
				}
			}
			if(allStopped) {
				TranistionToState(SlotMachineState.STOPPED);
				lastStatetimeChange = Time.time;
			}

			HandleTouchForWheels();
			HandleTouchForButtons();
			break;
			
		case SlotMachineState.STOPPED:
			if(!timeIsStopped) {
				// Time left is the start time plus the limit minus now. For example, with a 10
				// second limit and 4 seconds gone, left is 6 and the bar shows 0.6. Under 3
				// seconds the warning sound plays once, and at zero the choice is forced.
				float left = (float)(lastStatetimeChange + slotMachineLogic.GetTimeLimitForChoosing() - Time.time);
				float fractionTimeLeftInRectRedactable = left/slotMachineLogic.GetTimeLimitForChoosing();
				secondaryPanel.updateTimeBar(fractionTimeLeftInRectRedactable , true);
				if(left < 3 && !soundingTheTimeRunnintOutSound) {
					AudioManager.Instance.Play(AudioManager.Sounds.timeRunningOut);
					soundingTheTimeRunnintOutSound = true;
				}
				if(left <= 0) {
					EndChoosing();
				}
			}
			HandleTouchForWheels();
			HandleTouchForButtons();
			break;
			
		case SlotMachineState.IMAGES_CHOSEN:
			// The round ends only when the shown balance has caught up with the real gold, that
			// is, when every win coin has landed.
			if(balanceToDisplay == player.GetGC()) {
				TranistionToState(SlotMachineState.BETWEEN_RUNS);
				CheckThatPlayerHasEnoughMoneyToBet();
			}
			HandleTouchForButtons();
			break;
			
		case SlotMachineState.NO_MONEY:
			HandleTouchForButtons();
			break;
			
		default:
			break;
		}
	}
	
	
	
	/// <summary>
	/// Enables the buttons, then disables the bet buttons that can't be used. Rolls left is
	/// validFor - (total rolls - roll when bought). For example, 20 - (105 - 100) = 15, so the
	/// counter shows 15. At zero or below, the counter shows "Play", the main bonus button becomes
	/// clickable, all three bonuses are sent back and dimmed, and the bonuses are unevaluated.
	/// </summary>
	private void TransitionToBeforeRun() {

		changeButtonsState(SlotMachineButton.CLICKABLE.YES);
		CheckBetButtonclickabilty ();
		rollsLeftForBonuses = player.BonusManager.BonusesAreValidForThisNumberOfRolls - (player.TotalRollsPlayed - player.BonusManager.LastRollWhenBonusesWereBought);
		setXPBAR (player.PartOfcurrentLevelFilled);
		if(rollsLeftForBonuses > 0) {
			bonusMain.ClickAble = SlotMachineButton.CLICKABLE.NO;
			bonusTotalRollCounterText.Text = "" + rollsLeftForBonuses;
		} else {
			bonusTotalRollCounterText.Text = "Play";
			bonusMain.ClickAble = SlotMachineButton.CLICKABLE.YES;
			for(int i = 0; i < 3; i++) {
				
				sendBonusBackToMachine(activeBonusesAnimationButtons[i]);
				activeBonusesAnimationButtons[i].Setcolor(new Color(1, 1, 1, 0.5f));
			}
			slotMachineLogic.UnEvaluateBonuses();
		}
		spinButton.StartBreathAnimation();
		HandleLedVisual ();
	}
	
	/// <summary>
	/// Acts only when the rank differs from the last one announced. It persists the new rank at
	/// once, so the dialog shows once per level. Coins are released only if the dialog is accepted
	/// into the modal queue.
	/// </summary>
	private void DisplayLevelAdvanceMent() {



		if (player.GetRank () != lastLevelAdvanceShowed) {
			AudioManager.Instance.Play(AudioManager.Sounds.levelUp);
			LevelSMText.Text = "" + lastLevelAdvanceShowed;
			lastLevelAdvanceShowed = player.GetRank();
			SlotMachinePLayerPrefs.SetInt ("lastLevelAdvanceShowed", lastLevelAdvanceShowed);

			LevelUpDialog levelUpDialog = new LevelUpDialog (this.gameObject, "LevelAdvance", "Level Up!\n" + player.getLevelAdvanceMsg (), new Vector2 (0, 0), new Vector2 (0, 0), new Vector2 (1.05f, 1.05f), new Vector3 (slotMachineBoundingBox.x, slotMachineBoundingBox.y, -0.7f), () => {emptyVoidFunc();});
			
			if(slotMachineButtonsContainer.InserModal(levelUpDialog)) {
				ReleaseCoinsFromLevelUp(levelUpDialog.holderGO);
			}

		}

	}
	public void emptyVoidFunc() {
	}

	/// <summary>
	/// Splits the rank reward over at most 100 coins. Each coin carries total/count, and the last
	/// coin takes the remainder, so the values always add up to the total. For example, 250 gives
	/// 99 coins of 2 and one of 250 - 99*2 = 52.
	/// </summary>
	public void ReleaseCoinsFromLevelUp(GameObject source) {
		int manyCoinsForRank = player.coinsForLastRank;
		if (manyCoinsForRank > 0) {
			int manyCoins = Math.Min(manyCoinsForRank, MAX_NUMBER_OF_SIMULTANEOUS_COINS);
			int everyOne = manyCoinsForRank / manyCoins;
			for (int i = 0; i < manyCoins; i++) {
				if(i == manyCoins -1) {
					everyOne = manyCoinsForRank - (manyCoins-1) * everyOne; 
				} else {
					everyOne = manyCoinsForRank / manyCoins;
				}
				CoinGenerator.GenerateCoinWithAnimAndValue(source.transform.position,balancLocation, -slotMachineBoundingBox.y, 2.5f, everyOne ,1f, this);
			}
		}
	}
	/// <summary>
	/// Takes the bet, starts a new roll in the logic and spins each wheel to its new target
	/// location with its own randomised length. It also clears both lines and the panel symbols and
	/// locks the buttons. The state is set here before StartNewRoll and set again by
	/// TranistionToState afterwards.
	/// </summary>
	private void TranstionToSpinning() {
		soundingTheTimeRunnintOutSound = false;
		spinButton.StopBreathAnimation();
		player.AddGoldCoins(-slotMachineLogic.GetBetValue());
		player.NewRoll ();
		slotMachineState = SlotMachineState.SPINNING;
		slotMachineLogic.StartNewRoll ();
		timeIsStopped = false;
		chosenLineDrawer.clearLine();
		bestLineDrawer.clearLine();
		secondaryPanel.setSymbols (null, null);
		AudioManager.Instance.Play (AudioManager.Sounds.rolling);
		for (int i = 0; i < numberOfWheels; i++) {
			wheels[i].PaintSymbols();
			wheels[i].StartSpin(slotMachineLogic.wheelLocations[i], wheelTimes[i] + UnityEngine.Random.value * wheelTimesUncertainty[i] , addedRolles[i]);
		}
		changeButtonsState (SlotMachineButton.CLICKABLE.NOT_NOW);
		bonusMain.ClickAble = SlotMachineButton.CLICKABLE.NO;
	}
	
	/// <summary>
	/// When enabling, the raise button stays NOT_NOW if the bet is already at the player's maximum.
	/// </summary>
	private void changeButtonsState(SlotMachineButton.CLICKABLE clickAble) {
		shopButton.ClickAble = clickAble;
		spinButton.ClickAble = clickAble;
		raiseBetButton.ClickAble = clickAble;
		if(clickAble == SlotMachineButton.CLICKABLE.YES && slotMachineLogic.GetBetValue() == PLayer.Instance.MaxBet) {
			raiseBetButton.ClickAble = SlotMachineButton.CLICKABLE.NOT_NOW;
		}
		lowerBetButton.ClickAble = clickAble;
		mainMenuButton.ClickAble = clickAble;
	}
	
	/// <summary>
	/// This method only ever disables bet buttons. Raise is disabled at the maximum bet or when the
	/// next bet up costs more than the gold held, and lower is disabled at the minimum bet.
	/// </summary>
	private void CheckBetButtonclickabilty() {
		if(slotMachineLogic.GetBetValue() == PLayer.Instance.MaxBet) {
			raiseBetButton.ClickAble = SlotMachineButton.CLICKABLE.NOT_NOW;
		}
		if(slotMachineLogic.GetOnUpBetValue() > player.GetGC()) {
			raiseBetButton.ClickAble = SlotMachineButton.CLICKABLE.NOT_NOW;
		}
		if(slotMachineLogic.GetBetValue() == slotMachineLogic.GetMinBetPossible()) {
			lowerBetButton.ClickAble = SlotMachineButton.CLICKABLE.NOT_NOW;
		}
	}

	/// <summary>
	/// rem = ((counter-1)%5)+1 maps 1 to 5, 6 to 10 and so on onto 1 to 5. For example, 7 gives 2
	/// and 10 gives 5. A counter of 0 gives 0 under C#'s remainder, so nothing is paid. On the
	/// fifth strike, the bucket is tried, one gold is paid to the balance, and extra coins go to
	/// the bucket at bets of 15 and 50 or more. On strikes 1 to 4, one to three coins go into the
	/// bucket depending on the bet.
	/// </summary>
	void HandleLedCoinLogic(){
		int bigBalance = stats.ConssecutiveCounter;
		int rem = ((bigBalance-1)%5)+1;
		if(rem == 5) {
			AudioManager.Instance.Play(AudioManager.Sounds.ledFive);
			TryAndEmptyBucket();
			CoinGenerator.GenerateCoinWithAnimAndValue(Leds[rem-1].holderGO.transform.position, balancLocation, 0, 2, 1,1f, this);
			player.AddGoldCoins(1);
			player.Statistics.sessionData.totalbucketGcReleased ++;
			if(slotMachineLogic.GetBetValue() >= 15){
				CoinGenerator.GenerateCoinWithAnimAndValue(Leds[rem-1].holderGO.transform.position, balancLocation, 0, 2, 1,1f, bucketOfGold);
			}
			if(slotMachineLogic.GetBetValue() >= 50){
				CoinGenerator.GenerateCoinWithAnimAndValue(Leds[rem-1].holderGO.transform.position, balancLocation, 0, 2, 1,1f, bucketOfGold);
			}
			// At phase 3, min(100, bet*3) coins are paid, for example 60 at a bet of 20. Their
			// flight times are staggered from 2 up to just under 2.8 seconds. The gold is credited
			// at once and the phase is reset.
			if(stats.ConssecutiveCounterPhase == 3){
				int coinNumber = Math.Min(MAX_NUMBER_OF_SIMULTANEOUS_COINS,slotMachineLogic.GetBetValue ()*3);
				for (int i = 0; i < coinNumber; i++) {
				CoinGenerator.GenerateCoinWithAnimAndValue(BigLed.holderGO.transform.position, balancLocation, 0, 2f + i*(0.8f/coinNumber), 1,1f, this);
				}
				player.Statistics.sessionData.totalbucketGcReleased +=  coinNumber;
				player.Statistics.sessionData.fiteenLedCounter ++;
				player.AddGoldCoins(coinNumber);
				stats.ResetConsecutivePhase();
			}
		}else if(rem >= 1){
			CoinGenerator.GenerateCoinWithAnimAndValue(Leds[rem-1].holderGO.transform.position, bucketSMText.holderGO.transform.position, 0, 2, 1,1f, bucketOfGold);
			if(slotMachineLogic.GetBetValue() >= 15){
				CoinGenerator.GenerateCoinWithAnimAndValue(Leds[rem-1].holderGO.transform.position, bucketSMText.holderGO.transform.position, 0, 2, 1,1f, bucketOfGold);
			}
			if(slotMachineLogic.GetBetValue() >= 50){
				CoinGenerator.GenerateCoinWithAnimAndValue(Leds[rem-1].holderGO.transform.position, bucketSMText.holderGO.transform.position, 0, 2, 1,1f, bucketOfGold);
			}
		}
	}
	
	/// <summary>
	/// Lights LEDs 0 to rem-1 using the same mapping as the coin logic, so a counter of 7 lights
	/// two and a counter of 0 lights none. Phases 1 to 3 pick their own big LED texture, and any
	/// other phase value shows the first one.
	/// </summary>
	void HandleLedVisual(){
		//Led lighting
		int bigBalance = stats.ConssecutiveCounter;
		int Phase = stats.ConssecutiveCounterPhase;
		int rem = ((bigBalance-1)%5)+1;
		for (int i = 0; i < 5; i++) {
			Leds[i].plane.renderer.enabled = rem>i;
		}
		
		
		if (Phase==3) {
			BigLed.ChangePlaneTexture(textureForLedBars[3]);
		}else if (Phase==2) {
			BigLed.ChangePlaneTexture(textureForLedBars[2]);
		}else if (Phase==1) {
			BigLed.ChangePlaneTexture(textureForLedBars[1]);
		}else{
			BigLed.ChangePlaneTexture(textureForLedBars[0]);
		}
	}

	void HandleLeds(){
		HandleLedVisual ();
		HandleLedCoinLogic ();

	}
	
	/// <summary>
	/// The CHANGING_BET check reads the state being left, because TranistionToState stores the new
	/// state only after this returns. Buttons are re-enabled only past seven onboarding rolls.
	/// </summary>
	private void TransitionToImagesChosen() {
		if(player.OnBoardingRollCounter > 7) {
			changeButtonsState(SlotMachineButton.CLICKABLE.YES);
		}
		CheckBetButtonclickabilty ();
		if(slotMachineState != SlotMachineState.CHANGING_BET) {
			// The win is split over at most 100 coins with the same remainder rule as the level-up
			// payout, so the coin values add up to lastWin.
			winSMText.Text = lastWin +"$";
			winSMText.holderGO.GetComponent<DynamicText>().size = 4;
			winSMText.holderGO.GetComponent<DynamicText>().pixelSnapTransformPos = false;
			winSMText.StartAnimataingTextTo(winSMText.holderGO.transform.localPosition, new Vector3(5, 5, 5), 3);
		
			
			if(lastWin > 0) {
				int manyCoins = Math.Min (lastWin, MAX_NUMBER_OF_SIMULTANEOUS_COINS);
				int everyOne = lastWin / manyCoins;
				for (int i = 0; i < manyCoins; i++) {
					if(i == manyCoins -1) {
						everyOne = lastWin - (manyCoins-1) * everyOne; 
					} else {
						everyOne = lastWin / manyCoins;
					}
					// Coins start from the chosen line's symbol segments, cycling over the five
					// wheels with i % numberOfWheels.
					CoinGenerator.GenerateCoinWithAnimAndValue (chosenLineDrawer.symbolSegments [i % numberOfWheels].transform.position, balancLocation, -slotMachineBoundingBox.y, 2.5f, everyOne, 1, this);
				}
			}
			HandleLedVisual();
			HandleLedCoinLogic();
		}

		DisplayLevelAdvanceMent();
		spinButton.StartBreathAnimation();
		secondaryPanel.updateTimeBar(0, false);
	}
	
	/// <summary>
	/// Stops the spin button's breathing, turns off its resize-on-click, inflates the shop button
	/// and opens the money-only shop offer.
	/// </summary>
	private void TransitionToNoMoney() {
		spinButton.StopBreathAnimation();
		spinButton.resizeOnclick = false;
		shopButton.inflate();
		slotMachineButtonsContainer.CreadeYesNoDialog (this.gameObject, "No_Money", 
			"No Money\nOpen Shop?",
			new Vector2(0,0), new Vector2(0,0), new Vector2 (1f, 1f), new Vector3 (slotMachineBoundingBox.x, slotMachineBoundingBox.y, -0.5f), () => {StartShop(true);}, null);
		shopButton.StartBreathAnimation();
	}
	
	/// <summary>
	/// Runs the entry step for the new state, then stores the state, so entry steps still see the
	/// old state. CHANGING_BET and BONUS_SLOT have no entry step. Every transition also passes the
	/// last round's data to the onboarding manager.
	/// </summary>
	private void TranistionToState(SlotMachineState newState) {
		switch (newState) {
		case SlotMachineState.BETWEEN_RUNS:
			TransitionToBeforeRun();
			break;
		case SlotMachineState.CHANGING_BET:
			break;
		case SlotMachineState.SPINNING:
			TranstionToSpinning();
			break;
		case SlotMachineState.STOPPED:
			AudioManager.Instance.Stop();
			break;
		case SlotMachineState.IMAGES_CHOSEN:
			TransitionToImagesChosen();
			break;
		case SlotMachineState.NO_MONEY:
			TransitionToNoMoney();
			break;
		default:
			break;
		}
		slotMachineState = newState;
		onboardingManager.HandleOnUpdate (lastRoundFinishedDataData);
	}

	private void CheckThatPlayerHasEnoughMoneyToBet() {
		if(player.GetGC() < slotMachineLogic.GetBetValue()) {
			TranistionToState(SlotMachineState.NO_MONEY);
		}
	}
	

	
	/// <summary>
	/// Raises the bet tentatively. If the new bet costs more than the gold held, the raise is
	/// undone and no slide animation runs.
	/// </summary>
	private void RaiseBet() {
		int oldBet = slotMachineLogic.GetBetValue();
		slotMachineLogic.ChangeBet(true);
		if(player.GetGC() < slotMachineLogic.GetBetValue()) {
			slotMachineLogic.ChangeBet(false);
			return;
		}
		int newBet = slotMachineLogic.GetBetValue();
		ChangeBetVisual(oldBet, newBet);
	}
	
	/// <summary>
	/// If the logic leaves the bet unchanged, for example at the minimum, ChangeBetVisual does
	/// nothing.
	/// </summary>
	private void LowerBet() {
		
		int oldBet = slotMachineLogic.GetBetValue();
		slotMachineLogic.ChangeBet(false);
		int newBet = slotMachineLogic.GetBetValue();
		ChangeBetVisual(oldBet, newBet);
	}
	
	/// <summary>
	/// The slide distance is the back plane's width times the holder's width times 4, negated when
	/// the bet rises. The new value is placed at the resting point minus the distance, on the side
	/// opposite to where betText will slide.
	/// </summary>
	private void ChangeBetVisual(int curbet, int newbet) {
		if (curbet != newbet) {
			allMoveDistance = backPlaneBoundingBox.x * betTextHolder.location.width * 4 ;
			if (curbet < newbet) {
				allMoveDistance = -allMoveDistance;
			}
			betChangeStartTime = Time.time;
			TranistionToState(SlotMachineState.CHANGING_BET);
			betTextOrigLocation =  betTextHolder.holderGO.transform.localPosition;
			betTextAlterHolder.holderGO.transform.localPosition = new Vector3(betTextOrigLocation.x - allMoveDistance, betTextOrigLocation.y,betTextOrigLocation.z);
			betTextAlter.Text = "" + newbet;
			if(slotMachineLogic.GetBetValue() == PLayer.Instance.MaxBet) {
				raiseBetButton.ClickAble = SlotMachineButton.CLICKABLE.NOT_NOW;
			}
		}
	}
	
	/// <summary>
	/// Symmetric S-curve t²/(t²+(1-t)²). It gives 0 at t = 0, 0.1 at t = 0.25, 0.5 at t = 0.5 and 1
	/// at t = 1.
	/// </summary>
	private float ease(float tin){
		return (tin*tin)/(tin*tin + (1-tin)*(1-tin));
	}
	
	/// <summary>
	/// Over 0.2 seconds, betText slides away by the eased distance while the new value slides in to
	/// the resting point. Past t = 0.8 (ease about 0.94), betText already shows the new value. At t
	/// = 1 it snaps back to rest with the new value, the incoming text is moved out again, and the
	/// machine returns to BETWEEN_RUNS.
	/// </summary>
	void ChangedBet() {
		float t = (Time.time - betChangeStartTime)/betChangeDuration;
		float timeEase = ease(t);
		if(t >= 1) {
			betText.Text = "" + slotMachineLogic.GetBetValue();
			betTextHolder.holderGO.transform.localPosition = betTextOrigLocation;
			betTextAlterHolder.holderGO.transform.localPosition = new Vector3(betTextOrigLocation.x - allMoveDistance,betTextOrigLocation.y,betTextOrigLocation.z);
			TranistionToState(SlotMachineState.BETWEEN_RUNS);
		} else {
			if(t > 0.8) {
				betText.Text = "" + slotMachineLogic.GetBetValue();
			}
			betTextHolder.holderGO.transform.localPosition = new Vector3(betTextOrigLocation.x + allMoveDistance * timeEase , betTextOrigLocation.y,betTextOrigLocation.z);
			betTextAlterHolder.holderGO.transform.localPosition = new Vector3(betTextOrigLocation.x - (1 -timeEase)* allMoveDistance , betTextOrigLocation.y,betTextOrigLocation.z);
		}
	}

	
	/// <summary>
	/// Accepts every coin and adds its value to the shown balance. This is how the display catches
	/// up with gold that was credited earlier.
	/// </summary>
	public bool ReceiveCoin (int coinValue, GameObject theCoin) {
		balanceToDisplay += coinValue;
		return true;
	}

   /// <summary>
   /// Limits touches to the middle of the screen: 8% to 92% of the width and 20% to 80% of the
   /// height. On a 1000×600 screen that is (80,120) to (920,480). The logic is also stored in the
   /// base class's slotLogic.
   /// </summary>
   void CreateSlotMachineLogic() {
	slotMachineLogic = new SlotMachineLogic(numberOfWheels, numberOfSymbolsOnWheel, numberOfFrontSymbols);
	slotMachineLogic.setTouchConstratins(new Vector3(Screen.width*0.08f,Screen.height*0.2f,0), new Vector3(Screen.width*0.92f, Screen.height*0.8f,0));
	slotLogic = slotMachineLogic;
}
	
	protected override void DisplayTouchOnWheels() {
		chosenLineDrawer.chosenSymbol (slotMachineLogic.getFrontPressedWheelData ());
	}
	
	/// <summary>
	/// Called when the countdown runs out. It makes the logic choose for the wheels left open,
	/// draws the result and scores the round.
	/// </summary>
	private void EndChoosing() {
		slotMachineLogic.ForceChoose();
		DisplayTouchOnWheels();
		OnSymbolsChosen();
	}
	
	
	/// <summary>
	/// A release only ends the round while the wheels are stopped and every wheel has a choice.
	/// </summary>
	protected override void HandleTouchUp() {
		if(slotMachineState == SlotMachineState.STOPPED && slotMachineLogic.AreAllWheelsChosen()) {
			OnSymbolsChosen();
		}
	}
	
	/// <summary>
	/// Credits the chosen line's win at once, while the shown balance catches up through coins. If
	/// the chosen line's win ratio equals the best one, the best data takes the chosen wheels, and
	/// a win sound plays: the big one for a series of five, the small one otherwise. Any other
	/// result plays the bad-choice sound. The round record is stored with the player before the
	/// IMAGES_CHOSEN transition, whose entry step pays the coins and runs the LEDs and the level
	/// check.
	/// </summary>
	private void OnSymbolsChosen() {
		WinData chosenwindata = new WinData (numberOfWheels);
		slotMachineLogic.CheckForWin(ref chosenwindata);
		lastWin = chosenwindata.totalWin;
		player.AddGoldCoins (lastWin);
		WinData winData = new WinData (numberOfWheels);
		slotMachineLogic.GetBestWinData (ref winData);

		if (winData.winRatio == chosenwindata.winRatio) {
			winData.pressedWheelData = chosenwindata.pressedWheelData;
			winData.pressedWheelData.Complete();
			if(chosenwindata.seriesLength == 5){
				AudioManager.Instance.Play(AudioManager.Sounds.bigWin);
			}else{
			AudioManager.Instance.Play(AudioManager.Sounds.smallWin);
			}
		} else {
			AudioManager.Instance.Play(AudioManager.Sounds.badChoice);
		}
		lastRoundFinishedDataData.best = winData;
		lastRoundFinishedDataData.chosen = chosenwindata;
		lastRoundFinishedDataData.betValue = slotMachineLogic.GetBetValue ();
		lastRoundFinishedDataData.time = (float)(Time.time - lastStatetimeChange);
		lastRoundFinishedDataData.actualWin = lastWin;
	    player.EnterNewRound (lastRoundFinishedDataData);
		bestLineDrawer.chosenSymbol (winData.pressedWheelData);
		TranistionToState(SlotMachineState.IMAGES_CHOSEN);
		secondaryPanel.setSymbols (winData, chosenwindata);
		
	}

	
	/// <summary>
	/// Saves the preferences, sends the player data, runs the base cleanup and destroys the
	/// secondary panel component and the bonus controller object.
	/// </summary>
	public void OnDestroy () {
		SlotMachinePLayerPrefs.Save ();
		PLayer.Instance.SendDataToNet ();
		base.OnDestroy ();
		Destroy (secondaryPanel);
		Destroy (bmscGO);
	}

	#region Properties

	public SlotMachineLogic machineLogic {
		get{ return slotMachineLogic;}
	}
	
	/// <summary>
	/// Lets other code freeze or resume the choosing countdown read in the STOPPED state.
	/// </summary>
	public bool TimeIsStopped {
		get { return timeIsStopped; }
		set { timeIsStopped = value; }
	}

	
	#endregion
}
