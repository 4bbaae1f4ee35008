// Stand-in for the app store (no store is reachable from the editor or this machine).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the configured purchases once connected and answers every purchase as not paid. Only a
/// test may mark a purchase as paid, through SetPaidByTest; a paid purchase is also what a restore
/// gives back.
/// </summary>
public class EditorInAppStore : IAPStoreBase
{
    private static readonly HashSet<string> PaidStoreIDs = new HashSet<string>();

    private List<ConfigIAPInfo> _iapsConfigsList = new List<ConfigIAPInfo>();
    private List<StoreIAPInfo> _avaliablePurchases = new List<StoreIAPInfo>();
    private bool _isStoreConnected;

    /// <summary>
    /// For tests only: from now on the purchase with this store id is paid (or no longer paid).
    /// </summary>
    public static void SetPaidByTest(string storeID, bool isPaid)
    {
        if (isPaid)
        {
            PaidStoreIDs.Add(storeID);
        }
        else
        {
            PaidStoreIDs.Remove(storeID);
        }
    }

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
        bool isPaid = _isStoreConnected && storeInfo != null && PaidStoreIDs.Contains(storeInfo.StoreID);
        Debug.Log("EditorInAppStore: purchase " + iapInfo.StoreID + (isPaid ? " paid" : " not paid"));

        callback.SafeInvoke(storeInfo, isPaid ? PurchaseResultType.Purchased : PurchaseResultType.Failed);
    }

    public override void RestorePurchases(Action<StoreIAPInfo, PurchaseResultType> callback)
    {
        if (!_isStoreConnected)
        {
            callback.SafeInvoke(null, PurchaseResultType.Failed);
            return;
        }

        foreach (StoreIAPInfo storeInfo in _avaliablePurchases.FindAll(item => PaidStoreIDs.Contains(item.StoreID)))
        {
            callback.SafeInvoke(storeInfo, PurchaseResultType.Restored);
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
