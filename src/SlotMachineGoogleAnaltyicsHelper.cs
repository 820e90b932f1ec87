/// <summary>
/// The category and action names of the game's analytics event hits.
/// </summary>
public class SlotMachineGoogleAnaltyicsHelper
{
	public const string CATEGORY_PLAY = "Play";
	public const string CATEGORY_BONUS = "Bonus";
	public const string CATEGORY_SHOP = "Shop";
	public const string CATEGORY_UPGRADES = "Upgrades";

	public const string ACTION_SESSION = "Session";
	public const string ACTION_UNLOCK = "Unlock";
	public const string ACTION_Choose = "Choose";
	public const string ACTION_SHOP_BUY = "ShopBuy";
	public const string ACTION_BUY = "Buy";
	public const string ACTION_OPEN = "Open";
}
