// Stand-in for the billing service (Unity IAP behind UnityIAPController): no store is reached and every
// purchase answers unpaid. Only a test's own call (SetPaidForTests, visible to the tests alone) makes it answer paid.
using UnityEngine;

public class UnityIAPController
{
    public delegate void InternalPurchaseCallback(bool success, string error);

    static readonly UnityIAPController instance = new UnityIAPController();
    bool initialized;
    bool paidForTests;

    public static UnityIAPController Instance
    {
        get { return instance; }
    }

    internal void SetPaidForTests(bool paid)
    {
        paidForTests = paid;
    }

    public void Initialize()
    {
        Debug.Log("Billing stand-in: initialized (purchases answer unpaid)");
        GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.GoogleIAPInit;
        initialized = true;
    }

    public bool IsInitialized()
    {
        return initialized;
    }

    public void MakePurchase(string sku, InternalPurchaseCallback callback)
    {
        Debug.Log("Billing stand-in: purchase of " + sku + (paidForTests ? " paid" : " unpaid"));
        callback(paidForTests, paidForTests ? null : "Purchase failed: billing not available");
    }

    // The price the game data lists for the sku; empty when it lists none.
    public static string GetPriceText(string sku)
    {
        GlobalVars.PurchaseProduct product;
        if (GlobalVars.Instance.products != null && GlobalVars.Instance.products.TryGetValue(sku, out product))
        {
            return product.price;
        }
        return "";
    }

    // Skins bought through deals are re-granted from the store's receipts; the stand-in has none.
    public static void UnlockSkinsFromDeals()
    {
        Debug.Log("Billing stand-in: no receipts to restore");
    }
}
