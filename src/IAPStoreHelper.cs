/*
 * Routes in-app store calls from the rest of the game to one store object, which is created from
 * CurrentStoreType when the class is first touched. Init, connect, purchase, restore and the
 * store's state properties all go through that one shared instance. The helper itself adds two
 * things: a shortcut when the store is already connected, and a network check before a purchase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Реализует функционал для работы с аппстором. Предоставляет методы общие для всех и перенаправляет вызовы к конкретному классу, для конкретной платформы.
/// </summary>
public static class IAPStoreHelper
{
    public enum StoreType
    {
        GooglePlayStore,
        IOSStore,
        AmazonStore,
        WinPhoneStore,
		EditorStore,
    }

    /// <summary>
    /// Fixed to EditorStore, so the store built by the static constructor is always an
    /// EditorInAppStore.
    /// </summary>
    public static StoreType CurrentStoreType
    {
        get
        {
			return StoreType.EditorStore;
        }
    }

    /// <summary>
    /// Only EditorStore maps to a store. Any other value logs an error and yields null.
    /// </summary>
    private static IAPStoreBase GetStoreByType(StoreType type)
    {
        switch (type)
        {
            case StoreType.EditorStore:
                return new EditorInAppStore();
        }

        Debug.LogError(String.Format("The store type {0} undefined!", type.ToString()));

        return null;
    }

    private static IAPStoreBase currentIAPStore;
    /// <summary>
    /// Runs once per app domain, before the first member access, so every static member below uses
    /// the same store object.
    /// </summary>
    static IAPStoreHelper()
    {
        currentIAPStore = GetStoreByType(CurrentStoreType);
    }

    /// <summary>
    /// When the store is already connected, the callback runs synchronously with true and the
    /// current purchase list. Otherwise the store's result is forwarded, and a failure passes null
    /// instead of a list.
    /// </summary>
    public static void ConnectToStore(Action<bool, List<StoreIAPInfo>> callback)
    {
        if (IsStoreConnected)
        {
            callback.SafeInvoke(true, AvaliablePurchases);
            return;
        }

        currentIAPStore.ConnectToStore(isSuccessfull =>
		{
		    if (isSuccessfull)
		    {
                callback.SafeInvoke(true, AvaliablePurchases);
            }
		    else
		    {
                callback.SafeInvoke(false, null);
            }
		});
    }

    public static void Init(List<ConfigIAPInfo> iapsConfigsList)
    {
        currentIAPStore.Init(iapsConfigsList);
    }

    public static void DeInit()
    {
        currentIAPStore.DeInit();
    }

    public static void Purchase(IAPInfo iapInfo, Action<StoreIAPInfo, IAPStoreBase.PurchaseResultType> callback)
    {
		// With no network, the purchase is not forwarded and the callback is never invoked. The
		// open popup is hidden and a one-button message is shown instead.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
            currentIAPStore.Purchase(iapInfo, callback);
		}
		else
		{
		    PopUpManager popUpManager = SingletonGameObject<PopUpManager>.Instance;
            popUpManager.HideCurrentIfActive(true);
            popUpManager.SetActiveOneButtonPopUp("internetNoReachable".Translate(), UIShopPopup.ReturnToShop);
		}
    }

    public static void RestorePurchases(Action<StoreIAPInfo, IAPStoreBase.PurchaseResultType> productRestoredCallback)
    {
        currentIAPStore.RestorePurchases(productRestoredCallback);
    }

    public static List<StoreIAPInfo> AvaliablePurchases
    {
        get { return currentIAPStore.AvaliablePurchases; }
    }

    public static bool IsStoreConnected
    {
        get { return currentIAPStore.IsStoreConnected; }
    }

    public static string ApplicationURI
    {
        get
        {
            return currentIAPStore.ApplicationURI;
        }
    }
}
