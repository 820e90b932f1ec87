// Stand-in for Prime31's Google Play in-app billing plug-in. There is no store: init reports billing
// supported; queryInventory answers a GoogleSkuInfo for each SKU asked for (its id, no price) and no
// purchases; purchaseProduct answers purchaseFailedEvent, unpaid, unless a test has set testPays, and
// then purchaseSucceededEvent; consumeProduct answers consumePurchaseSucceededEvent. The answers come
// through GoogleIABManager's events before the call returns.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId { get; private set; }

		public GooglePurchase(string productId) { this.productId = productId; }

		public override string ToString() { return "GooglePurchase " + productId; }
	}

	public class GoogleSkuInfo
	{
		public string productId { get; private set; }
		public string price { get; private set; }

		public GoogleSkuInfo(string productId, string price) { this.productId = productId; this.price = price; }

		public override string ToString() { return "GoogleSkuInfo " + productId + " " + price; }
	}

	public class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		/// <summary>
		/// billingNotSupportedEvent, queryInventoryFailedEvent,
		/// purchaseCompleteAwaitingVerificationEvent and consumePurchaseFailedEvent are never
		/// raised in this stub, unlike the plug-in, which raises them when the store reports those
		/// outcomes.
		/// </summary>
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void InventoryAnswered(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }
		internal static void PurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
		internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
		internal static void ConsumeSucceeded(GooglePurchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
	}

	public class GoogleIAB
	{
		/// <summary>For tests only: while true, purchases are answered as paid.</summary>
		public static bool testPays;

		static bool logging;

		public static void enableLogging(bool shouldEnable) { logging = shouldEnable; }

		/// <summary>
		/// The key is ignored in this stub, while the plug-in hands it to Google Play billing to
		/// check purchase signatures with it.
		/// </summary>
		public static void init(string publicKey)
		{
			Log("init");
			GoogleIABManager.BillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			Log("queryInventory " + string.Join(", ", skus));
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			foreach (string sku in skus) infos.Add(new GoogleSkuInfo(sku, string.Empty));
			GoogleIABManager.InventoryAnswered(new List<GooglePurchase>(), infos);
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Log("purchaseProduct " + sku + (testPays ? " paid" : " unpaid"));
			if (testPays) GoogleIABManager.PurchaseSucceeded(new GooglePurchase(sku));
			else GoogleIABManager.PurchaseFailed("Purchase of " + sku + " not paid");
		}

		public static void consumeProduct(string sku)
		{
			Log("consumeProduct " + sku);
			GoogleIABManager.ConsumeSucceeded(new GooglePurchase(sku));
		}

		static void Log(string text) { if (logging) Debug.Log("GoogleIAB: " + text); }
	}

	public class Utils
	{
		public static void logObject(object obj)
		{
			if (obj is IEnumerable && !(obj is string))
				foreach (object item in (IEnumerable)obj) Debug.Log(item);
			else Debug.Log(obj);
		}
	}
}
