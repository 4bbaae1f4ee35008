/// <summary>
/// One prize of the daily bonus game: what it gives, how many, and its chance of being drawn.
/// </summary>
public class BonusGamePrizeOption
{
    public enum PrizeType
    {
        Gold,
        Heart,
        RandomBonus,
        Hammer,
        Bombs,
    }

    public PrizeType Type;

    /// <summary>
    /// Percent chance of being drawn.
    /// </summary>
    public float Chance;

    public int Count;
}
