/// <summary>
/// A purchase as the connected app store lists it.
/// </summary>
public class StoreIAPInfo : IAPInfo
{
}
