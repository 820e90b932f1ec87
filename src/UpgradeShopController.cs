/*
 * Runs the upgrade shop screen. A vertical wheel on the left shows one section per upgrade, and
 * labels show the selected upgrade's description, next cost and level. Start measures the visible
 * area and builds the wheel, planes, buttons and labels. Each Update styles the labels once, reads
 * touches, lets buttons claim them first and otherwise turns the wheel by swipe. On release,
 * lockWHeelToPlace stores a section index in logicWhelLocation and animates the wheel to it; that
 * index drives both the labels and BuyUpgrade, while wheelCurrentAngles shadows the wheel's x
 * rotation in degrees.
 */
using UnityEngine;
using static DynamicText;

public class UpgradeShopController : MonoBehaviour {

	private GameObject upgradesWheelGO ;
	private SlotWheel upgradeWHeel ;
	private UpgradesManager upgradesManager ;
	private Vector3 boundingBox ;
	private Vector3 backBoundingBox ;
	private SlotMachinePlane TextBG ;
	private float wheelRadius ;
	private SlotMachineButtonsContainer slotMachineButtonsContainer;
	private Animation upgradeWheelAnimation ;
	private SlotMachineText Description ;
	private SlotMachineText Cost ;
	private SlotMachineText Level ;
	private SlotMachineText slotDollarsBalanceText;
	private float offSetAngle ;
	
	/// <summary>
	/// Indexed by the integer value of a "times" parameter in GetFullDesc, so such values must lie
	/// in 0..5.
	/// </summary>
	private string[] timesNames = {"zero","once","twice","3 times","4 times","5 times"}; 
	
