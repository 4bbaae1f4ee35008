// Stand-in for the Chartboost SDK (not on this machine): the two types the game's binder interface names.
namespace ChartboostSDK
{
    public class CBLocation
    {
    }

    public class CBInPlay
    {
    }
}
