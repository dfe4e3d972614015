// Stand-in for the billing SDK: no store is reached and every product is unpaid. PurchaseItem
// answers PurchaseFailed and restorePurchases restores nothing, unless a test's own call has put the
// product in Paid; nothing in src/ or example/ does.
using System.Collections.Generic;
using UnityEngine;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string Id);
    void PurchaseFailed(string Id);
}

public class PELDERIXInAppPurchases : MonoBehaviour
{
    public class SKU
    {
        public string ID;
    }

    public static readonly HashSet<string> Paid = new HashSet<string>();
    public SKU[] SKUS;

    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        Debug.Log("Billing: purchase " + id + (Paid.Contains(id) ? " paid" : " not paid"));
        if (Paid.Contains(id))
        {
            listener.PurchaseSuccessful(id);
        }
        else
        {
            listener.PurchaseFailed(id);
        }
    }

    public static void restorePurchases(IGSSInAppPurchases listener)
    {
        Debug.Log("Billing: restore, " + Paid.Count + " paid");
        foreach (string id in new List<string>(Paid))
        {
            listener.PurchaseSuccessful(id);
        }
    }
}
