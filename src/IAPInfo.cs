/// <summary>
/// An in-app purchase, known by its id in the app store.
/// </summary>
public class IAPInfo
{
    /// <summary>
    /// Consumable is the default, a pack bought again and again. Free and FreeCaps are coins
    /// given for an action instead of money.
    /// </summary>
    public enum IAPType
    {
        Consumable,
        Subscription,
        Free,
        FreeCaps,
    }

    public string StoreID { get; set; }

    public IAPType Type { get; set; }
}
