// Stand-in for the Vungle video-ad SDK (not on this machine): no ad is ever downloaded, so none is available and none plays.
using System;
using UnityEngine;

public static class Vungle
{
    public static event Action onAdEndedEvent;

    public static bool isAdvertAvailable() { return false; }

    public static void playAd(bool incentivized = false, string user = "")
    {
        Debug.Log("Vungle: no ad to play");
    }

    /// <summary>Only for tests: raises onAdEndedEvent as the SDK does when a shown ad closes.</summary>
    public static void EndAdForTest()
    {
        if (onAdEndedEvent != null)
            onAdEndedEvent();
    }
}
