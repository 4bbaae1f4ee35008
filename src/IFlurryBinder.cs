/*
 * Flurry contract for logging events, with or without string parameters, and for fetching,
 * showing, checking and removing ads per named space and size.
 */
using System.Collections.Generic;

public interface IFlurryBinder
{
    void LogEvent(string eventName);
    void LogEventWithParameters(string eventName, Dictionary<string, string> parametersDictionary);
	void DeInit();
	void Init();
    void ChangeAdsState(bool state);
    void DisplayAdForSpace(string space, FlurryAdSize side);
    void FetchAdForSpace(string space, FlurryAdSize side);
    void FetchAndDisplayAd(string space, FlurryAdSize side);
    bool IsAdAvailableForSpace(string space, FlurryAdSize side);
    void RemoveAdFromSpace(string space);
    /// <summary>
    /// These two methods turn sending session reports on close and on pause on or off.
    /// </summary>
    void SetSessionReportsOnCloseState(bool isSendSessionReportsOnClose);
    void SetSessionReportsOnPauseState(bool isSetSessionReportsOnPauseEnabled);
}
