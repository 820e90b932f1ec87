/*
 * Swaps which balance displays are visible as the buttons plane moves. Start hides BalancesSDdown
 * and BalancesGCup. Each time the plane's x crosses 3.75, in either direction, all four objects
 * toggle, so each up/down pair changes places.
 */
using UnityEngine;

public class ShopTabController : MonoBehaviour {

	GameObject sdUp;
	GameObject sdDown;
	GameObject gcUp;
	GameObject gcDown;
	GameObject buttonsPlane;
	float GCSD_DIVIDER = 3.75f;
	/// <summary>
	/// Remembers the side last shown, so the objects toggle once per crossing and not on every
	/// frame.
	/// </summary>
	bool showingGC = true;
	
	// Use this for initialization
	void Start () {
		// Objects are looked up by name once; Update needs all five to be present in the scene.
		sdUp = GameObject.Find("BalancesSDup");
		sdDown = GameObject.Find("BalancesSDdown");
		gcUp = GameObject.Find("BalancesGCup");
		gcDown = GameObject.Find("BalancesGCdown");
		buttonsPlane = GameObject.Find("ButtonsPlane");
		
		sdDown.SetActive(false);
		gcUp.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log("tabShopContro.Update(): " + buttonsPlane.transform.position.x + " showinGc " + showingGC);
		if (buttonsPlane.transform.position.x > GCSD_DIVIDER) {
			if (showingGC) {
				showingGC = !showingGC;
				sdUp.SetActive(!sdUp.activeSelf);
				sdDown.SetActive(!sdDown.activeSelf);
				gcUp.SetActive(!gcUp.activeSelf);
				gcDown.SetActive(!gcDown.activeSelf);		
			}
		} else {
			if (!showingGC) {
				showingGC = !showingGC;
				sdUp.SetActive(!sdUp.activeSelf);
				sdDown.SetActive(!sdDown.activeSelf);
				gcUp.SetActive(!gcUp.activeSelf);
				gcDown.SetActive(!gcDown.activeSelf);
			}
		}
	}
}
