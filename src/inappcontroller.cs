/*
 * Builds the product list from the unlock manager's purchasable unlockables plus removeads, starts
 * Store with it, and keeps the prices its callback returns, setting storeReady when they arrive.
 * buyProduct and restorePurchases raise purchaseInProgress and clear error. In their Store
 * callbacks they record the error, apply products through productBought, and lower the flag.
 * productBought turns removeads into a saved PlayerPrefs flag and passes every other id to
 * unlockKey.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

/// <summary>
/// Sits on the unlock manager and talks to the store for the purchase screens: prices, buying and
/// restoring. error is null after a purchase that went through.
/// </summary>
public class inappcontroller : MonoBehaviour
{
    public bool storeReady;
    public bool purchaseInProgress;
    public string error;

    private Dictionary<string, string> prices = new Dictionary<string, string>();
    private unlockmanager unlocker;

    void Start()
    {
        unlocker = GetComponent<unlockmanager>();
        List<string> products = new List<string>(unlocker.purchasableUnlockables());
        products.Add("removeads");
        Store.Initialize(products, storePrices =>
        {
            prices = storePrices;
            storeReady = true;
        });
    }

    public string getPriceForProduct(string productId)
    {
        string price;
        if (prices.TryGetValue(productId, out price))
        {
            return price;
        }
        // Unknown ids give an empty string, and so does any id asked for before the price callback
        // has replaced the empty dictionary.
        return string.Empty;
    }

    public void buyProduct(string productId)
    {
        purchaseInProgress = true;
        error = null;
        Store.Purchase(productId, (id, storeError) =>
        {
            error = storeError;
            if (error == null)
            {
                productBought(id);
            }
            purchaseInProgress = false;
        });
    }

    public void restorePurchases()
    {
        purchaseInProgress = true;
        error = null;
        Store.Restore((ids, storeError) =>
        {
            error = storeError;
            // Each returned id is applied whatever storeError holds.
            foreach (string id in ids)
            {
                productBought(id);
            }
            purchaseInProgress = false;
        });
    }

    private void productBought(string productId)
    {
        if (productId == "removeads")
        {
            PlayerPrefs.SetInt("removeads", 1);
            PlayerPrefs.Save();
        }
        else
        {
            unlocker.unlockKey(productId);
        }
    }
}
