// Stand-in for the app store (no store is reachable from the editor or this machine).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the configured purchases once connected and answers every purchase as not paid, so a
/// restore gives nothing back.
/// </summary>
public class EditorInAppStore : IAPStoreBase
{
    private List<ConfigIAPInfo> _iapsConfigsList = new List<ConfigIAPInfo>();
    private List<StoreIAPInfo> _avaliablePurchases = new List<StoreIAPInfo>();
    private bool _isStoreConnected;

    public override void Init(List<ConfigIAPInfo> iapsConfigsList)
    {
        _iapsConfigsList = iapsConfigsList;
    }

    public override void DeInit()
    {
        _isStoreConnected = false;
        _avaliablePurchases = new List<StoreIAPInfo>();
    }

    public override void ConnectToStore(Action<bool> callback)
    {
        _avaliablePurchases = _iapsConfigsList.ConvertAll(config => new StoreIAPInfo { StoreID = config.StoreID, Type = config.Type });
        _isStoreConnected = true;
        Debug.Log("EditorInAppStore: connected, " + _avaliablePurchases.Count + " purchases");

        callback.SafeInvoke(true);
    }

    public override void Purchase(IAPInfo iapInfo, Action<StoreIAPInfo, PurchaseResultType> callback)
    {
        StoreIAPInfo storeInfo = _avaliablePurchases.Find(item => item.StoreID == iapInfo.StoreID);
        Debug.Log("EditorInAppStore: purchase " + iapInfo.StoreID + " not paid");

        callback.SafeInvoke(storeInfo, PurchaseResultType.Failed);
    }

    public override void RestorePurchases(Action<StoreIAPInfo, PurchaseResultType> callback)
    {
        if (!_isStoreConnected)
        {
            callback.SafeInvoke(null, PurchaseResultType.Failed);
            return;
        }

        callback.SafeInvoke(null, PurchaseResultType.RestoreFinished);
    }

    public override List<StoreIAPInfo> AvaliablePurchases
    {
        get { return _avaliablePurchases; }
    }

    public override bool IsStoreConnected
    {
        get { return _isStoreConnected; }
    }

    /// <summary>
    /// The editor store has no page for the game.
    /// </summary>
    public override string ApplicationURI
    {
        get { return string.Empty; }
    }
}
