/*
 * Each frame writes the player's GC or SD count, chosen by coinKind, into this object's TextMesh.
 */
using UnityEngine;

public class GameCoinsCountUpdater : MonoBehaviour
{
    public enum COIN_KIND
    {
        GC, SD
    };

    public COIN_KIND coinKind;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Any other coinKind leaves the text unchanged.
        if (this.coinKind == COIN_KIND.GC)
        {
            gameObject.GetComponent<TextMesh>().text = "" + PLayer.Instance.GetGC();
        }
        else if (this.coinKind == COIN_KIND.SD)
        {
            gameObject.GetComponent<TextMesh>().text = "" + PLayer.Instance.GetSD();
        }
	}
}
