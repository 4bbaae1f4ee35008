/*
 * Backs the About popup's buttons: it localizes its labels once at start, opens the privacy page,
 * opens a support mail composer, loads the credits scene, restores purchases and closes on back.
 * Credits, restore and back first hide the current popup through the popup manager. Restoring
 * reopens the About popup afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.GameLogic;

[Serializable]
public class AboutPopup : MonoBehaviour
{
    [SerializeField]
    private List<Text> _buttonLocales;

    void Start()
    {
        // Each label's current text goes through Translate and the result replaces it, once per
        // Start, so text set later is not translated.
        foreach (var locale in _buttonLocales)
        {
            locale.text = locale.text.Translate();
        }
    }
    public void OnPrivacyButtonPressed()
    {
        Application.OpenURL("http://valdaria.com/privacy_policy.html");
    }

    public void OnContactUSButtonPressed()
    {
        string emailAddress = "support@valdaria.com";
        string emailSubject = "Dalrivio's World";
        string emailBody = string.Empty;
        // Without mail support, an alert shows the translated contact_us_err text with the support
        // address put in its {0} slot.
        if (Singleton<DRALAVELEtceteraManager>.Instance.IsEmailAvaliable)
        {
            Singleton<DRALAVELEtceteraManager>.Instance.ShowMailComposer(emailAddress, emailSubject, emailBody, false);
        }
        else
        {
            Debug.Log("Email is Unavaliable");
            Singleton<DRALAVELEtceteraManager>.Instance.ShowAlertOneButton(string.Empty, string.Format("contact_us_err".Translate(), emailAddress), "Ok");
        }
    }

    public void OnCreditsButtonPressed()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        SingletonGameObject<WaitingScreenController>.Instance.Activate(
            () =>
            {
                ScenesHelper.LoadSceneAsync(
                        "Credits",
                        null);
            });
    }

    public void OnRestorePurchasesButtonPressed()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        Singleton<IAPManager>.Instance.RestorePurchases(OnIAPsRestored);
    }

    /// <summary>
    /// isSuccess is not read: the About popup is reopened on the next tick whether or not the
    /// restore worked.
    /// </summary>
    private void OnIAPsRestored(bool isSuccess)
    {
        SingletonGameObject<DelaysManager>.Instance.NextTickAction(
            () =>
            {
                SingletonGameObject<PopUpManager>.Instance.SetActiveByType(
                    PopUpManager.PopUpType.About, true);
            });
    }

    public void OnBackButtonPressed()
    {
       SKGamehelp.backUIType = SKGamehelp.BackType.none;
       SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
    }

}
