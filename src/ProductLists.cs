/*
 * Builds the lists of ProductDetails that the shop panels display, and supplies the purchase
 * actions those entries run. GetProductList picks a source by ShopState: the shop model's products
 * for real money, six fixed free packs for the fake store, a single placeholder when the store is
 * unreachable, or the player's upgrades filtered by kind. Real-money buys go through ShopModel
 * with an outerShopResponsHadner attached, which credits coins or slot dollars on success. Fake
 * buys credit the same amounts at once. shopModel must be assigned before a Money list is
 * requested.
 */
using UnityEngine;
using System.Collections.Generic;
using dallelia.social;
using dallelia.social.spotnslot;

	public class ProductLists 
	{
	    public delegate void ProductHandler(GameObject holder,List<ProductDetails> newproducts);
	    /// <summary>
	    /// Read by the Money case of GetProductList. Shop3Controller.Start assigns it before any
	    /// panel is built.
	    /// </summary>
	    public static ShopModel shopModel;
		
		/// <summary>
		/// Passes null for the holder and the handler.
		/// </summary>
		public static List<ProductDetails> GetProductList(Shop3Controller.ShopState state)
	    {
	        return GetProductList(state,null,null);
	    }

        /// <summary>
        /// Returns a new list on every call. States with no case here, such as Empty and General,
        /// give an empty list.
        /// </summary>
        public static List<ProductDetails> GetProductList(Shop3Controller.ShopState state,GameObject holder,ProductHandler productHandler)
		{
			List<ProductDetails> list = new List<ProductDetails>();
			switch (state)
			{
		        case Shop3Controller.ShopState.NoMoney:
                        // Placeholder card with no action and an empty image path, used when the
                        // real-money list stays empty.
                        list.Add(new ProductDetails("No Connection","Buy","FAIL",string.Empty, "Could Not\nConnect To Store",null));
		            break;
				case Shop3Controller.ShopState.Money:
		            List<Product> Products = shopModel.Products;
                    // The cards follow the products' own sort order rather than the order the
                    // model holds them in.
                    Products.Sort();
					Debug.Log("trying to fecth produvts "+Products.Count);
                    for (int i = 0; i < Products.Count; i++)
		            {
                        
                        // product is declared inside the loop, so each buy delegate captures its
                        // own Product rather than the last one iterated.
                        Product product = Products[i];
                        Debug.Log("GetProductList " + product.productId+" "+product.description);
                        list.Add(new ProductDetails(product.productId,"Buy",product.realMoneyPrice,RealMoneyImageResolver(product),product.description, delegate() { BuyInOuterShop(product); }));
                    }

                    break;
                case Shop3Controller.ShopState.FakeMoney:
		                // Uses the same six ids and art paths as the real-money table, priced
		                // "free". Each action credits the pack directly through BuyInFakeShop,
		                // with no store round trip.
		                list.Add(new ProductDetails("com.dallelia.spotnslot.1000gc", "Buy", "free", "Shop3/Money/1-coins", "1000\nGold coins",delegate { BuyInFakeShop("com.dallelia.spotnslot.1000gc"); }));
                        list.Add(new ProductDetails("com.dallelia.spotnslot.3000gc", "Buy", "free", "Shop3/Money/2-coins", "3000\nGold coins",delegate { BuyInFakeShop("com.dallelia.spotnslot.3000gc"); }));
                        list.Add(new ProductDetails("com.dallelia.spotnslot.9000gc", "Buy", "free", "Shop3/Money/3-coins", "9000\nGold coins",delegate { BuyInFakeShop("com.dallelia.spotnslot.9000gc"); }));
                        list.Add(new ProductDetails("com.dallelia.spotnslot.80sd", "Buy", "free", "Shop3/Money/1-dollars", "80\nSlot dollars",delegate { BuyInFakeShop("com.dallelia.spotnslot.80sd"); }));
                        list.Add(new ProductDetails("com.dallelia.spotnslot.190sd", "Buy", "free", "Shop3/Money/2-dollars", "190\nSlot dollars",delegate { BuyInFakeShop("com.dallelia.spotnslot.190sd"); }));
                        list.Add(new ProductDetails("com.dallelia.spotnslot.550sd", "Buy", "free", "Shop3/Money/3-dollars", "550\nSlot dollars",delegate { BuyInFakeShop("com.dallelia.spotnslot.550sd"); }));
                    break;
				case Shop3Controller.ShopState.Extras:
					// Extras takes every upgrade except the two bonus-fruit kinds. Those two are
					// listed under Probs and WinRatios, so each upgrade appears on exactly one of
					// the three panels.
					foreach (Upgrade u in PLayer.Instance.UpgradesManager.Upgrades)
					{
						if (u.UpgradeKind != Upgrade.UPGRADE_KIND.BONUS_FRUIT_PROB_CHANGER && u.UpgradeKind!=Upgrade.UPGRADE_KIND.BONUS_FRUIT_WIN_RATIO_CHANGER) list.Add(CreateProductDetailsFromUpgrade(u));
					}
					break;
				case Shop3Controller.ShopState.Probs:
					foreach (Upgrade u in PLayer.Instance.UpgradesManager.Upgrades)
					{
						if (u.UpgradeKind == Upgrade.UPGRADE_KIND.BONUS_FRUIT_PROB_CHANGER) list.Add(CreateProductDetailsFromUpgrade(u));
					}
					break;
				case Shop3Controller.ShopState.WinRatios:
					foreach (Upgrade u in PLayer.Instance.UpgradesManager.Upgrades)
					{
						if (u.UpgradeKind == Upgrade.UPGRADE_KIND.BONUS_FRUIT_WIN_RATIO_CHANGER) list.Add(CreateProductDetailsFromUpgrade(u));
					}
					break;
			}
			return list;
		}
		
		/// <summary>
		/// Wraps the upgrade together with a buy action bound to that same upgrade.
		/// </summary>
		static ProductDetails CreateProductDetailsFromUpgrade(Upgrade upgrade)
		{
			return new UpgradeProductDetails(upgrade, delegate { BuyUpgrade(upgrade); });
		}
		
	    /// <summary>
	    /// Maps a store product id to its card art path. An unknown id yields an empty path.
	    /// </summary>
	    static string RealMoneyImageResolver(Product product)
	    {
	        switch (product.productId)
	        {
                case "com.dallelia.spotnslot.1000gc":
                    return "Shop3/Money/1-coins";
                case "com.dallelia.spotnslot.3000gc":
                    return "Shop3/Money/2-coins";
                case "com.dallelia.spotnslot.9000gc":
                    return "Shop3/Money/3-coins";
                case "com.dallelia.spotnslot.80sd":
                    return "Shop3/Money/1-dollars";
                case "com.dallelia.spotnslot.190sd":
                    return "Shop3/Money/2-dollars";
                case "com.dallelia.spotnslot.550sd":
                    return "Shop3/Money/3-dollars";
	        }
	        return string.Empty;
	    }


	    /// <summary>
	    /// A fresh instance is attached to each real-money product in BuyInOuterShop, and the store
	    /// reports the outcome of the purchase through it.
	    /// </summary>
	    public class outerShopResponsHadner : Shop.ShopResponseHandler
	    {
	        /// <summary>
	        /// Credits the amount named by the product id, using the same table as BuyInFakeShop:
	        /// for example, "...3000gc" adds 3000 gold coins. An unrecognised id still plays the
	        /// sound and, when logged in, still records the event, but credits nothing.
	        /// </summary>
	        public void purchaseSucceeded(Product product)
	        {
                AudioManager.Instance.Play(AudioManager.Sounds.coinPurchase);
                Debug.Log("purchaseSucceeded"+product.productId);
		       	switch (product.productId)
                {
                    case "com.dallelia.spotnslot.1000gc":
                        PLayer.Instance.AddGoldCoins(1000);
                        break;
                    case "com.dallelia.spotnslot.3000gc":
                        PLayer.Instance.AddGoldCoins(3000);
                        break;
                    case "com.dallelia.spotnslot.9000gc":
                        PLayer.Instance.AddGoldCoins(9000);
                        break;
                    case "com.dallelia.spotnslot.80sd":
                        PLayer.Instance.addSlotDollars(80);
                        break;
                    case "com.dallelia.spotnslot.190sd":
                        PLayer.Instance.addSlotDollars(190);
                        break;
                    case "com.dallelia.spotnslot.550sd":
                        PLayer.Instance.addSlotDollars(550);
                        break;
                }
                // The shop event is saved only for a logged-in session. It stores the product id
                // together with the player's total rolls at the moment of purchase.
                if (ParseClassInitializer.LoggedIn)
		        {
		            ParseClassInitializer.SaveShopEvent(new SpotNSlotShopEvent
		            {
		                Description = product.productId,
		                TotalRollCounter = PLayer.Instance.TotalRollsPlayed
		            });
		        }
		    }
		    public void purchasFailure(string err)
		    {
		    }
	    }

	    /// <summary>
	    /// Nothing is credited here. The credit happens later, in purchaseSucceeded on the handler
	    /// attached to the product, and a new handler replaces any earlier one on that product.
	    /// </summary>
	    public static void BuyInOuterShop(Product product)
		{
            Debug.Log("BuyInOuterShop "+ product.productId);
	        product.ResponseHandler = new outerShopResponsHadner();
	        ShopModel.Instance.buyOneProduct(product);
		}

        /// <summary>
        /// Credits the pack immediately. Ids not in the table are ignored.
        /// </summary>
        public static void BuyInFakeShop(string productID)
	    {
	        switch (productID)
	        {
                case "com.dallelia.spotnslot.1000gc":
                    PLayer.Instance.AddGoldCoins(1000);
                    break;
                case "com.dallelia.spotnslot.3000gc":
                    PLayer.Instance.AddGoldCoins(3000);
                    break;
                case "com.dallelia.spotnslot.9000gc":
                    PLayer.Instance.AddGoldCoins(9000);
                    break;
                case "com.dallelia.spotnslot.80sd":
                    PLayer.Instance.addSlotDollars(80);
                    break;
                case "com.dallelia.spotnslot.190sd":
                    PLayer.Instance.addSlotDollars(190);
                    break;
                case "com.dallelia.spotnslot.550sd":
                    PLayer.Instance.addSlotDollars(550);
                    break;
	        }
	    }

	    /// <summary>
	    /// The upgrade sound plays only when UpgradesManager reports that the purchase went
	    /// through.
	    /// </summary>
	    public static void BuyUpgrade(Upgrade upgrade)
		{
			bool paid = PLayer.Instance.UpgradesManager.BuyUpgrade(upgrade, false);
			
			if (!paid) return;
            AudioManager.Instance.Play(AudioManager.Sounds.upgrade);
		}
	}
