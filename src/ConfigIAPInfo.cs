/// <summary>
/// A purchase as the balance configures it; the store is asked for these.
/// </summary>
public class ConfigIAPInfo : IAPInfo, IStorageDataContainer
{
    /// <summary>
    /// Keys follow the prefix, e.g. prefix "3" gives "3STORE_ID".
    /// </summary>
    private const string StoreIDKey = "STORE_ID";
    private const string TypeKey = "TYPE";

    public ConfigIAPInfo()
    {
        // Starts from the same defaults Load falls back on for missing keys: empty StoreID and
        // Consumable.
        Reset();
    }

    public void Load(StorageBase storage, string prefix = "")
    {
        StoreID = storage.LoadValue(prefix + StoreIDKey, string.Empty);
        // The type is stored as its int value, so reordering IAPType members would change what
        // saved data loads as.
        Type = (IAPType)storage.LoadValue(prefix + TypeKey, (int)IAPType.Consumable);
    }

    public void Save(StorageBase storage, string prefix = "")
    {
        storage.SetValue(prefix + StoreIDKey, StoreID);
        storage.SetValue(prefix + TypeKey, (int)Type);
    }

    public void Reset()
    {
        StoreID = string.Empty;
        Type = IAPType.Consumable;
    }
}
