/*
 * Links the gold coin and slot dollar packs to Google Play in-app billing through the Prime31
 * plugin, and credits the player for a bought pack. Instance lazily creates a GameObject that
 * holds this component. Its Start initialises billing, and the billing-supported callback then
 * queries inventory for requestSkus; the SKU list that comes back is kept so getSkuPrice can show
 * prices. Billing callbacks are subscribed in OnEnable and removed in OnDisable. buyGameCredit
 * either sends a purchase to the store, where purchaseSucceededEvent consumes it and credits it,
 * or, when store purchasing is off, records an analytics event and credits at once.
 */
using UnityEngine;
using Prime31;

using System.Collections.Generic;

public class InAppProducts : MonoBehaviour {

    /// <summary>
    /// Store product IDs; productCoinValue and productSlotDollarValue map each one to the amount
    /// credited.
    /// </summary>
    public static string GOLD_COINS_300 = "com.dallelia.spotnslot.300gc";
    public static string GOLD_COINS_500 = "com.dallelia.spotnslot.500gc";
    public static string GOLD_COINS_1000 = "com.dallelia.spotnslot.1000gc";
    public static string GOLD_COINS_1100 = "com.dallelia.spotnslot.1100gc";
    public static string GOLD_COINS_2500 = "com.dallelia.spotnslot.2500gc";
    public static string GOLD_COINS_7000 = "com.dallelia.spotnslot.7000gc";
    public static string GOLD_COINS_9000 = "com.dallelia.spotnslot.9000gc";
    public static string GOLD_COINS_12000 = "com.dallelia.spotnslot.12000gc";
    public static string GOLD_COINS_16500 = "com.dallelia.spotnslot.16500gc";
    public static string GOLD_COINS_18000 = "com.dallelia.spotnslot.18000gc";
    public static string GOLD_COINS_30000 = "com.dallelia.spotnslot.30000gc";
    public static string SLOT_DOLLARS_30 = "com.dallelia.spotnslot.30sd";
    public static string SLOT_DOLLARS_80 = "com.dallelia.spotnslot.80sd";
    public static string SLOT_DOLLARS_180 = "com.dallelia.spotnslot.180sd";
    public static string SLOT_DOLLARS_520 = "com.dallelia.spotnslot.520sd";
    public static string SLOT_DOLLARS_900 = "com.dallelia.spotnslot.900sd";
    public static string SLOT_DOLLARS_14400 = "com.dallelia.spotnslot.14400sd";

    /// <summary>
    /// Read only by starInAppPurchase, which hands it to GoogleIAB.init.
    /// </summary>
    string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    // The SKUs of the items to request
    private string[] requestSkus = new string[] { GOLD_COINS_500, GOLD_COINS_1100, GOLD_COINS_2500, GOLD_COINS_7000, GOLD_COINS_12000, GOLD_COINS_18000};

    /// <summary>
    /// Both lists stay null until an inventory query succeeds, and getSkuPrice checks for that
    /// null.
    /// </summary>
    List<GooglePurchase> availablePurchases;
    List<GoogleSkuInfo> availableSkus;

    GoogleSkuInfo gc500SquInfo;

    /// <summary>
    /// Returns the coin amount for a gold coin SKU and 0 for any other SKU; callers use the 0 to
    /// fall through to the slot dollar lookup. sku must not be null, since Equals is called on it.
    /// Example: GOLD_COINS_2500 returns 2500.
    /// </summary>
    protected int productCoinValue(string sku) {
        if (sku.Equals(GOLD_COINS_300)) {
            return 300;
        } else if (sku.Equals(GOLD_COINS_500)) {
            return 500;
        } else if (sku.Equals(GOLD_COINS_1000)) {
            return 1000;
        } else if (sku.Equals(GOLD_COINS_1100)) {
            return 1100;
        } else if (sku.Equals(GOLD_COINS_2500)) {
            return 2500;
        } else if (sku.Equals(GOLD_COINS_7000)) {
            return 7000;
        } else if (sku.Equals(GOLD_COINS_9000)) {
            return 9000;
        } else if (sku.Equals(GOLD_COINS_12000)) {
            return 12000;
        } else if (sku.Equals(GOLD_COINS_16500)) {
            return 16500;
        } else if (sku.Equals(GOLD_COINS_18000)) {
            return 18000;
        } else if (sku.Equals(GOLD_COINS_30000)) {
            return 30000;
        }
        return 0;
    }

