using UnityEngine;

public class ShopGameController : MonoBehaviour {
	public static string SceeneBackTo = "MainMenu";

	// Use this for initialization
	void Start () {
		Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
	
        // Touching Instance creates the billing singleton when the shop opens.
        InAppProducts myInAppProducts = InAppProducts.Instance;
    }
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			BackFromShop();
		}
	
	}

	/// <summary>
	/// SceeneBackTo is static, so its value persists across scene loads; it defaults to MainMenu.
	/// </summary>
	public static void BackFromShop(){
		Application.LoadLevel(SceeneBackTo);
	}

}
