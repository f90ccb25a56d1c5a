/*
 * Registers every coin pack and three sale packs as consumables in Start. The store's
 * OnInitialized keeps the controller and fills metaDic with localized prices. A purchase stores
 * the product id and three callbacks as the single pending purchase. The store then answers
 * through ProcessPurchase or OnPurchaseFailed, which clear the pending state before calling the
 * matching callback. Before initialization, and while a purchase is pending, a new purchase fails
 * at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases of coin packs and sale packs through Unity Purchasing. It grants nothing itself:
/// the caller's complete callback does, and it runs only when the store reports the product paid.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    private static PurchaseManager manager;

    /// <summary>
    /// Null until OnInitialized; IsInitialized tests it.
    /// </summary>
    private IStoreController storeController;

    /// <summary>
    /// Store data of each product, keyed by PurchaseID; filled once the store is initialized.
    /// </summary>
    public Dictionary<string, PurchaseMeta> metaDic = new Dictionary<string, PurchaseMeta>();

    /// <summary>
    /// Non-null only while a purchase waits for the store's answer.
    /// </summary>
    private string pendingProductId;
    private Action completePurchaseCallback;
    private Action failedPurchaseCallback;
    private Action canceledPurchaseCallback;

    public static PurchaseManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<PurchaseManager>();
        }
        return manager;
    }

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Coin packs use indices 0 to CoinPackNumber - 1, the same index PurchaseCoin takes.
        for (int i = 0; i < PurchaseID.CoinPackNumber; i++)
        {
            builder.AddProduct(PurchaseID.CoinId(i), ProductType.Consumable);
        }
        builder.AddProduct(PurchaseID.SaleId(SaleManager.SaleType.Beginner), ProductType.Consumable);
        builder.AddProduct(PurchaseID.SaleId(SaleManager.SaleType.Intermediate), ProductType.Consumable);
        builder.AddProduct(PurchaseID.SaleId(SaleManager.SaleType.Expart), ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return storeController != null;
    }

    /// <summary>
    /// index is the coin pack counted from zero.
    /// </summary>
    public void PurchaseCoin(int index, Action completePurchaseCallback, Action failedPurchaseCallback, Action canceledPurchaseCallback)
    {
        Purchase(PurchaseID.CoinId(index), completePurchaseCallback, failedPurchaseCallback, canceledPurchaseCallback);
    }

    public void PurchaseSale(SaleManager.SaleType saleType, Action completePurchaseCallback, Action failedPurchaseCallback, Action canceledPurchaseCallback)
    {
        Purchase(PurchaseID.SaleId(saleType), completePurchaseCallback, failedPurchaseCallback, canceledPurchaseCallback);
    }

    private void Purchase(string productId, Action complete, Action failed, Action canceled)
    {
        // One purchase at a time; the store answers each one exactly once.
        if (!IsInitialized() || pendingProductId != null)
        {
            // This failure runs synchronously, before Purchase returns, and touches no pending
            // state.
            failed();
            return;
        }
        pendingProductId = productId;
        completePurchaseCallback = complete;
        failedPurchaseCallback = failed;
        canceledPurchaseCallback = canceled;
        storeController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        metaDic.Clear();
        foreach (Product product in controller.products.all)
        {
            // Assigning by key lets a repeated id overwrite its entry.
            metaDic[product.definition.id] = new PurchaseMeta(product.definition.id, product.metadata.localizedPriceString);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The failure is only logged; storeController stays null, so every purchase fails.
        Debug.Log("PurchaseManager OnInitializeFailed : " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The callback is read before ClearPending, so it runs with the pending state already
        // cleared and may start another purchase.
        Action complete = completePurchaseCallback;
        // A product that is not the pending one is still finished below, but no callback runs for
        // it.
        bool isPending = pendingProductId == e.purchasedProduct.definition.id;
        if (isPending)
        {
            ClearPending();
        }
        Debug.Log("PurchaseManager ProcessPurchase : " + e.purchasedProduct.definition.id);
        if (isPending && complete != null)
        {
            complete();
        }
        // Complete tells Unity Purchasing the transaction is finished, so it is not delivered
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Action failed = failedPurchaseCallback;
        Action canceled = canceledPurchaseCallback;
        // Any failure clears the pending purchase, whichever product it names.
        ClearPending();
        Debug.Log("PurchaseManager OnPurchaseFailed : " + reason);
        // A user cancel goes to the canceled callback; every other reason goes to failed.
        if (reason == PurchaseFailureReason.UserCancelled)
        {
            if (canceled != null)
            {
                canceled();
            }
        }
        else if (failed != null)
        {
            failed();
        }
    }

    private void ClearPending()
    {
        pendingProductId = null;
        completePurchaseCallback = null;
        failedPurchaseCallback = null;
        canceledPurchaseCallback = null;
    }
}
