using System;
using System.Collections.Generic;

using UnityEngine;
using Prime31;

/// <summary>
/// Handles the complete In-App Purchase flow for iOS and Android
/// after setting up.
/// </summary>
public class IAPManager
{
    #region Public Methods

    public delegate void IAPInitialized();
    public event IAPInitialized OnIAPInitialized;

    public delegate void ProductRestored(string productID);
    public event ProductRestored OnProductRestored;

    public delegate void ProductPurchased(string productID, bool result, string error, bool isConsumable);
    public event ProductPurchased OnProductPurchased;

    #endregion

    #region Variables

    private bool m_isInit = false;

    // Singleton Instance
    private static IAPManager _instance;

    #endregion


    #region Properties

    public static string ClassName
    {
        get { return "IAPManager"; }
    }

    /// <summary>
    /// The instance is created lazily on first access, and no lock guards it, so the first call
    /// should come from the main thread.
    /// </summary>
    public static IAPManager SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAPManager();
            }
            return _instance;
        }
    }

    #endregion

    #region Private Methods

    private IAPManager()
    {
        m_isInit = false;
    }

    #endregion

    /// <summary>
    /// Init the in-app purchase setup info and
    /// fetches product data from remote servers.
    /// </summary>
    /// <param name="iOSProductIDs">list of product ids for iOS</param>
    /// <param name="androidSKUs">list of product SKUs for Android</param>
    /// <param name="androidIAPSecret">The key for android encoded IAP</param>
    public void InitIAP(List<string> iOSProductIDs, List<string> androidSKUs, string androidIAPSecret)
    {
        // Android SKUs and the secret are required even on iOS; without both, nothing starts, the
        // plugin is never initialized and OnIAPInitialized never fires.
        if (androidSKUs == null || androidSKUs.Count == 0 || androidIAPSecret == null
            || androidIAPSecret.Equals(string.Empty))
        {
            return;
        }

        // Init IAP
        // This env-specific parameter should be the first
        // function executed to start plugin.
        Prime31.IAP.init(
            androidIAPSecret);

        // Request product data from remote server
        Prime31.IAP.requestProductData(
            iOSProductIDs.ToArray(),
            androidSKUs.ToArray(),
            new System.Action<List<IAPProduct>>(productList =>
            {
                // This callback is the only place m_isInit becomes true, so the flag stays false
                // until the product list comes back.
                Prime31.Utils.logObject(productList);
                // Init IAP system
                m_isInit = true;

                // Notify IAP Initialized via event
                if (OnIAPInitialized != null)
                {
                    OnIAPInitialized.Invoke();
                }
            }));
    }

    /// <summary>
    /// Purchase In app Item to spend. No restore after.
    /// </summary>
    /// <param name="productID"></param>
    public void PurchaseConsumableItem(string productID)
    {
        // Only device builds reach the store; every other platform takes the else branch.
        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android)
        {
            Prime31.IAP.purchaseConsumableProduct(
                productID,
                new Action<bool, string>(
                    (didSucceed, error) =>
                    {
                        if (OnProductPurchased != null)
                        {
                            // The trailing true marks the result as consumable, letting listeners
                            // tell it apart from a permanent item.
                            OnProductPurchased.Invoke(productID, didSucceed, error, true);
                        }
                    }));
        }
        else
        {
            // Outside the editor, non-device platforms raise no event at all, so listeners must
            // not wait on a result there.
            if (Application.isEditor && OnProductPurchased != null)
            {
                // The editor reports success with an empty error and no store call, so rewards can
                // be tested without a purchase.
                OnProductPurchased.Invoke(productID, true, string.Empty, true);
            }
        }
    }

    /// <summary>
    /// Purchase In app Item to keep. Required Restore button.
    /// </summary>
    /// <param name="productID"></param>
    public void PurchaseNonConsumableItem(string productID)
    {

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            Prime31.IAP.purchaseNonconsumableProduct(
                productID,
                new Action<bool, string>(
                    (didSucceed, error) =>
                    {
                        if (OnProductPurchased != null)
                        {
                            // The trailing false marks a permanent item, which listeners may treat
                            // differently from a consumable.
                            OnProductPurchased.Invoke(productID, didSucceed, error, false);
                        }
                    }));
        }
        else
        {
            if (Application.isEditor && OnProductPurchased != null)
            {
                OnProductPurchased.Invoke(productID, true, string.Empty, false);
            }
        }
    }

    /// <summary>
    /// This method is empty, so calling it raises OnProductRestored for no product.
    /// </summary>
    public void RestoreNonConsumableItem()
    {
    }
}
