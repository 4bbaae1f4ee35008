/// <summary>
/// Internal Tapjoy contract: lifecycle, awarding, querying and spending tap points, display ads
/// with an auto-refresh toggle, offers, direct-play video, events and a pause toggle.
/// </summary>
internal interface ITapjoyBinder
{
    void Init();
    void DeInit();

    void AwardTapPoints(int points);
    void GetDisplayAd();
    void GetTapPoints();
    void HideDisplayAd();
    void SendEvent(string eventName);
    void ShowDirectPlayVideoAd();
    void ShowOffers();
    void SpendTapPoints(int points);
    void ToggleDisplayAdAutoRefresh(bool isEnable);
    void ToogleTapjoyPauseState(bool isEnable);
}