	void Start(){
	
		Camera.main.transparencySortMode = TransparencySortMode.Orthographic ;
		
		// Must run first, since boundingBox, backBoundingBox and wheelRadius size the wheel and
		// every plane below.
		DefineBoundingBox() ;

		upgradesManager = PLayer.Instance.UpgradesManager ;

		upgradesWheelGO = new GameObject("UpgradeWheel") ;
		upgradeWHeel = upgradesWheelGO.AddComponent("SlotWheel") as SlotWheel;
		upgradeWHeel.numboerOfSections = 20 ;
		upgradeWHeel.xWidth = boundingBox.x *0.5f ;
		// The radius scales with the upgrade count relative to ten: 10 upgrades give wheelRadius,
		// 15 give 1.5 times it; the float cast keeps 7/10 as 0.7.
		upgradeWHeel.raduis = wheelRadius*((float)upgradesManager.NumberOfUpgrades / 10 ) ;
		upgradeWHeel.numboerOfSections = upgradesManager.NumberOfUpgrades ;
		// Integer arithmetic: with 10 upgrades 360/10/2 is 18, giving 45 degrees; with 7, 51/2 is
		// 25, giving 52. This offset is added to every section angle in lockWHeelToPlace.
		offSetAngle = (27+360/upgradesManager.NumberOfUpgrades/2) ;
		
		
		// The wheel sits left of center at 60% of the half-width, with its center pushed back
		// along z by its own radius.
		upgradesWheelGO.transform.localPosition = new Vector3(-boundingBox.x*0.6f,0,upgradeWHeel.raduis);
		
		upgradesWheelGO.transform.eulerAngles = new Vector3(offSetAngle,0,0);
		// A running total of the wheel's x rotation, not read back from the transform; swipes add
		// to it and lockWHeelToPlace sets it to the snap target.
		wheelCurrentAngles = offSetAngle ;
		upgradesWheelGO.transform.parent = gameObject.transform ;
		
		upgradeWheelAnimation = upgradesWheelGO.AddComponent("Animation") as Animation;
	
		UpgradesSymbolResolver symbolResolver = new UpgradesSymbolResolver() ; 
		// Section count and loader both come from the manager, so section i shows upgrade i of the
		// list.
		symbolResolver.numberOfSections = upgradesManager.NumberOfUpgrades ; 
		symbolResolver.symbolLoader = upgradesManager.UpgradesSymbolLoaer ; 
		upgradeWHeel.wheelSymbolResolver = symbolResolver ;  
		
		
		slotMachineButtonsContainer = new SlotMachineButtonsContainer() ;
		
		
		Vector3 BG_BoundingBox = new Vector3(backBoundingBox.x,backBoundingBox.y,backBoundingBox.z-0.05f) ;
		Vector3 stripBoundingBox = new Vector3(boundingBox.x,boundingBox.y,0) ;
		
		
		SlotMachinePlane BG_Plane = new SlotMachinePlane(gameObject,"BG","upgrades/BG",new Vector2(0,0),new Vector2(0,0),new Vector2(2.0f,2.0f),backBoundingBox) ;
		SlotMachinePlane propertyHolder = new SlotMachinePlane(gameObject,"PropertyHolder","upgrades/info-area",new Vector2(0.4f,0),new Vector2(0,0),new Vector2(1,1.1f),BG_BoundingBox) ;
		SlotMachinePlane lowerBG = new SlotMachinePlane(gameObject,"lowerBG","upgrades/lowerbar",new Vector2(0,-1),new Vector2(0,-1),new Vector2(2,0.3f),stripBoundingBox) ;
		SlotMachinePlane upperBG = new SlotMachinePlane(gameObject,"UpperBG","upgrades/upperbar",new Vector2(0,1),new Vector2(0,1),new Vector2(2,0.3f),stripBoundingBox) ;
		
		
		SlotMachineAnimatingButton backButton = slotMachineButtonsContainer.newButton(gameObject,"BackButton","upgrades/back",new Vector2(-0.15f,-0.98f),new Vector2(0,-1),new Vector2(-0.27f,0.27f),
																							new Vector3(stripBoundingBox.x,stripBoundingBox.y,-0.5f),
																							()=> { GoBack() ;}
																							) ;
		backButton.waitWIthActionForEndOfUnpressAnimation = true ;
	
	
		
		SlotMachineButton BuyButton = slotMachineButtonsContainer.newButton(gameObject,"BuyButton","upgrades/buy",new Vector2(0.77f,-0.315f),new Vector2(0,0),new Vector2(-0.4f,0.26f),
																							stripBoundingBox,
																							()=> { BuyUpgrade() ;}) ;
		
		SlotMachinePlane SlotDollarsBalancePropertyHolder = new SlotMachinePlane(gameObject,"SlotDollarsBalance","upgrades/slot-dollars",new Vector2(0.6f,1),new Vector2(0,1),new Vector2(0.5f,0.4f),new Vector3(stripBoundingBox.x,stripBoundingBox.y,stripBoundingBox.z-0.05f)) ;
		slotDollarsBalanceText = new SlotMachineText(SlotDollarsBalancePropertyHolder.holderGO,"SlotDollarsBalance",new Vector2(-0.2f,-0.2f),new Vector2(0,0),new Vector2(0.3f,0.34f),-0.05f,SlotMachineText.TextFont.OpenSans_ExtraBoldItalic,3) ;
		
		
		Description = new SlotMachineText(null,"Description",new Vector2(boundingBox.x*0.04f,boundingBox.y*0.7f),new Vector2(0,0),new Vector2(boundingBox.x*0.08f,boundingBox.y*0.08f),-0.05f,SlotMachineText.TextFont.OpenSans_ExtraBoldItalic,20) ;
		Cost = new SlotMachineText(null,"Cost",new Vector2(boundingBox.x*0.52f,boundingBox.y*-0.35f),new Vector2(0,0),new Vector2(boundingBox.x*0.1f,boundingBox.y*0.1f),-0.05f,SlotMachineText.TextFont.OpenSans_BoldItalic,2) ;
		Level = new SlotMachineText(null,"Level",new Vector2(boundingBox.x*0.04f,boundingBox.y*-0.35f),new Vector2(0,0),new Vector2(boundingBox.x*0.1f,boundingBox.y*0.1f),-0.05f,SlotMachineText.TextFont.OpenSans_BoldItalic,2) ;
		
		
		// Placeholders only: the first Update calls UpdateText(false) through updateTextProps,
		// which replaces all three texts.
		Description.Text = upgradesManager.Upgrades[logicWhelLocation].Description ;
		Cost.Text =  upgradesManager.Upgrades[logicWhelLocation].Cost+"" ; 
		Level.Text = upgradesManager.Upgrades[logicWhelLocation].Level+"" ;
	}
	
