/*
 * Enforces and shows a wait of TimeToWait seconds between shop purchases, using static times that
 * all instances share. The label is rendered only when purchases do not go through the store.
 */
using UnityEngine;

public class ShopTimeWachter : MonoBehaviour {
	
	public static float TimeToWait = 180;
	/// <summary>
	/// Starts one full wait in the past, so CanWeBuyNow is true for any time above 0 until WeBought
	/// is first called.
	/// </summary>
	public static float lastTimeItemWasBought = -TimeToWait;
	private float timeUpdatedInShow = -60f;
	
	public static bool CanWeBuyNow(float time) {
		return time - lastTimeItemWasBought > TimeToWait;
	}
	
	public static void WeBought(float time) {
		lastTimeItemWasBought = time;
	}
	
	// Use this for initialization
	void Start () {
		gameObject.renderer.enabled = !ProductionManger.PurchaseIsDoneInstore;
	}
	
	// Update is called once per frame
	void Update () {
		if (timeUpdatedInShow - lastTimeItemWasBought > TimeToWait) {
			GetComponent<TextMesh>().text = "Buy NOW";
		} else {
			// Example: 50 seconds after a buy, 130 seconds remain, shown as Next Buy: 2:10.
			int totalsecLeft = (int) (TimeToWait-(Time.time - lastTimeItemWasBought));
			int minLeft = (int)((TimeToWait-(Time.time - lastTimeItemWasBought))/60);
			int secLeft = totalsecLeft - minLeft*60;
			GetComponent<TextMesh>().text = "Next Buy: "+minLeft+":"+secLeft;			
		}
		timeUpdatedInShow = Time.time;
	}
}
