using UnityEngine;

/*
 * extends ButtonClick to do the buying protocol - as well as possible timer to avoid multiple buying
 */
public class BuyButtonClick : ButtonClick {
	/// <summary>
	/// While true, completed clicks on any buy button are ignored.
	/// </summary>
	public static bool inSwipe = false;

    override protected bool isClickable()
    {
        Debug.Log(this.buttonAction);
        // When purchases are not done in the store, a cooldown limits how often a buy can start.
        if (ProductionManger.PurchaseIsDoneInstore == false)
        {
            bool bCanIPurchase = ShopTimeWachter.CanWeBuyNow(Time.time);
            return bCanIPurchase;
        }
        return true;
    }

    override protected void execute(string action)
    {
		if( BuyButtonClick.inSwipe)
			return;
		InAppProducts.Instance.buyGameCredit(action);
        // Starts the cooldown after a buy request when purchases are not done in the store.
        if (ProductionManger.PurchaseIsDoneInstore == false)
        {
            ShopTimeWachter.WeBought(Time.time);
        }
    }
}
