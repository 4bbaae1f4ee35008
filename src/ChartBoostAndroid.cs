using ChartboostSDK;

public partial class ChartBoostAndroid : IChartBoostBinder
{
  public ChartBoostAndroid()
  {}

  // No ad network is reached from this build: nothing is ever cached, and the Show calls show nothing.
  public void Init()
  {}

  public void DeInit()
  {}

  public void CacheInPlay(CBLocation location)
  {}

  public void CacheInterstitial(CBLocation location)
  {}

  public void CacheMoreApps(CBLocation location)
  {}

  public void CacheRewardedVideo(CBLocation location)
  {}

  public void ShowMoreApps(CBLocation location)
  {}

  public void ShowRewardedVideo(CBLocation location)
  {}

  public void ShowInterstitial(CBLocation location)
  {}

  public CBInPlay GetInPlay(CBLocation location)
  {
    // Nothing was cached, so there is no in-play ad.
    return null;
  }
}
