// Stand-in for the Tapjoy SDK (not on this machine): the two types the game's Tapjoy handlers name.
public class TapjoyEvent
{
}

/// <summary>The game's handler implements it; nothing here calls it, as no Tapjoy event ever happens.</summary>
public interface ITapjoyEvent
{
}
