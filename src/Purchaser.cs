using System;
using UnityEngine;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Store listener for the full-game unlock. Its store references are static, so they carry across
/// scene loads.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	public static Purchaser instance;


	// Unity IAP objects
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// These identifiers must match the product ids configured in the store.
    /// </summary>
    public static string kProductIDConsumable = "consumable";
	public static string productID_Android_v1 = "unlock_full_game_v1";
    public static string productID_Android_v2 = "unlock_full_game_v2";
    public static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

	void Awake()
	{
		instance = this;
	}

	void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Only the v1 product is registered with the builder. WithID for the v2 id therefore finds
    /// nothing, and BuyProductID logs a failure.
    /// </summary>
    public void InitializePurchasing() 
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(productID_Android_v1, ProductType.NonConsumable, new IDs(){
            { productID_Android_v1, GooglePlay.Name },
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Any other build type falls through without starting a purchase.
    /// </summary>
    public void BuyNonConsumable()
    {
		switch (PaymentModelManager.instance.currentBuildType) {
			case BuildType.Freemium_Android_v1:
				BuyProductID(productID_Android_v1);
				break;
			case BuildType.Freemium_Android_v2:
				BuyProductID(productID_Android_v2);
				break;
		}
    }

	/// <summary>
	/// Returns an empty string when the store is not initialized or the id is unknown, so callers
	/// must handle "".
	/// </summary>
	public string GetPrice(string productId)
	{
        string price = string.Empty;
        if (IsInitialized()) {
			// Fetch the Product reference to this item
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null)
			{
				price = product.metadata.localizedPriceString;
			}
		} else {
			Debug.Log("Not initialized.");
		}
        return price;
	}

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		PaymentModelManager.instance.PaymentUnSuccessful();
    }


    /// <summary>
    /// Validates the receipt locally against the platform tangle data before unlocking anything. An
    /// IAPSecurityException means it is treated as invalid.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {

        bool validPurchase = true;
        IPurchaseReceipt[] purchaseReceipts = null;
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
        try
        {
			purchaseReceipts = validator.Validate(e.purchasedProduct.receipt);

            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt purchaseReceipt in purchaseReceipts)
            {
                Debug.Log(purchaseReceipt.productID);
                Debug.Log(purchaseReceipt.purchaseDate);
                Debug.Log(purchaseReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

		if (validPurchase) {
			if (purchaseReceipts != null && purchaseReceipts.Length > 0) {
				// Only a first receipt matching the v1 id unlocks. The purchase is saved under the
				// current build type, which is the key LoadIAP later checks.
				if (String.Equals(purchaseReceipts[0].productID, productID_Android_v1, StringComparison.Ordinal)) {
					Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", purchaseReceipts[0].productID));

                    SaveLoadManager.instance.SaveIAP(PaymentModelManager.instance.currentBuildType);
                    PaymentModelManager.instance.PaymentSuccessful();
				} else {
					Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", purchaseReceipts[0].productID));
				}
			} else { //NO RECEIPT
				Debug.Log(string.Format("ProcessPurchase: FAIL. No receipt for product: '{0}', not unlocking content", e.purchasedProduct.definition.id));
			}
		}

        // Returns Complete on every path, including invalid and unrecognized receipts. The store
        // then treats the transaction as finished and does not send it again.
        return PurchaseProcessingResult.Complete;
    }




}
