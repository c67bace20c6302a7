/*
 * Wires purchaseItems into Unity IAP and relays store results back to them. Awake publishes the
 * instance, and Start registers each item's id and type and starts initialization. A buy goes
 * through only after OnInitialized stores the controller, since BuyConsumable and BuyNonConsumable
 * both fall to BuyProductID, which logs and returns while the controller is null. ProcessPurchase
 * matches the bought product's id against purchaseItems.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's link to the app stores through Unity IAP: sets the store up with purchaseItems and
/// buys them by id. A purchase the store confirms invokes that item's onSuccesfulPurchase.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser instance;

    public Purchasable[] purchaseItems;

    /// <summary>
    /// Null until OnInitialized; it is the only thing a buy waits for.
    /// </summary>
    IStoreController storeController;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (Purchasable item in purchaseItems)
        {
            builder.AddProduct(item.generalProductID, item.productType);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyConsumable(string productId)
    {
        BuyProductID(productId);
    }

    public void BuyNonConsumable(string productId)
    {
        BuyProductID(productId);
    }

    void BuyProductID(string productId)
    {
        if (storeController == null)
        {
            Debug.Log("BuyProductID: FAIL. Not initialized.");
            return;
        }
        Debug.Log("Purchasing product: " + productId);
        storeController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Purchasable item = Array.Find(purchaseItems, p => p.generalProductID == args.purchasedProduct.definition.id);
        Debug.Log("ProcessPurchase: PASS. Product: " + item.generalProductID);
        item.onSuccesfulPurchase.Invoke(item);
        // Complete tells Unity IAP the purchase has been handled and need not be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: FAIL. Product: " + product.definition.id + ", PurchaseFailureReason: " + failureReason);
    }
}
