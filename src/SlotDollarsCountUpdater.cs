using UnityEngine;

public class SlotDollarsCountUpdater : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<TextMesh>().text = "" + PLayer.Instance.GetSD();
	}
	
	// Update is called once per frame
	void Update () {
		// Refreshed every frame so balance changes show without any notification.
		GetComponent<TextMesh>().text = "" + PLayer.Instance.GetSD();
	}
}
