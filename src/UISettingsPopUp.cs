/*
 * Settings pop-up. It toggles sound and music mute in the audio controller, saves each new state
 * to the profile and keeps the icons in step. Its other buttons lead to other pop-ups, the store
 * page, or the main menu and map panels.
 */
using UnityEngine.UI;
using UnityEngine;

public class UISettingsPopUp : MonoBehaviour
{
    [SerializeField] private Image _soundIco;
    [SerializeField] private Image _musicIco;
    [SerializeField] private Sprite[] _soundOnOff;
    [SerializeField] private Sprite[] _musicOnOff;

    /// <summary>
    /// In both arrays sprite 0 means on and sprite 1 means off. Each icon is drawn only if the icon
    /// and at least two sprites are assigned.
    /// </summary>
    private void OnEnable()
    {

        if (_soundIco != null && _soundOnOff != null && _soundOnOff.Length > 1)
        {
            // True when sounds are currently audible, which selects sprite 0.
            var isNotMuteSounds = !Singleton<AudioControllerDalrivio>.Instance.IsMuteSounds;

            _soundIco.sprite = _soundOnOff[isNotMuteSounds? 0 : 1];
          
        }

        ViewMusicIco();
    }

    public void OnSoundButtonClicked()
    {
        // Holds the new muted state, the inverse of the current one: a click while sound is
        // audible yields true, which mutes the sound and is saved.
        var isMuteSounds = !Singleton<AudioControllerDalrivio>.Instance.IsMuteSounds;

        Singleton<AudioControllerDalrivio>.Instance.MuteSounds(isMuteSounds);


        SingletonGameObject<Profile>.Instance.GameSessionContainer.SoundMute = isMuteSounds;
        SingletonGameObject<Profile>.Instance.Save();

        if (_soundIco != null && _soundOnOff != null && _soundOnOff.Length > 1)
        {
            // The state is read back from the controller after the change, so the icon shows what
            // was actually applied.
            var isNotMuteSounds = !Singleton<AudioControllerDalrivio>.Instance.IsMuteSounds;
            _soundIco.sprite = _soundOnOff[(isNotMuteSounds) ? 0 : 1];
        }
    }

    public void OnMusicButtonClicked()
    {
        var isMuteMusic = !Singleton<AudioControllerDalrivio>.Instance.IsMuteMusic;
        Singleton<AudioControllerDalrivio>.Instance.MuteMusic(isMuteMusic);

        SingletonGameObject<Profile>.Instance.GameSessionContainer.MusicMute = isMuteMusic;
       
        SingletonGameObject<Profile>.Instance.Save();

        ViewMusicIco();
    }

    private void ViewMusicIco()
    {
        if (_musicIco != null && _musicOnOff != null && _musicOnOff.Length > 1)
        {
            if (Singleton<AudioControllerDalrivio>.Instance.IsMuteMusic)
            {
                _musicIco.sprite = _musicOnOff[1];
            }
            else
            {
                _musicIco.sprite = _musicOnOff[0];
            }
        }
    }

    public void OnInformationButtonClicked()
    {

        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();

        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.About);
    }

    public void OnAboutButtonClicked()
    {


        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();

        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Faq);
    }

    public void OnLikeButtonClicked()
    {
        // The rating prompt is shown before the network check, so it appears even offline.
        Singleton<DRALAVELEtceteraManager>.Instance.ShowRateUs("YOUR_APP_STORE_ID");

        // Offline, the current pop-up gives way to a one-button message whose button returns to
        // Settings; online, the store page opens.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

            SingletonGameObject<PopUpManager>.Instance.SetActiveOneButtonPopUp("internetNoReachable".Translate(), () =>
            {
                SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

                SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Settings);
            });
        }
        else
        {
            Singleton<IAPManager>.Instance.OpenStoreURL();
        }
    }

    public void OnBackToMainMenuClicked()
    {
        // backUIType is reset before leaving. The main menu panel is shown from the callback
        // passed to WaitingScreenController.Activate.
        SKGamehelp.backUIType = SKGamehelp.BackType.none;

        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

        SingletonGameObject<WaitingScreenController>.Instance.Activate(() => { SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.MainMenu); });
    }

    public void OnBackToMapClicked()
    {
        SKGamehelp.backUIType = SKGamehelp.BackType.none;

        var manager = SingletonGameObject<PopUpManager>.Instance;

        // Set before HideCurrentIfActive runs, so the hide already sees the Company panel as the
        // last active one.
        manager.LastActiveUIPannelRenderer =
            SingletonGameObject<UIFrontendManager>.Instance.GetPanelByType(
                UIFrontendManager.FrontendPanelType.Company);

        manager.HideCurrentIfActive(true);

        SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(
            UIFrontendManager.FrontendPanelType.Company);
    }

}
