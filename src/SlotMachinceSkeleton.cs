using UnityEngine;




public class SlotMachinceSkeleton : MonoBehaviour

{

	public enum SlotMachineState{JUST_LOADED,BETWEEN_RUNS,SPINNING,STOPPED,IMAGES_CHOSEN,CHANGING_BET,BONUS_SLOT,NO_MONEY};

	

	public int numberOfFrontSymbols;

	public int numberOfSymbolsOnWheel;

	public int numberOfWheels;

	protected SlotWheel[] wheels;

	protected SlotLogicBase slotLogic;

	protected GameObject[] wheelGo;

	

	protected float wheelSpacings;

	protected float wheelRadius;

	

	 public Vector3 bottomLeftWheelCenter;

	 public Vector3 topRightWheelCenter;

	public Vector3 bottomLeftBackPlane;

	public Vector3 topRightBackPlane;

	

	public Vector3 slotMachineBoundingBox;

	public Vector3 backPlaneBoundingBox;

	

	protected SlotMachineButtonsContainer slotMachineButtonsContainer;

	

	protected bool[] wheelsSpinning;

	

	/// <summary>

	/// Holds the machine state

	/// </summary>

	protected SlotMachineState slotMachineState;

	

	public LineDrawer chosenLineDrawer;//drawing lines of the user choice

	public LineDrawer bestLineDrawer;//drawing lines of the best choice!

	

	protected float WheelRadiusFactor=0.73f;



	protected TouchCombined.SlotMachinetouch[] touches=null;//holds all the touches of the user



	

	public void Awake()

	

	

	{

		

		

		//up by default...

		this.numberOfFrontSymbols = 3;

		

		//initial---

		this.numberOfSymbolsOnWheel = 20 ;

		this.WheelRadiusFactor=0.73f;

		//so it will be accounted on the back...

		Camera.main.transparencySortMode=TransparencySortMode.Orthographic;// make sure sprite appear in order - not same position

		// All 32 entries are zero, so every layer uses the camera's far clip plane.
		float[] distances=new float[32];

		

		Camera.main.layerCullDistances= distances;

		this.slotMachineButtonsContainer=new SlotMachineButtonsContainer();

		

	}

	

	public void Start()

	

	{

		// numberOfWheels must be set before Start runs, since it sizes this array and OnDestroy
		// loops over it.
		this.wheelsSpinning=new bool[this.numberOfWheels];

		

		this.wheelsSpinning=new bool[this.numberOfWheels];

		

		this.slotMachineState =SlotMachineState.BETWEEN_RUNS;

		

		//now this positions bottomLeft and topRight and the bounding box...

		this.DefineBoundingBox();

		

	}

	

	

	protected void getTouches(){

		this.touches=TouchCombined.getTouches ();

	}



	protected void HandleTouchForButtons(){

		if(this.touches==null){

			return;

		}

		for (int i = 0; i <touches.Length; i++) {

			this.slotMachineButtonsContainer.hitTest(touches[i]);

			

		}

	}



	protected virtual void HandleTouchForWheels ()

	{

		if (this.touches == null) {

			return;

		}

		//handle touch for each touch/hold...

		for (int i = 0; i < this.touches.Length; i++) {

			//passes each touch to the handle function, returned by the slotMachine

			if (slotLogic.HandleTouch (touches [i],this.wheelsSpinning)) {

				this.DisplayTouchOnWheels ();

			}

			

			//handle mouse or touch up..

			if (touches [i].phase == TouchPhase.Ended) {

				this.HandleTouchUp ();

			}

			

		}

	}



	protected virtual void DisplayTouchOnWheels(){



	}



	protected virtual void HandleTouchUp(){



	}

	

	//we find the boundingbox of the screen, to adjust the wheels

	//accordingly

	protected void DefineBoundingBox()

	

	{

		//we find the coordsintes of the screen x,y and transfer them to 

		//world coordinates..

		bottomLeftWheelCenter=Camera.main.ScreenToWorldPoint(new Vector3(0,0,(-Camera.main.transform.position.z)));

		topRightWheelCenter=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,(-Camera.main.transform.position.z)));

		//autmatically adjust width and height for future wheel scaling

		this.wheelSpacings=(topRightWheelCenter.x-bottomLeftWheelCenter.x)*0.17f;

		this.wheelRadius=(topRightWheelCenter.y-bottomLeftWheelCenter.y)*WheelRadiusFactor;

		this.slotMachineBoundingBox=new Vector3((topRightWheelCenter.x-bottomLeftWheelCenter.x)/2,(topRightWheelCenter.y-bottomLeftWheelCenter.y)/2,wheelRadius);

		

		//now define the back plane...

		float depth=this.slotMachineBoundingBox.z/8;

		this.bottomLeftBackPlane=Camera.main.ScreenToWorldPoint(new Vector3(0,0,(-Camera.main.transform.position.z+depth)));

		this.topRightBackPlane=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,(-Camera.main.transform.position.z+depth)));

		this.backPlaneBoundingBox=new Vector3((topRightBackPlane.x-bottomLeftBackPlane.x)/2,(topRightBackPlane.y-bottomLeftBackPlane.y)/2,depth);

		

		

	}

	

	public void OnDestroy(){

		for (int i = 0; i < this.numberOfWheels; i++) {	

			// Each entry is checked with Unity's bool conversion, which also skips objects that
			// are already destroyed.
			if (this.wheelGo [i]) {

				GameObject.Destroy (wheelGo [i]);

			}

		}



		if (chosenLineDrawer != null) {

			chosenLineDrawer.Destroy ();

		}



		if (bestLineDrawer != null) {

			bestLineDrawer.Destroy ();

		}



		if (slotMachineButtonsContainer != null) {

			slotMachineButtonsContainer.Destory ();

		}

	}



	public SlotMachineState machineState {



		get {



		return slotMachineState;



		}

		

	}

	



}
