// Stand-in for Prime31's Flurry plugin (not on this machine): the ad-size type the game's binder interface names.
public enum FlurryAdSize
{
}