    /// <summary>
    /// Slot dollar counterpart of productCoinValue, also returning 0 for unknown SKUs. An ID that
    /// matches neither method credits nothing.
    /// </summary>
    protected int productSlotDollarValue(string sku) {
        if (sku.Equals(SLOT_DOLLARS_30)) {
            return 30;
        } else if (sku.Equals(SLOT_DOLLARS_80)) {
            return 80;
        } else if (sku.Equals(SLOT_DOLLARS_180)) {
            return 180;
        } else if (sku.Equals(SLOT_DOLLARS_520)) {
            return 520;
        } else if (sku.Equals(SLOT_DOLLARS_900)) {
            return 900;
        } else if (sku.Equals(SLOT_DOLLARS_14400)) {
            return 14400;
        }
        return 0;
    }

    private static InAppProducts instance = null;
    /// <summary>
    /// The first access creates a new GameObject named InAppProductsContainer with this component,
    /// and later reads return that same one. The field is set only here, so an InAppProducts placed
    /// in a scene some other way is not what Instance returns.
    /// </summary>
    public static InAppProducts Instance
    {
        get
        {
            if (instance == null)
            {
                InAppProducts component = new GameObject(
                 "InAppProductsContainer").AddComponent<InAppProducts>();
                instance = component;
            }
            return instance;
        }
    }


    void Start()
    {
        Debug.Log("InAppProducts.Start()");

        // Billing is initialised as soon as the component starts; the inventory query waits for
        // the billing-supported callback.
        starInAppPurchase();
    }


    /// <summary>
    /// Routes a purchase by ProductionManger.PurchaseIsDoneInstore. When true, the SKU goes to the
    /// store and is credited later in purchaseSucceededEvent. When false, a shop event is sent to
    /// analytics, BoughtNowInShop is called and the amount is credited immediately.
    /// </summary>
    public void buyGameCredit(string productSKU) {
        if (ProductionManger.PurchaseIsDoneInstore) {
            innerBuyGameCredit(productSKU);
        } else {
            // The event value is the rolls played since the last shop buy; for example, 130 rolls
            // in total and 100 at the last buy gives 30.
            Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_SHOP,SlotMachineGoogleAnaltyicsHelper.ACTION_SHOP_BUY,productSKU,PLayer.Instance.TotalRollsPlayed-PLayer.Instance.LastBoughtInShopRollCounter);
            PLayer.Instance.BoughtNowInShop();
            // Coins are checked first. A SKU with neither value still sends the analytics event
            // and calls BoughtNowInShop, but adds nothing.
            if (productCoinValue(productSKU) != 0) {
                PLayer.Instance.AddGoldCoins(productCoinValue(productSKU));                
            } else if (productSlotDollarValue(productSKU) != 0) {
                PLayer.Instance.addSlotDollars(productSlotDollarValue(productSKU));
            }
        }

    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable stops the static GoogleIABManager events
    /// from calling a disabled or destroyed component.
    /// </summary>
    void OnEnable(){
        Debug.Log("InAppProducts.OnEnable()");

        // Listen to all billing events
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }


    void OnDisable()
    {
        Debug.Log("InAppProducts.OnDisable()");

        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    /// <summary>
    /// IN APP PURCHASE
    /// </summary>

    void starInAppPurchase (){

        Debug.Log("InAppProducts.starInAppPurchase()");

        // Enables detailed logging of the Store activity
        GoogleIAB.enableLogging( true );

        // The base-64 encoded public key for your app.
        GoogleIAB.init( key );
    }


    /// <summary>
    /// Runs after GoogleIAB.init reports that billing is supported. Only requestSkus are queried,
    /// so getSkuPrice returns an empty string for any other SKU.
    /// </summary>
    void billingSupportedEvent()
    {
        Debug.Log("InAppProducts.billingSupportedEvent");

        // Queries the Store for purchases and SKU details of the specified items
        GoogleIAB.queryInventory( requestSkus );
    }


    /// <summary>
    /// Billing is left unused; availableSkus stays null, so every price shows as an empty string.
    /// </summary>
    void billingNotSupportedEvent( string error )
    {
        Debug.Log("InAppProducts.billingNotSupportedEvent: " + error);
    }

    // Each purchased product is flagged until it is consumed with GoogleIAB.consumeProduct.
    // Products that are not flagged considered "consumed", and will result in a failed purchase attempt.

    void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
        // Query completed successfully, store the purchases and skus
        Debug.Log(string.Format("InAppProducts.queryInventorySucceededEvent(): total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Prime31.Utils.logObject( purchases );
        Prime31.Utils.logObject( skus );

        // Replaces any earlier lists with the latest query result.
        availablePurchases = purchases;
        availableSkus = skus;

    }

    /// <summary>
    /// On failure the earlier lists, or null, are kept.
    /// </summary>
    void queryInventoryFailedEvent( string error )
    {
        Debug.Log("InAppProducts.queryInventoryFailedEvent(): error = " + error);
    }

   

    /// <summary>
    /// Sends the SKU to the store with a developer payload that includes the SKU; no credit is
    /// given here.
    /// </summary>
    public void innerBuyGameCredit(string productSKU){
        Debug.Log("InAppProducts.buyGameCredit(): productSKU = " + productSKU);
        // Purchase an item by its product ID, with an optional developer payload.
        GoogleIAB.purchaseProduct(productSKU, "SpotN'Slot credit " + productSKU);
    }



    /// <summary>
    /// Asks the store to consume the product, then credits its amount straight away without waiting
    /// for the consume result; consumePurchaseFailedEvent only logs.
    /// </summary>
    void purchaseSucceededEvent( GooglePurchase purchase )
    {
        Debug.Log("InAppProducts.purchaseSucceededEvent():  purchase = " + purchase);

        GoogleIAB.consumeProduct(purchase.productId);
        if (productCoinValue(purchase.productId) > 0) {
            PLayer.Instance.AddGoldCoins(productCoinValue(purchase.productId));
        } else if (productSlotDollarValue(purchase.productId) > 0) {
            PLayer.Instance.addSlotDollars(productSlotDollarValue(purchase.productId));
        }
        

    }


    /// <summary>
    /// Only logs; crediting happens in purchaseSucceededEvent.
    /// </summary>
    void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
    {
        Debug.Log("InAppProducts.purchaseCompleteAwaitingVerificationEvent():  purchaseData: " + purchaseData + ", signature: " + signature);
    }


    void purchaseFailedEvent( string error )
    {
        Debug.Log("InAppProducts.purchaseFailedEvent(): error = " + error);
    }


    void consumePurchaseSucceededEvent( GooglePurchase purchase )
    {
        Debug.Log("InAppProducts.consumePurchaseSucceededEvent():  purchase = " + purchase);
    }


    void consumePurchaseFailedEvent( string error )
    {
        Debug.Log("InAppProducts.consumePurchaseFailedEvent(): error = " + error);
    }

    /// <summary>
    /// Searches the queried SKU list for a matching productId. It returns an empty string before
    /// any inventory query has succeeded, or when the query did not return that SKU. Example: after
    /// a successful query, getSkuPrice(GOLD_COINS_500) returns the price string the store gave for
    /// that SKU.
    /// </summary>
    public string getSkuPrice(string sku) {
        if (availableSkus==null) {
            return "";
        }
        foreach (GoogleSkuInfo skuInfo in availableSkus) {
            if (skuInfo.productId.Equals(sku)) {
                return skuInfo.price;
            }
        }
        return "";
    }
}
