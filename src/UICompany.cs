/*
 * Controls the company map panel. While the panel is enabled, it listens for server user-data and
 * popup-closed events and asks for a user-data refresh. It also decides which reward buttons
 * (lives, caps, present, gift) are visible, using daily counters in PlayerPrefs, limits from
 * GlobalSetting and the platform id. Start refreshes the bonus counters and then hides the caps
 * and lives buttons. A static flag limits the app-messages step to the first enable in the
 * process. OnDisable removes the two handlers that OnEnable adds.
 */
using UnityEngine;

public class UICompany : MonoBehaviour
{
    #region Fields

    public static bool isHidePresentByPlatform = false;
    /// <summary>
    /// Set to this panel's object on every enable. OnEnable later reads it to find BtnPresent on
    /// platform 2 and to find GiftButton.
    /// </summary>
    public static GameObject go;
    private GameObject _shopTxt;
    private int platformId;
    [SerializeField] private UILeaderboardButton _uiLeaderboardButton;
    [SerializeField] private SKUIBtnAd _bonuseMain;
    [SerializeField] private UIMapLocations _locations;
    /// <summary>
    /// Because it is static, it stays false for the rest of the process after the first enable.
    /// UIMainMenu reads it to decide whether the intro plays.
    /// </summary>
    private static bool _isFirstLaunchCompanyScreen = true;

    #endregion

    #region Properties

    public UIMapLocations Locations {
        get { return _locations; }
    }

    public static bool IsFirstLaunchCompanyScreen {
        get { return _isFirstLaunchCompanyScreen; }
        set { _isFirstLaunchCompanyScreen = value; }
    }

    public UILeaderboardButton StarsCounter {
        get { return _uiLeaderboardButton; }
    }

    /// <summary>
    /// True between this panel's OnEnable and OnDisable.
    /// </summary>
    public static bool IsPanelActive { get; private set; }

    #endregion
    public void updateTxt()
    {
        // Each label shows the stored count prefixed with x, for example x3 for three minefields.
        // The null check covers only the mine label.
        if (_bonuseMain.showItemNumberMine != null)
        {
            _bonuseMain.updateText();
            _bonuseMain.showItemNumberMine.text = "x" + SingletonGameObject<Profile>.Instance.GameSessionContainer.BonusesList[Assets.Scripts.GameLogic.Utils.BonusType.Minefield].ToString();
            _bonuseMain.showItemNumberBall.text = "x" + SingletonGameObject<Profile>.Instance.GameSessionContainer.BonusesList[Assets.Scripts.GameLogic.Utils.BonusType.BallGun].ToString();
            _bonuseMain.showItemNumberFinger.text = "x" + SingletonGameObject<Profile>.Instance.GameSessionContainer.BonusesList[Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser].ToString();
        }
    }


    #region MonoBehaviour

