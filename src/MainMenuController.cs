/*
 * Drives the main menu scene. After a 0.4 s delay it sets up analytics and the Parse client, and
 * the Parse part runs once per application run. Start then builds the background, sound, machine
 * and play buttons. Each frame, Update feeds touches to the button container for hit testing.
 * Start calls DefineBoundingBox before placing any button, so the screen and back extents exist
 * first. The buttons call back into ChangeSound and StartPlay, and ResetPlayer uses the container
 * that Start creates, so Start must have run before it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;
using dallelia.social;

public class MainMenuController : MonoBehaviour
{
	public Vector3 boundingBox 	   = new Vector3(); // screen boundaries in world-space
	public Vector3 backBoundingBox = new Vector3(); // machine's back world-space boundaries

	private SlotMachineButtonsContainer slotMachineButtonsContainer;
	private SlotMachineAnimatingButton sound;
	private SlotMachineText balanceSMText;
	private SlotMachineText versionText;
	/// <summary>
	/// Replaced every frame by getTouches; while null, HandleTouchForButtons does nothing.
	/// </summary>
	protected TouchCombined.SlotMachinetouch[] touches;
	
	// Use this for initialization
	void Awake ()
	{
		StartCoroutine(lateInits());
	}
	
	/// <summary>
	/// Waits 0.4 s after Awake, then sets up analytics before Parse, both on the same frame once
	/// the wait ends.
	/// </summary>
	public IEnumerator lateInits()
	{
		yield return new WaitForSeconds(0.4f);
		InitAnalytics();
		initParse();
	}

	void initParse()
	{
		// This lookup makes the setup happen once: the object is kept across scene loads below, so
		// later visits to the menu find it and skip both the setup and the ParseClient.Initialize
		// call.
		GameObject initializer = GameObject.Find("ParseInitializer");
		if (initializer == null) {
			initializer = new GameObject("ParseInitializer");
			
			// A freshly created object holds only its Transform, so this lookup returns null and
			// the component is added here.
			ParseInitializeBehaviour pBehaviour =
			initializer.GetComponent<ParseInitializeBehaviour>();
			if (pBehaviour == null) {
				pBehaviour =
				initializer.AddComponent<ParseInitializeBehaviour>();
			}
			
			if(pBehaviour != null) {
				// The keys from ProductionManger are copied onto the behaviour, and the client is
				// then initialised with those same values.
				pBehaviour.dotnetKey = ProductionManger.ParseDotNetKey;
				pBehaviour.applicationID = ProductionManger.ParseApplicationID;
				ParseClient.Initialize(pBehaviour.applicationID, pBehaviour.dotnetKey);
			}
			
			DontDestroyOnLoad(initializer);
			initializer.AddComponent<ParseClassInitializer>();
		}
	}

	void InitAnalytics()
	{
		// Reuses an object named Analytics if one exists and adds the Analytics component only
		// when it is missing, so repeated menu visits do not stack components.
		GameObject analyticsObject = GameObject.Find ("Analytics");
		if (analyticsObject == null) {
			analyticsObject = new GameObject("Analytics");
		}
		
		Analytics analyticsScript = analyticsObject.GetComponent ("Analytics") as Analytics;
		if (analyticsScript == null) {
			analyticsObject.AddComponent ("Analytics");
		}
		
		// Unlike the two objects above, this one has no name and no lookup, so a new one is made
		// on each call.
		GameObject GoForCrittercism = new GameObject();
		GoForCrittercism.AddComponent<CrittercismInit>();
	}

	// Use this for initialization
	void Start ()
	{

		Debug.Log("mmStart");
		// Orthographic sorting orders transparent objects by depth along the camera's view
		// direction, which suits the flat layers built below.
		Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
		
		DefineBoundingBox(); // define screen and world spaces 
		
		//	Gemerate all buttons
		Vector3 zSmall = new Vector3(boundingBox.x,boundingBox.y,boundingBox.z-0.05f);
		// boundingBox.z is 0, so zSmall and zSmallest carry z values of -0.05 and -0.10. The
		// background uses backBoundingBox, whose z is the positive backZOffset, so the layers step
		// down in z from background to machine and sound to play button.
		Vector3 zSmallest = new Vector3(boundingBox.x,boundingBox.y,boundingBox.z-0.10f);
		
		slotMachineButtonsContainer = new SlotMachineButtonsContainer();

		SlotMachineAnimatingButton back = slotMachineButtonsContainer.newButton(
			gameObject,
			"BG",
			"HomePage/home-page-background",
			new Vector2(0,0),
			new Vector2(0,0),
			new Vector2(2,2),
			backBoundingBox, null);
				
		// The icon starts from AudioManager's current setting, so it matches the state that
		// ChangeSound later flips.
		sound =     slotMachineButtonsContainer.newButton(
			gameObject,
			"Sound",
			(AudioManager.Instance.SoundOn) ? "HomePage/sound-on" : "HomePage/sound-off",
			new Vector2(-0.879012345F, -0.822222222F), 
			new Vector2(0,0), 
			new Vector2(-0.285185185F,0.285185185F), 
			zSmall, 
			delegate {ChangeSound();});
		sound.waitWIthActionForEndOfUnpressAnimation = false;
		
		slotMachineButtonsContainer.newButton(
			gameObject,
			"machine",
			"HomePage/machine",
			new Vector2(0,0),
			new Vector2(0,0),
			new Vector2(0.996296296F,1.637037037F),
			zSmall, null);

		StartCoroutine(updateTexts());

		SlotMachineAnimatingButton start = slotMachineButtonsContainer.newButton(
			gameObject,
			"PlayButton",
			"HomePage/play",
			new Vector2(0f,-0.657407407F),
			new Vector2(0,0), 
			new Vector2(-0.611111111F, 0.383333333F),
			zSmallest, 
			delegate {this.StartPlay();});
		start.StartBreathAnimation();
		start.waitWIthActionForEndOfUnpressAnimation = true;
    }
	
	/// <summary>
	/// Waits 0.01 s, then writes the player's GC balance as text once; it does nothing while
	/// balanceSMText is unset.
	/// </summary>
	IEnumerator updateTexts()
	{
		yield return new WaitForSeconds(0.01F);
		
		if (balanceSMText != null) {
			balanceSMText.Text = "" + PLayer.Instance.GetGC() + "";
		}
	}
	
	protected void DefineBoundingBox ()
	{
		// Screen depth -camera.z reaches the z=0 plane for a camera on the negative z axis looking
		// along +z, and the corners found there give the visible half-width and half-height.
		// Example: corners (-5,-3) and (5,3) give boundingBox (5,3,0).
		Vector3 edge0 = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, -Camera.main.transform.position.z));
		Vector3 edge1 = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, -Camera.main.transform.position.z));
		
		boundingBox = new Vector3 ((edge1.x - edge0.x) / 2, (edge1.y - edge0.y) / 2, 0);
		// The back layer sits a tenth of the half-width further away: a half-width of 5 gives
		// backZOffset 0.5. Its extents are measured at that extra depth, which a perspective
		// camera shows as a larger area.
		float backZOffset = boundingBox.x/10.0F;
		edge0 = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, -Camera.main.transform.position.z + backZOffset));
		edge1 = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, -Camera.main.transform.position.z + backZOffset));
		
		backBoundingBox = new Vector3 ((edge1.x - edge0.x) / 2, (edge1.y - edge0.y) / 2, backZOffset);
	}
	
	public void ChangeSound()
	{
		// Flips the global setting first, then picks the icon from the new value, so the icon and
		// the setting stay in step.
		AudioManager.Instance.SoundOn = !AudioManager.Instance.SoundOn;
		
		if(AudioManager.Instance.SoundOn) {
			sound.ChangePlaneTexture("HomePage/sound-on");
		}
		else {
			sound.ChangePlaneTexture("HomePage/sound-off");
		}
	}
	
	public void StartPlay()
	{
		// When timeBombQuiet returns true, the menu stays and no scene loads.
		if (ProductionManger.timeBombQuiet() == true) return;
		Application.LoadLevel("SlotMachine");
	}

	public void ResetPlayer()
	{
		// Only the yes callback does work: it resets the player and refreshes the balance text.
		// The dialog sits at z -0.2, a smaller z than any button.
		slotMachineButtonsContainer.CreadeYesNoDialog (gameObject, "ResetPlaeryYesNo", "Reset All Player data?\nReally?", new Vector2 (-0.6F, -0.3F), new Vector2 (0, 0), new Vector2 (0.6F, 0.7F),
		                                               new Vector3(boundingBox.x, boundingBox.y, boundingBox.z - 0.2f), 
		                                               delegate {
					PLayer.Instance.ResetPlayer();
					if (balanceSMText != null) {
						balanceSMText.Text = "" + PLayer.Instance.GetGC() + "";
					}
				}, 
				null);
	}
	
	protected void getTouches ()
	{
		touches = TouchCombined.getTouches ();
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) //- to support back-button on Android
			OfferToQuitGame();
		
		// Touches are refreshed before the hit test, so the test in Update sees this frame's
		// touches.
		getTouches ();
		HandleTouchForButtons();
	}
	
	/// <summary>
	/// Passes every touch to the container's hitTest and returns true if at least one hit a button.
	/// A null array returns false at once, and Update does not use the result.
	/// </summary>
	protected bool HandleTouchForButtons()
	{
		bool ret = false;
		
		if (touches == null) return false;
		
		for (int i = 0; i < touches.Length; i++) {
			SlotMachineButton currB = slotMachineButtonsContainer.hitTest(touches[i]);
			if (currB != null) {
				ret = true;
			}
		}
		return ret;
	}
	
	public void OfferToQuitGame()
	{
		Application.Quit();
	}
	
	public void StartShop()
	{
		// Both static fields are set before LoadLevel, so they already hold MainMenu and General
		// when the shop scene starts.
		Shop3Controller.SceneToGoBackTo = "MainMenu";
		Shop3Controller.firstStateToShow = Shop3Controller.ShopState.General;
		Application.LoadLevel ("ShopScreen3");
	}

	public void SwitchLanguage()
	{

		// Feeds PLayer.CalcAddedXP ten identical synthetic rounds: best and chosen both use symbol
		// 2 with a series length of 5, a bet of 10000 and a time of 1.
		for (int i =0; i < 10; ++i) {
			FinishedRoundData data = new FinishedRoundData();
			data.best = new WinData(5);
			data.chosen = new WinData(5);
			data.chosen.chosenSymbol = data.best.chosenSymbol = 2;
			data.time = 1f;
			data.betValue = 10000;
			data.best.seriesLength = data.chosen.seriesLength = 5;
			PLayer.Instance.CalcAddedXP(data);
		}
	}

}