	public void GoBack(){
		Application.LoadLevel("MainMenu");
	}
	
	public void BuyUpgrade(){
		
		// At max level, a continue dialog naming the upgrade is shown and no purchase is
		// attempted; the dialog's callback is upgradeFully.
		if(upgradesManager.Upgrades[logicWhelLocation].Level == upgradesManager.Upgrades[logicWhelLocation].MaxLevel){
			slotMachineButtonsContainer.CreadeContinueDialog(gameObject,"FulltUpgraded",upgradesManager.Upgrades[logicWhelLocation].ShortDescription+"\nis fully upgraded",new Vector2(0,0),new Vector2(0,0),new Vector2(1,1),new Vector3(boundingBox.x,boundingBox.y,-0.2f),
																		()=>{ upgradeFully();}) ;
		}
		else if(upgradesManager.BuyUpgrade(logicWhelLocation,false)){
			// The manager has charged the balance, raised the level and stored it, so the labels
			// are rebuilt for the new level.
			UpdateText(inSwipe);
		}
		else{
			// Reached on any false return from the manager; yes loads the ShopScreen2 scene and no
			// has no action.
			slotMachineButtonsContainer.CreadeYesNoDialog (gameObject,"NO SD","Not Enough SD\nOpen Shop?",
					new Vector2(0.5f,0),new Vector2(0,0),new Vector2(1,1),new Vector3(boundingBox.x,boundingBox.y,-0.2f),
					()=>{ Application.LoadLevel("ShopScreen2");},null);
		}
	}
	
	public void upgradeFully(){
		
	}
							
