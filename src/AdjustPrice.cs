/*
 * When purchases go through the store, rewrites this TextMesh each frame with the store price for
 * sku.
 */
using UnityEngine;

public class AdjustPrice : MonoBehaviour {

    public string sku = InAppProducts.GOLD_COINS_500;

    void Update() {
        if (ProductionManger.PurchaseIsDoneInstore) {
            GetComponent<TextMesh>().text = InAppProducts.Instance.getSkuPrice(sku);
        }
    }
}
