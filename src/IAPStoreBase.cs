using System;
using System.Collections.Generic;

/// <summary>
/// An app store: it lists the configured purchases once connected, sells them and restores the
/// ones the player owns. IAPStoreHelper picks the store of the platform and hands its calls on to
/// it.
/// </summary>
public abstract class IAPStoreBase
{
    /// <summary>
    /// Restored comes once per owned purchase during a restore, then RestoreFinished with no
    /// purchase; Failed ends a purchase or a restore that did not go through.
    /// </summary>
    public enum PurchaseResultType
    {
        Purchased,
        Restored,
        RestoreFinished,
        Failed,
    }

    public abstract void Init(List<ConfigIAPInfo> iapsConfigsList);

    public abstract void DeInit();

    public abstract void ConnectToStore(Action<bool> callback);

    public abstract void Purchase(IAPInfo iapInfo, Action<StoreIAPInfo, PurchaseResultType> callback);

    public abstract void RestorePurchases(Action<StoreIAPInfo, PurchaseResultType> callback);

    public abstract List<StoreIAPInfo> AvaliablePurchases { get; }

    public abstract bool IsStoreConnected { get; }

    /// <summary>
    /// The game's page in the store.
    /// </summary>
    public abstract string ApplicationURI { get; }
}