	protected void DefineBoundingBox(){
		// Screen corners are projected at a distance of minus the camera's z, which is the world
		// plane z = 0 for a camera on the negative z side looking along +z.
		var bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0,0,-Camera.main.transform.position.z)) ;
		var topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,-Camera.main.transform.position.z)) ;
		
		var precentage = 0.80f ;
		// 80% of the full visible height, e.g. 8 units for a visible height of 10.
		wheelRadius = (topRight.y-bottomLeft.y)*precentage ;
		
		// Half-width and half-height of the visible area, with z carrying the radius; a 16 by 10
		// view gives (8, 5, 8).
		boundingBox = new Vector3((topRight.x-bottomLeft.x)/2,(topRight.y-bottomLeft.y)/2,wheelRadius) ;
		
		
		// The same projection taken twice the radius farther away, giving the area the background
		// plane is sized to cover at that depth.
		var backBottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0,0,-Camera.main.transform.position.z+boundingBox.z*2)) ;
		var backTopRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,-Camera.main.transform.position.z+boundingBox.z*2)) ;
		
		backBoundingBox = new Vector3((backTopRight.x-backBottomLeft.x)/2,(backTopRight.y-backBottomLeft.y)/2,boundingBox.z*2) ;
							
	}

	
	// Update is called once per frame
	public void Update () {
		
		// On its first call this styles the labels and fills them for index 0, before any input is
		// handled.
		updateTextProps() ;
	
		getTouches() ;
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			GoBack() ;
		}
		
		// Buttons have priority: if any touch hits a button this frame, the wheel ignores all
		// touches.
		if(!HandleTouchForButtons()){
			CheckSwipeForWheel();
		}
		
	}

	/// <summary>
	/// Refreshed each frame by getTouches; it may be null, and every handler checks for that first.
	/// </summary>
	protected TouchCombined.SlotMachinetouch[] touches ;
	
	protected void getTouches(){
		touches = TouchCombined.getTouches() ;
	}
	
	
	protected bool HandleTouchForButtons(){
		var retVal = false ;
		if(touches == null){
			return retVal;
		}
		
		// Every touch is offered to the buttons, even after one has already hit.
		for(var i=0;i<touches.Length;i++){
			var res = slotMachineButtonsContainer.hitTest(touches[i])  ;
			if(res != null){
				retVal = true ;
			}
		}
		return retVal ;
	}

		
	/// <summary>
	/// Swipe state kept across frames. lastTouchForSweep is the previous sample, and
	/// firstTouchForSweep with startTimeOfTouch mark the start of the current stroke.
	/// directionOfMovement holds the last nonzero per-frame rotation, whose sign gives the drag
	/// direction.
	/// </summary>
	Vector2 lastTouchForSweep ;
	Vector2 firstTouchForSweep ;
	float startTimeOfTouch ;
	bool inSwipe ;
	float directionOfMovement ;
	
	public void CheckSwipeForWheel(){
		
		if(touches == null){
			return ;
		}
		// Only the first touch decides whether the gesture is in the wheel area, the left 40% of
		// the screen; a swipe begun there is followed wherever the finger goes.
		var firstTouchPos = touches[0].touchPos ;
		

		if(firstTouchPos.x < Screen.width*0.4f || inSwipe){
			for(var i=0;i<touches.Length;i++){
				
				if(touches[i].phase == TouchPhase.Began){
					// A new touch starts a stroke and hides the labels until release.
					inSwipe = true ;
					firstTouchForSweep = touches[i].touchPos ;
					startTimeOfTouch = Time.time ;
					UpdateText(inSwipe) ;
					
				}
				else if(touches[i].phase == TouchPhase.Ended){
					
					if(inSwipe){
						// Stroke length as a fraction of screen height, measured from the stroke
						// start, which is reset whenever the direction changes; speed is that
						// fraction per second.
						var swipeSize = (touches[i].touchPos.y-firstTouchForSweep.y)/Screen.height ;
						var timeDelta = Time.time - startTimeOfTouch ;
						var speed = swipeSize/timeDelta ;
						
						// A flick takes under 0.3 s and covers over 40% of the screen height.
						// Example: 0.5 in 0.2 s gives a speed of 2.5, which lockWHeelToPlace
						// rounds to 3 sections at 0.2 s per section.
						if(timeDelta<0.3f){
							if(swipeSize>0.4f || swipeSize<-0.4f){
								lockWHeelToPlace(speed,timeDelta) ;
								}
							else{
								// Otherwise the wheel moves one section in the last drag
								// direction. A release with no movement gives 0/0, a NaN that
								// lockWHeelToPlace ignores.
								lockWHeelToPlace(directionOfMovement/Mathf.Abs(directionOfMovement),0.2f) ;
							}
							
						}
						else{
							lockWHeelToPlace(directionOfMovement/Mathf.Abs(directionOfMovement),0.2f) ;
						}
						
					}
					inSwipe = false ;
					UpdateText(inSwipe) ;
					directionOfMovement = 0; //+ for up , - for down
				}
				else if(inSwipe){
					// The per-frame drag becomes degrees: a full screen height turns 720/N
					// degrees, i.e. two sections, or 72 degrees with 10 upgrades.
					var swipeSize = (touches[i].touchPos.y-lastTouchForSweep.y)/Screen.height ;
					swipeSize*=(360.0f*2)/upgradesManager.NumberOfUpgrades ;
					if(swipeSize != 0){
						// A sign change against the previous movement restarts the stroke, so a
						// flick is timed from the turn.
						if(directionOfMovement*swipeSize < 0){
							firstTouchForSweep = touches[i].touchPos  ;
							startTimeOfTouch = Time.time ;
						}
						directionOfMovement = swipeSize ;
					}
					
					upgradesWheelGO.transform.Rotate(swipeSize,0,0);
					wheelCurrentAngles +=swipeSize ;
					
				}
				
				
				// Runs for every touch, so with several touches the last one in the array sets the
				// previous sample.
				lastTouchForSweep = touches[i].touchPos  ;
			}
		}
	}
	
	
	/// <summary>
	/// Snaps the wheel to a section. delta is a section offset in the drag direction and time is
	/// seconds per section travelled. It picks the target index, stores it in logicWhelLocation,
	/// and plays a new eased clip from wheelCurrentAngles to the target.
	/// </summary>
	private void lockWHeelToPlace(float delta,float time){
		if(delta == 0 || float.IsNaN(delta)){
			return ;
		}
		
		upgradeWheelAnimation.Stop();
		var degreePerSection = 360.0f/upgradesManager.NumberOfUpgrades ;
		
		Debug.Log("delta :"+delta) ;
		
		if(delta>5){
			delta =5 ;
		}
		if(delta<-5){
			delta = -5 ;
		}
		// After clamping to ±5, positive values round up and negative ones round up and then gain
		// one: 2.5 becomes 3, -1 becomes 0, -2.5 becomes -1.
		delta = Mathf.Ceil(delta) ;
		if(delta<0){
			delta+=1 ;
		}
		
		var currentAngles = Quaternion.Euler(new Vector3(wheelCurrentAngles,0,0))  ;
		// For angles above offset minus 720 the value is positive, so the cast floors the position
		// in sections: delta 0 picks the section behind, 1 the one ahead. Example: 10 sections of
		// 36 degrees, offset 45, angle 100 gives 775/36 = 21.5; delta 1 yields 22, then 42 % 10 =
		// 2, while delta 0 yields 1.
		logicWhelLocation = (int)((wheelCurrentAngles-offSetAngle+720)/degreePerSection + (int) delta) ;
		logicWhelLocation += upgradesManager.NumberOfUpgrades*2;
		logicWhelLocation%=upgradesManager.NumberOfUpgrades ; 
		
		// The section angle is normalized to 0..360, then shifted by 360 to lie within 180 degrees
		// of the current angle so the wheel turns the short way; index 2 gives 117, which is 17
		// degrees from 100.
		var finalAngle = logicWhelLocation*degreePerSection+offSetAngle;
		finalAngle = finalAngle+720;
		finalAngle = finalAngle%360 ;
		if(finalAngle-wheelCurrentAngles>180){
			finalAngle = finalAngle-360 ;
		}
		if(finalAngle-wheelCurrentAngles<-180){
			finalAngle = finalAngle+360 ;
		}
		
			
		
		var finalXAngle = Quaternion.Euler(new Vector3(finalAngle,0,0)) ;
		var clip = new AnimationClip();
		clip.name = "nextSymbol" ;
		clip.wrapMode = WrapMode.Once ;
		// Seconds per section times sections travelled: 17 degrees at 0.2 s per 36-degree section
		// lasts about 0.094 s.
		var animationTime = Mathf.Abs(time/degreePerSection*(finalAngle-wheelCurrentAngles)) ;
		wheelCurrentAngles = finalAngle ;
		
		// Each quaternion component of localRotation is eased separately from the current rotation
		// to the target.
		var curveX = AnimationCurve.EaseInOut(0,currentAngles.x,animationTime,finalXAngle.x) ;
		var curveY = AnimationCurve.EaseInOut(0,currentAngles.y,animationTime,finalXAngle.y) ;
		var curveZ = AnimationCurve.EaseInOut(0,currentAngles.z,animationTime,finalXAngle.z) ;
		var curveW = AnimationCurve.EaseInOut(0,currentAngles.w,animationTime,finalXAngle.w) ;
		clip.SetCurve("",typeof(Transform),"localRotation.x",curveX) ;		
		clip.SetCurve("",typeof(Transform),"localRotation.y",curveY) ;
		clip.SetCurve("",typeof(Transform),"localRotation.z",curveZ) ;
		clip.SetCurve("",typeof(Transform),"localRotation.w",curveW) ;
		
		upgradeWheelAnimation.AddClip(clip,clip.name) ;
		upgradeWheelAnimation.Play(clip.name);
		
	}
	
	/// <summary>
	/// Index of the selected upgrade, in 0..N-1 after a snap; it starts at 0 and drives the labels
	/// and purchases.
	/// </summary>
	int logicWhelLocation ;
	
	float wheelCurrentAngles ;
	
	bool textPropsUpdated ;
	
	private void updateTextProps(){
		if(!textPropsUpdated){
			textPropsUpdated = true ;
			updateTextIndvidualPros(Description);
			updateTextIndvidualPros(Cost); 
			updateTextIndvidualPros(Level); 
			updateTextIndvidualPros(slotDollarsBalanceText);
			
			Description.alignment = TextAlignment.Left ;
			Description.Anchor = TextAnchor.MiddleLeft  ;
			UpdateText(false) ;
			
		}
		slotDollarsBalanceText.Text = PLayer.Instance.GetSD()+"" ;
	}
	
	private void updateTextIndvidualPros(SlotMachineText text){
		
		text.EnableShadow = true ;
		// Dark grey at 226/255 alpha, about 89% opaque.
		text.ShadowColor = new Color(50.0f/255,50.0f/255,50.0f/255,226.0f/255) ;
		text.alignment = TextAlignment.Center ;
		text.Anchor = TextAnchor.MiddleCenter  ;
	}

	
	public void UpdateText(bool insSwipe){
		
		// Labels are hidden while the wheel is dragged and rebuilt from the selected upgrade
		// otherwise.
		Description.Visible = !insSwipe ;
		Cost.Visible = !insSwipe ;
		Level.Visible = !insSwipe ;
		
		
		if(!insSwipe){
			var upgrade = upgradesManager.Upgrades[logicWhelLocation] ;
			Description.Text = upgrade.Description ;
			// Cost is indexed by the current level, so it shows the next level's price; at max
			// level there is none and the label is blank.
			if(upgrade.Level == upgrade.MaxLevel){
				Cost.Text = string.Empty ;
			}else{
				Cost.Text = upgrade.Cost[upgrade.Level]+"" ; 
			}
			Level.Text = upgrade.Level+"/"+upgrade.MaxLevel ;
			
			// Overrides the plain description set above, unless GetFullDesc gives an empty string.
			var fullDesc = GetFullDesc(upgrade) ;
			if(fullDesc != string.Empty){
				Description.Text = fullDesc ;
			}
			Description.Visible = true ;
		}
		
	}
	
	
	/// <summary>
	/// Builds text from ParamA's value for the next level, indexed Level+1, only when ParamA exists
	/// and is visible to the user. At max level it returns the fully upgraded text; descriptions
	/// other than the three handled give an empty string.
	/// </summary>
	private string GetFullDesc(Upgrade upgrade){
		
		var desc = string.Empty;
		
		if(upgrade.ParamA != null && upgrade.ParamA.isVisualToUser){
			
			if(upgrade.Level == upgrade.MaxLevel){
				desc = upgrade.ShortDescription+"\n\nis fully upgraded" ;
			}
			else if(upgrade.ParamA.description == "times" ){
				desc = upgrade.ShortDescription+" "+timesNames[(int)upgrade.ParamA.val[upgrade.Level+1]] ;
			}
			else if(upgrade.ParamA.description == "Increased Chance" ){
				// The value is a multiplier shown as a rounded percent above 1: 1.25 gives 25%
				// higher.
				desc = upgrade.ShortDescription+" to appearֿ\n\nare "+((int)Mathf.Round((upgrade.ParamA.val[upgrade.Level+1] - 1)*100))+"% higher" ;
			}
			else if(upgrade.ParamA.description == "Increased Win Ratio" ){
				desc = upgrade.ShortDescription+" are worth\n\n"+((int)Mathf.Round((upgrade.ParamA.val[upgrade.Level+1] - 1)*100))+"% more" ;
			}
		}
		
		return desc ;
	}
	
	protected virtual void HandleTouchForWheels(){
		
		if(touches == null){
			return ;
		}
	}
	
	/// <summary>
	/// Tears down the button container when the shop object is destroyed, as on leaving the scene.
	/// </summary>
	public void OnDestroy(){
		slotMachineButtonsContainer.Destory();
	}
	
	
	
	
}
