using System;
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;

/// <summary>
/// The game's side of the app store: connects the store to the shop's purchases, restores owned
/// purchases and leads the player to the shop or to the game's store page. Purchases the game
/// credits are announced through EventPurchasedSuccessfull.
/// </summary>
public class IAPManager : Singleton<IAPManager>
{
    /// <summary>
    /// A field rather than an event, so the shop popups can raise it for coins they give.
    /// </summary>
    public Action<IAPInfo> EventPurchasedSuccessfull;

    /// <summary>
    /// The shop cache builds its purchase list before it creates this manager; reached earlier (or
    /// offline, where the list is never built), the store starts with no purchases.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        List<ConfigIAPInfo> iapsConfigsList = Singleton<ShopCache>.Instance.IAPsConfigsList ?? new List<ConfigIAPInfo>();
        IAPStoreHelper.Init(iapsConfigsList);
        IAPStoreHelper.ConnectToStore(OnStoreConnected);
    }

    private void OnStoreConnected(bool isSuccess, List<StoreIAPInfo> avaliablePurchases)
    {
        Debug.Log("IAPManager store connected: " + isSuccess);
    }

    /// <summary>
    /// The callback gets true once the store has given back every owned purchase.
    /// </summary>
    public void RestorePurchases(Action<bool> callback)
    {
        IAPStoreHelper.ConnectToStore((isConnected, avaliablePurchases) =>
        {
            if (!isConnected)
            {
                callback.SafeInvoke(false);
                return;
            }

            IAPStoreHelper.RestorePurchases((storeIAPInfo, result) =>
            {
                if (result == IAPStoreBase.PurchaseResultType.RestoreFinished)
                {
                    callback.SafeInvoke(true);
                }
                else if (result == IAPStoreBase.PurchaseResultType.Failed)
                {
                    callback.SafeInvoke(false);
                }
            });
        });
    }

    /// <summary>
    /// Opens the shop on its coin packs tab.
    /// </summary>
    public void OpenIAPShop()
    {
        UIShopPopup.Open(null, 2);
    }

    public void OpenStoreURL()
    {
        Application.OpenURL(StoreURL);
    }

    public string StoreURL
    {
        get { return IAPStoreHelper.ApplicationURI; }
    }
}
