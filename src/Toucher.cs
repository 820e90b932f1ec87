using System.Collections;

using UnityEngine;



public class Toucher : MonoBehaviour

{

	

	/// <summary>

	/// The object thats being clicked.

	/// </summary>

	public SlotMachineAnimatingButton holder;

	private float timeOfPressDown;

	private Vector3 clickDownPosition;

	

	// Use this for initialization

	void Start()

	{



	}



	// Update is called once per frame

	void Update()

	{



	}



	public void OnMouseDown(){

		Debug.Log("onMouseDown");

		this.clickDownPosition= TouchCombined.GetDownPos();

		this.timeOfPressDown=Time.time;

	}



	public void OnMouseUp() {

		Debug.Log("onMouseup");

	}

	IEnumerator animate() {

		holder.StartpressAnimation();

		yield return new WaitForSeconds (0.7f);

		holder.StartUnpressAnimation();

	}

	public void OnMouseUpAsButton() {

		// A tap counts only if the finger moved under a tenth of the screen width and was released
		// within one second; longer drags go to swiping.
		if(Mathf.Abs(TouchCombined.GetUpPos().x-this.clickDownPosition.x)<(Screen.width/10f) && Mathf.Abs(Time.time-this.timeOfPressDown)<1){	

			// Normal tap, handle click..

			if (holder.outerClick!=null)

			{

				// The animation coroutine runs apart from onClick and is not waited for.
				StartCoroutine(this.animate ());

				holder.onClick();

			}

		}

	}



}
