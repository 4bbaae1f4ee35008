/*
 * IEtceteraBinder that performs no native action. Each method writes its name and arguments to the
 * Unity console through Log, and both availability checks report false.
 */
using UnityEngine;

public class EtceteraStandalone : IEtceteraBinder {
    #region Logging
    
    /// <summary>
    /// Each line carries the class name as a prefix so it can be picked out in the console.
    /// </summary>
    private void Log(string message) {
        Debug.Log("EtceteraStandalone() " + message);
    }
    
    #endregion

    #region Public Common Methods

    public void Init() {
        Log("Init()");
    }
    
    public void DeInit() {
        Log("DeInit()");
    }
    
    #endregion

    #region Public Sharing Methods
    
    /// <summary>
    /// The whole body text goes into the log, so long messages give long log lines.
    /// </summary>
    public void ShowMailComposer(string toAddress, string subject, string body, bool isHTML) {
        Log("ShowMailComposer() toAddress: " + toAddress + " subject: " + subject + " body: " + body + " isHTML: " + isHTML);
    }

    public void ShowMailComposerWithAttachment(string filePathToAttachment, string attachmentMimeType, string attachmentFilename, string toAddress, string subject, string body, bool isHTML) {
        Log("ShowMailComposerWithAttachment() filePathToAttachment: " + filePathToAttachment + " attachmentMimeType: " + attachmentMimeType + " attachmentFilename: " + attachmentFilename +
            " toAddress: " + toAddress + " subject: " + subject + " body: " + body + " isHTML: " + isHTML);
    }

    public void ShowMailComposerWithScreenshot(string toAddress, string subject, string body, bool isHTML) {
        Log("ShowMailComposerWithScreenshot() toAddress: " + toAddress + " subject: " + subject + " body: " + body + " isHTML: " + isHTML);
    }

    public void ShowSMSComposer(string body) {
        Log("ShowSMSComposer() body: " + body);
    }
    
    public void OpenAppStoreReviewPage(string appID) {
        Log("OpenAppStoreReviewPage appID: " + appID);
    }
    
    /// <summary>
    /// The button label is not included in the log line.
    /// </summary>
    public void ShowAlertOneButton(string title, string text, string button) {
        Log("ShowAlertOneButton: " + title + " message: " + text);
    }

    /// <summary>
    /// Constant false, so this binder always reports email as unavailable.
    /// </summary>
    public bool IsEmailAvaliable {
        get {
#pragma warning disable
            return false;
#pragma warning restore
        }
    }
    
    public bool IsSMSAvaliable {
        get {
#pragma warning disable
            return false;
#pragma warning restore
        }
    }

    #endregion
}