    void Start()
    {
        // The child is found by name. If it is missing, the counter refresh is skipped.
        Transform bonusesMain = this.gameObject.transform.FindChild("BonucesMain");
        if (bonusesMain != null)
        {
            bonusesMain.GetComponent<SKUIBtnAd>().updateText();
        }
        // Start runs after the first OnEnable, so these hides apply on top of whatever OnEnable
        // set.
        HiddleButton();
        HiddleButtonAndroid();
    }
    public void HiddleHPButton() {
        if(gameObject.transform.FindChild("BtnGetLives")){
            gameObject.transform.FindChild("BtnGetLives").gameObject.SetActive(false);
        }
		
    }
    public void HiddleGoldButton() {
        if (gameObject.transform.FindChild("BtnGetCaps"))
        {
            gameObject.transform.FindChild("BtnGetCaps").gameObject.SetActive(false);
        }

    }
    public void HiddleButton() {
        // Runs SKGamehelp's new-day step before the counters below are read.
        SKGamehelp.DoNewOneDay();
        // PlayerPrefs returns 0 for a missing key, and 0 counts as no uses left, which hides the
        // button.
        int u_count = PlayerPrefs.GetInt("KEY_CUPS_TIMES");
        if (u_count <= 0)
        {
            if (gameObject.transform.FindChild("BtnGetCaps"))
            {
                gameObject.transform.FindChild("BtnGetCaps").gameObject.SetActive(false);
            }
        }
        u_count = PlayerPrefs.GetInt("KEY_LIVES_TIMES");
        if (u_count <= 0)
        {
            if (gameObject.transform.FindChild("BtnGetLives"))
            {
                gameObject.transform.FindChild("BtnGetLives").gameObject.SetActive(false);
            }
        }
    }
    public void HiddleButtonAndroid()
    {
        if (gameObject.transform.FindChild("BtnGetCaps")) {
            gameObject.transform.FindChild("BtnGetCaps").gameObject.SetActive(false);
        }
        if (gameObject.transform.FindChild("BtnGetLives")) {
            gameObject.transform.FindChild("BtnGetLives").gameObject.SetActive(false);
        }
    }
    public void HiddleBtnPresentforIphone() {
        if (gameObject.transform.FindChild("BtnPresent")) {
            gameObject.transform.FindChild("BtnPresent").gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        go = this.gameObject;
        // Both handlers are removed in OnDisable, so each enabled period holds one subscription to
        // each event.
        SingletonGameObject<ServerDataManager>.Instance.EventUserDataUpdated += OnUserDataUpdatingComplited;
        SingletonGameObject<PopUpManager>.Instance.EventPopupClosed += OnPopUpClosed;

        if (IsFirstLaunchCompanyScreen)
        {
            IsFirstLaunchCompanyScreen = false;
            Singleton<DRALAVELAppMessagesManager>.Instance.InvokeWithParams();
            Singleton<DRALAVELAppMessagesManager>.Instance.ShowInstanceWhenReady();
        }

        SingletonGameObject<ServerDataManager>.Instance.UpdateUserDataWhenWillBePossible();
        IsPanelActive = true;
        // Clears the session's current level each time the map panel opens.
        SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel = null;
        _uiLeaderboardButton.UpdateView(SingletonGameObject<Profile>.Instance.GameSessionContainer.LastUsedStarBonus);

        // The lives button hides once the count in HP_CurentCount reaches the configured limit;
        // for example, with watchvideo_count 5, the fifth view hides it. int.Parse throws if the
        // setting is not a number.
        if (PlayerPrefs.GetInt("HP_CurentCount") >= int.Parse(GlobalSetting.getValue("watchvideo_count")))
        {
            if (this.gameObject.transform.FindChild("BtnGetLives"))
            {
                this.gameObject.transform.FindChild("BtnGetLives").gameObject.SetActive(false);
            }
        }
        if (PlayerPrefs.GetInt("Gold_CurentCount") >= int.Parse(GlobalSetting.getValue("watchvideo_caps_daily_count")))
        {
            if (this.gameObject.transform.FindChild("BtnGetCaps"))
            {
                this.gameObject.transform.FindChild("BtnGetCaps").gameObject.SetActive(false);
            }
        }

        // On platform 2 the present button is always hidden. On other platforms it shows unless
        // NewPresent_buy is 1.
        platformId = nativeJNI.GetInstance().getPlatform();

        if (platformId == 2)
        {
            go.transform.FindChild("BtnPresent").gameObject.SetActive(false);
        }
        else
        {
            if ((PlayerPrefs.GetInt("NewPresent_buy") == 1))
            {
                this.gameObject.transform.FindChild("BtnPresent").gameObject.SetActive(false);
            }
            else
            {
                this.gameObject.transform.FindChild("BtnPresent").gameObject.SetActive(true);
            }
        }
        // GiftButton is shown again on every enable, whatever happened before.
        go.transform.FindChild("GiftButton").gameObject.SetActive(true);
    }



    void OnDisable()
    {
        IsPanelActive = false;
        SingletonGameObject<ServerDataManager>.Instance.EventUserDataUpdated -= OnUserDataUpdatingComplited;
        SingletonGameObject<PopUpManager>.Instance.EventPopupClosed -= OnPopUpClosed;
    }

    void OnApplicationPause(bool isPaused)
    {
        // Only resume is handled; pause events return at once.
        if (isPaused) return;

        // A refresh is forced only if the panel is active in the hierarchy.
        if (this.gameObject.activeInHierarchy)
        {
            SingletonGameObject<ServerDataManager>.Instance.ForceUpdateUserData();
        }
    }

    #endregion

    #region Handlers

    private void OnPopUpClosed(PopUpManager.PopUpType? popupType)
    {
    }

    private void OnUserDataUpdatingComplited(bool isSuccess, bool isLoadedNewData)
    {
        // Every completion, whether it succeeded or failed, sets the block flag. UIMainMenu clears
        // the flag only after a successful update.
        SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = true;
    }

    #endregion

    #region Button behaviour

    public void OnSettingsButtonClicked()
    {
        // Marks the main map as the screen to return to, then requests an interstitial ad and
        // opens the map settings popup.
        SKGamehelp.backUIType = SKGamehelp.BackType.MainUI;
        SKGamehelp.showInstlAD(true);
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.SettingsMap, true);
    }

    /// <summary>
    /// Closes the active popup, updates the company panel's leaderboard button and refreshes the
    /// location info.
    /// </summary>
    public static void UpdateScreen(bool isNeedClearInfoAboutFriends = false)
    {
        if (isNeedClearInfoAboutFriends)
        {
        }

        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        // Because this method is static, it reaches the button by the child name
        // LeaderboardsButton rather than through _uiLeaderboardButton.
        SingletonGameObject<UIFrontendManager>.Instance.GetPanelByType(UIFrontendManager.FrontendPanelType.Company).gameObject.transform.FindChild("LeaderboardsButton").gameObject.GetComponent<UILeaderboardButton>().UpdateView(SingletonGameObject<Profile>.Instance.GameSessionContainer.LastUsedStarBonus);
        SingletonGameObject<LocationsController>.Instance.RefreshInfo(true);
        }

    public void OnGiftClick()
    {
        nativeJNI.GetInstance().GiftStart();
    }
    public void OnStoreButtonClicked()
    {
        Singleton<IAPManager>.Instance.OpenIAPShop();
    }

    #endregion
}
