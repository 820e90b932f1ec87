/// <summary>
/// The shop's store side: how a product hears back how its purchase went.
/// </summary>
public class Shop
{
	public interface ShopResponseHandler
	{
		void purchaseSucceeded(Product product);
		void purchasFailure(string err);
	}
}
