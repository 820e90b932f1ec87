/*
 * Tab button that, when its click action runs, slides the buttons plane to the gold coin or slot
 * dollar side according to coinKind.
 */
using UnityEngine;

public class tabButtonClick : ButtonClick {

	public enum COIN_KIND {GC,SD};
	
	public COIN_KIND coinKind;
	
	
	
	// Use this for initialization
	void Start () {
		// Expects an object named ButtonsPlane that carries HorizontalSwipeLocator; execute uses
		// it without checking for null.
		buttonsPlane = GameObject.Find("ButtonsPlane");
		horizontalSwipeLocator = buttonsPlane.GetComponent("HorizontalSwipeLocator") as HorizontalSwipeLocator;
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	GameObject buttonsPlane;
	HorizontalSwipeLocator horizontalSwipeLocator;
	
	protected override void execute (string action) {
		if (coinKind == COIN_KIND.GC) {
			horizontalSwipeLocator.GoToGC();
		} else if (coinKind == COIN_KIND.SD) {
			horizontalSwipeLocator.GoToSd();
		}
	}
}
