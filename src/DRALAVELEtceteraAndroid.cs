/*
 * Android IEtceteraBinder that passes mail, SMS, review-page and alert requests to the
 * EtceteraAndroid plugin. Init subscribes to the plugin's alert and text-to-speech events and
 * starts the TTS engine. DeInit removes the same handlers, so each Init should be paired with a
 * DeInit.
 */
using UnityEngine;

public class DRALAVELEtceteraAndroid : IEtceteraBinder {
    #region Logging
    
    /// <summary>
    /// Log compiles away unless DEBUG_DRALAVEL_ETCETERA_ANDROID is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_DRALAVEL_ETCETERA_ANDROID")]
    private void Log(string message) {
    }
    
    #endregion
    
    #region Public Common Methods
    
    public void Init() {
        SubscribeToEvents();

		// Optional: Pre-initialize Text to Speech engine so it is ready to use when you want it.
		EtceteraAndroid.initTTS();
    }
    
    public void DeInit() {
        UnsubscribeFromEvents();
    }
    
    #endregion
    
    #region Events
    
    private void SubscribeToEvents() {
        EtceteraAndroidManager.alertButtonClickedEvent += OnAlertButtonClicked;
        EtceteraAndroidManager.alertCancelledEvent += OnAlertCancelledEvent;

        EtceteraAndroidManager.ttsInitializedEvent += this.OnTTSInitializedEvent;
        EtceteraAndroidManager.ttsFailedToInitializeEvent += this.OnTTSFailedToInitializeEvent;
    }
    
    /// <summary>
    /// Removes exactly the handlers that SubscribeToEvents adds. The manager's events are reached
    /// through the type, so a handler left subscribed keeps this object referenced.
    /// </summary>
    private void UnsubscribeFromEvents() {
        EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertButtonClicked;
        EtceteraAndroidManager.alertCancelledEvent -= OnAlertCancelledEvent;

        EtceteraAndroidManager.ttsInitializedEvent -= this.OnTTSInitializedEvent;
        EtceteraAndroidManager.ttsFailedToInitializeEvent -= this.OnTTSFailedToInitializeEvent;
    }

    #endregion
    
    #region Public Sharing Methods
    
    /// <summary>
    /// The arguments go straight to the plugin's composer, and isHTML tells it whether the body is
    /// HTML.
    /// </summary>
    public void ShowMailComposer(string toAddress, string subject, string body, bool isHTML) {
        EtceteraAndroid.showEmailComposer(toAddress, subject, body, isHTML);
    }

    public void ShowMailComposerWithAttachment(string filePathToAttachment, string attachmentMimeType, string attachmentFilename, string toAddress, string subject, string body, bool isHTML) {
        Assert.Log("Can't be implemented!");
    }

    public void ShowMailComposerWithScreenshot(string toAddress, string subject, string body, bool isHTML) {
        Assert.Log("Can't be implemented!");
    }
    
    public void ShowSMSComposer(string body) {
        EtceteraAndroid.showSMSComposer(body);
    }

    /// <summary>
    /// The plugin call takes no app identifier, so appID has no effect on Android.
    /// </summary>
    public void OpenAppStoreReviewPage(string appID) {
        EtceteraAndroid.openReviewPageInPlayStore(false);
    }
    
    public void ShowAlertOneButton(string title, string text, string button) {
        EtceteraAndroid.showAlert(title, text, button);
    }
    
    private void OnAlertButtonClicked(string btnText) {
    }
    
    private void OnAlertCancelledEvent() {
    }

    private void OnTTSInitializedEvent() {
    }
    
    private void OnTTSFailedToInitializeEvent() {
    }

    /// <summary>
    /// Reports true without asking the plugin, unlike IsSMSAvaliable, which queries it.
    /// </summary>
    public bool IsEmailAvaliable {
        get { return true; }
    }
    
    public bool IsSMSAvaliable {
        get { return EtceteraAndroid.isSMSComposerAvailable(); }
    }

    #endregion
}
