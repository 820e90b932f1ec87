using System.Collections.Generic;
using Prime31;
using UnityEngine;

/// <summary>
/// The shop's store, made on first use: it listens to the billing plug-in, starts it and, once
/// billing is supported, asks for the packs of ProductLists. Products holds one Product for each
/// pack the store answered, and stays empty until it answers.
/// </summary>
public class ShopModel
{
	private static ShopModel instance;
	public static ShopModel Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ShopModel();
				instance.Start();
			}
			return instance;
		}
	}

	private string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	private string[] storeIds = new string[] {
		"com.dallelia.spotnslot.1000gc", "com.dallelia.spotnslot.3000gc", "com.dallelia.spotnslot.9000gc",
		"com.dallelia.spotnslot.80sd", "com.dallelia.spotnslot.190sd", "com.dallelia.spotnslot.550sd" };

	public List<Product> Products = new List<Product>();

	/// <summary>
	/// The product being bought; the store's answers about any other SKU are not its own.
	/// </summary>
	private Product productInPurchase;

	void Start()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += purchaseFailedEvent;
		GoogleIAB.enableLogging(true);
		GoogleIAB.init(key);
	}

	void billingSupportedEvent()
	{
		GoogleIAB.queryInventory(storeIds);
	}

	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Products.Clear();
		foreach (GoogleSkuInfo sku in skus)
		{
			Products.Add(new Product(sku.productId, string.Empty, sku.price));
		}
		Debug.Log("ShopModel: store answered " + Products.Count + " products");
	}

	/// <summary>
	/// The product's ResponseHandler hears purchaseSucceeded once the purchase is consumed, or
	/// purchasFailure with the store's error.
	/// </summary>
	public void buyOneProduct(Product product)
	{
		productInPurchase = product;
		GoogleIAB.purchaseProduct(product.productId, "SpotN'Slot credit " + product.productId);
	}

	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		if (productInPurchase != null && purchase.productId == productInPurchase.productId)
		{
			GoogleIAB.consumeProduct(purchase.productId);
		}
	}

	void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		Product product = productInPurchase;
		if (product == null || purchase.productId != product.productId) return;
		productInPurchase = null;
		if (product.ResponseHandler != null) product.ResponseHandler.purchaseSucceeded(product);
	}

	void purchaseFailedEvent(string error)
	{
		Product product = productInPurchase;
		if (product == null) return;
		productInPurchase = null;
		if (product.ResponseHandler != null) product.ResponseHandler.purchasFailure(error);
	}
}
