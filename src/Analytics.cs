using UnityEngine;

/// <summary>
/// The analytics component that the main menu adds by name. The tracker is started with the
/// production tracking id when the class is first used, so scenes started without the main menu
/// can send hits too.
/// </summary>
public class Analytics : MonoBehaviour
{
	public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics(ProductionManger.trackingID);
}
