/// <summary>
/// Wraps the Chartboost SDK. Init and DeInit open and close its use. Each ad kind (in-play,
/// interstitial, more-apps, rewarded video) has Cache and, except in-play, Show calls keyed by a
/// CBLocation, and GetInPlay returns the in-play ad.
/// </summary>
public interface IChartBoostBinder
{
	void DeInit();

	void Init();

	void CacheInPlay(ChartboostSDK.CBLocation location);

	void CacheInterstitial(ChartboostSDK.CBLocation location);

	void CacheMoreApps(ChartboostSDK.CBLocation location);

    void CacheRewardedVideo(ChartboostSDK.CBLocation location);

	void ShowMoreApps(ChartboostSDK.CBLocation location);

    void ShowRewardedVideo(ChartboostSDK.CBLocation location);

	void ShowInterstitial(ChartboostSDK.CBLocation location);

	ChartboostSDK.CBInPlay GetInPlay(ChartboostSDK.CBLocation location);
}
