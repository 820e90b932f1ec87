using System;

using UnityEngine;

 

/// <summary>
/// Panel that moves sideways with the player's finger, clamped by limitationsOnX and scaled from
/// screen pixels to world units.
/// </summary>
public class Swiper : MonoBehaviour

{

	public int limitationsOnX;//limits the panel movement to [-numofsymbols,numofsymbols]

	public float screenToWorldRaio;

	

	public Vector3 topRightWheelCenter;

	

	protected TouchCombined.SlotMachinetouch[] touches=null;//holds all the touches of the user

	

	public float summedDelta;

	private bool inSwipe=false;

	private Vector3 firstTouchForSweep;

	private Vector3 lastTouchForSweep;

	private float startTimeOfTouch;

	private float directionOfMovement=0f;

	

	private float panelCurrentPos;

	

	// Use this for initialization

	public void Start()

	

	{

		//locate swiper in screen that has the values by screens coordinates.

		topRightWheelCenter=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,(-Camera.main.transform.position.z)));

		

		//need to make sure the high of the screen doesn't scew things.

		screenToWorldRaio=2*topRightWheelCenter.x/Screen.width;

		Debug.Log("topRightWheelCenter.x :"+topRightWheelCenter+" screenToWorldRaio: "+this.screenToWorldRaio);

	}



	public void Update()

	

	{

		//getting the touches.

		touches=TouchCombined.getTouches();

		CheckSwipeForWheel();

	}

	

	public void CheckSwipeForWheel()

	

	{

		/// <summary>

		/// this method checks the swipe motion.

		/// </summary>

		

		if(touches==null)

		

		{

			return;

		}

		

		

		for(int i=0;i<touches.Length;i++)

		

		{

			

			if(touches[i].phase == TouchPhase.Began)

			

			{

				

				inSwipe=true;

				firstTouchForSweep = touches[i].touchPos;

				startTimeOfTouch=Time.time;

				

			}

			

			else if(touches[i].phase == TouchPhase.Ended)

			

			{

				if(inSwipe==true)

				

				{

					// Distance as a fraction of screen width, so a swipe across half a 1000 px
					// screen gives 0.5 on any device.
					float howfar = (touches[i].touchPos.x - firstTouchForSweep.x)/ Screen.width;

					

					// When the press began and ended within the same frame this is zero, and vel
					// becomes infinite or NaN.
					float time=Time.time-startTimeOfTouch;

					

					//finding the velocity...

					float vel=howfar/time;

					

					//if swiping was in short time

					if((time<0.3f) && ((howfar>0.4f) || (howfar<-0.4f)))

					

					{

						Debug.Log("lockPanelToPlace(vel,time); "+vel+" time : "+time);

						lockPanelToPlace(vel,time);

						

					}

					

					else

					

					{

						Debug.Log("lockPanelToPlace(vel,time); "+vel+" time : "+time);

						// Passes only the sign of the last movement (+1 or -1); if the finger
						// never moved, directionOfMovement is 0 and this gives NaN.
						lockPanelToPlace((this.directionOfMovement/System.Math.Abs(this.directionOfMovement)),0.2f);

						

					}

				}

				

				inSwipe=false;

				

				directionOfMovement=0;

				

			}

			

			else if(inSwipe==true)

			

			{	

				float delta = touches[i].touchPos.x - lastTouchForSweep.x;



				Debug.Log("delta "+delta);

				this.summedDelta=this.summedDelta+delta;

				Debug.Log("summedDelta: "+summedDelta+" delta "+delta);

					

				

				//delta (generically) is at pixels .so we need to transfer it from pixels to location in object.

				delta=(delta)/Screen.width*(2*topRightWheelCenter.x);

				// A zero delta is ignored so a still finger keeps the earlier direction.
				if(delta!=0){

					// On a reversal the swipe is measured again from this point, so only the final
					// stroke counts toward the quick-swipe test.
					if(directionOfMovement*delta<0){//switched direction of movement !

						firstTouchForSweep = touches[i].touchPos;

						startTimeOfTouch=Time.time;

					}

					directionOfMovement=delta;

				}

				

				// A move that would take the panel past the limit is dropped completely rather
				// than clamped, so the panel can stop short of the edge.
				if((System.Math.Abs(this.panelCurrentPos+delta))<limitationsOnX)

				

					{

						

					

						this.transform.Translate(delta, 0, 0);

					this.panelCurrentPos=this.panelCurrentPos+delta;

					}

					

			

				Debug.Log("panelCurrentPos "+this.panelCurrentPos+" tran.pos: "+this.transform.localPosition.x);

				

			}

			

			

			

			Debug.Log("touches[i].touchPos "+touches[i].touchPos.x+" phase: "+touches[i].phase);

			// Stored for every phase, including Began, so the first move delta is measured from
			// the touch-down point.
			this.lastTouchForSweep=touches[i].touchPos;



		

		

	}

	

		

	}

	

	public void lockPanelToPlace(float vel,float time)

	

	{

		

	}

	

}
