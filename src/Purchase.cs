/*
 * Sells a consumable gun upgrade through Unity IAP. Start locates the GunParent object and
 * initialises purchasing with one product id. A successful purchase of that id calls
 * GunManager.upgradeGunRealMoney. Initialisation and purchase failures are only logged.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchase : MonoBehaviour, IDetailedStoreListener
{
    /// <summary>
    /// Assigned only in OnInitialized, so BuyGunUpgrade works only after initialisation has
    /// succeeded.
    /// </summary>
    private IStoreController m_StoreController;
    public string gunUpgradeProductId = "gun_upgrade";

    public GameObject gunManager;

    void Start()
    {
        gunManager = GameObject.FindGameObjectWithTag("GunParent");
        InitializePurchasing();
    }

    private void InitializePurchasing()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Consumable lets the same upgrade be bought again and again.
        builder.AddProduct(gunUpgradeProductId, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyGunUpgrade()
    {
        m_StoreController.InitiatePurchase(gunUpgradeProductId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("In-App Purchasing successfully initialized");
        m_StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Forwards with a null message, so the logged text omits the details suffix.
        OnInitializeFailed(error, null);
    }

    // Detailed overload
    public void OnInitializeFailed(InitializationFailureReason error, string message)
    {
        var errorMessage = $"Purchasing failed to initialize. Reason: {error}.";
        if (message != null)
        {
            errorMessage += $" More details: {message}";
        }
        Debug.Log(errorMessage);
    }

    /// <summary>
    /// Purchases with other ids are logged without effect; both cases return Complete, which tells
    /// the store the transaction is finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        var product = args.purchasedProduct;
        if (product.definition.id == gunUpgradeProductId)
        {
            AddGunUpgrade();
        }
        Debug.Log($"Purchase Complete - Product: {product.definition.id}");
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log($"Purchase failed - Product: '{product.definition.id}', PurchaseFailureReason: {failureReason}");
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureDescription failureDescription)
    {
        Debug.Log($"Purchase failed - Product: '{product.definition.id}'," +
                  $" Purchase failure reason: {failureDescription.reason}," +
                  $" Purchase failure details: {failureDescription.message}");
    }

    private void AddGunUpgrade()
    {
        updateGunManager();
    }

    private void updateGunManager()
    {
        // The GunParent object must carry a GunManager component.
        gunManager.GetComponent<GunManager>().upgradeGunRealMoney();
    }


}
