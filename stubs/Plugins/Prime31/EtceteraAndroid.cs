// Stand-in for Prime31's Etcetera plugin for Android (not on this machine): no device, so no dialog, composer or store page opens and no speech engine starts.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
    /// <summary>There is no speech engine here, so it fails to start, as on a device without one.</summary>
    public static void initTTS()
    {
        Debug.Log("EtceteraAndroid: no text-to-speech engine");
        EtceteraAndroidManager.OnTTSFailedToInitialize();
    }

    public static bool isSMSComposerAvailable() { return false; }

    public static void showAlert(string title, string message, string positiveButton)
    {
        Debug.Log("EtceteraAndroid: alert \"" + title + "\": " + message);
    }

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        Debug.Log("EtceteraAndroid: mail to " + toAddress + " \"" + subject + "\" not sent");
    }

    public static void showSMSComposer(string body)
    {
        Debug.Log("EtceteraAndroid: SMS not sent: " + body);
    }

    public static void openReviewPageInPlayStore(bool openAppStoreInsteadOfPlayStore)
    {
        Debug.Log("EtceteraAndroid: no store to open");
    }
}

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;
    public static event Action alertCancelledEvent;
    public static event Action ttsInitializedEvent;
    public static event Action ttsFailedToInitializeEvent;

    internal static void OnTTSFailedToInitialize()
    {
        if (ttsFailedToInitializeEvent != null)
            ttsFailedToInitializeEvent();
    }
}
