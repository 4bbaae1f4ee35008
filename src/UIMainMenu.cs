/*
 * Runs the main menu. Each enable sizes a background sprite layer to the camera, starts loading
 * the b-main image in a coroutine and picks a random tip. When the image arrives, the listed items
 * are activated except one named Facebook Invert, which is turned off. The enable animation then
 * plays and the waiting screen is told one item has loaded. The play button either loads the Intro
 * scene, shows a once-a-day bonus mini-game before the company screen, or goes straight to the
 * company screen behind the waiting screen. Each of these paths frees the background.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Главное меню
/// </summary>
public class UIMainMenu : MonoBehaviour
{
    #region Fields

    private static bool _isFirstMenuLaunch = true;
    private GameObject _moreGame;
    private GameObject _noResponse;
    private bool isClick = false;
    [SerializeField] public Text _tipsText;
    [SerializeField] private List<GameObject> _itemsToInitOnLoad;
    [SerializeField] private UIOnEnableAnimator _enableAnimator;
    private SpriteRenderer _spriteRenderer;
    private GameObject _backgroud;
    private Vector3 scalerVector = new Vector3(1,1,1);
    private float _scaler;

    #endregion



    /// <summary>
    /// Calls to this method compile away unless DEBUG_UI_MAIN_MENU is defined.
    /// </summary>
    [Conditional("DEBUG_UI_MAIN_MENU")]
    private void Log(string message)
    {
        Debug.Log("UIMainMenu " + message);
    }

    #region MonoBehaviour

    void OnEnable()
    {
        SetBackgroundSettings();
        UpdateTip();

        if (_isFirstMenuLaunch)
        {
            _isFirstMenuLaunch = false;
        }
        // The moreGame and NoRespons children are hidden on every enable. They are found by name,
        // so renaming them breaks this.
        this.gameObject.transform.FindChild("moreGame").gameObject.SetActive(false);
        this.gameObject.transform.FindChild("NoRespons").gameObject.SetActive(false);
    }

    public void MoreGameClick()
    {
        nativeJNI.GetInstance().moreGame();
    }
    public void noResponseClick()
    {
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.NoResponseTxt, true);
    }
    #endregion

    #region Events and handlers

    private void OnWaitingScreenDeactivated()
    {
        // Unsubscribes itself, so the handler runs once per subscription.
        SingletonGameObject<WaitingScreenController>.Instance.EventWaitingScreeDeactivated -= OnWaitingScreenDeactivated;

        if (SingletonGameObject<Profile>.Instance.GameDataContainer.IsFacebookSessionWasActivated)
        {
            SingletonGameObject<ServerDataManager>.Instance.EventUserDataUpdated += OnUserDataUpdatingComplited;
            SingletonGameObject<ServerDataManager>.Instance.ForceUpdateUserData();
        }
    }

    private void OnUserDataUpdatingComplited(bool isSuccess, bool isLoadedNewData)
    {
        // Unsubscribes on the first completion, whatever the result.
        SingletonGameObject<ServerDataManager>.Instance.EventUserDataUpdated -= OnUserDataUpdatingComplited;

        if (isSuccess)
        {
            // Lifts the block that UICompany's handler sets after every update.
            SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = false;
        }
    }

	#endregion

	#region Button behavior

    public void UpdateTip()
    {
        if (_tipsText != null)
        {
            // Players below level 10 get tips 1 to 5 and others get tips 1 to 18, because the int
            // Random.Range excludes its upper bound. For example, 7 becomes the key tips07.
            var isTutorial = SingletonGameObject<Profile>.Instance.GameSessionContainer.LastPassedLevel < 10;
            var tipNumber = UnityEngine.Random.Range(1, isTutorial ? 6 : 19);
            _tipsText.text = StringExtensions.Translate("tips" + tipNumber.ToString("D2"));
        }
    }

    public void OnLivesButtonClicked()
    {
    }

    public void OnLeaderBoardButtonClicked()
    {
    }

    public void OnFacebookButtonClicked()
    {
    }

    private void OnWaitingScreenForChangeFacebookLoginStateActivated()
    {
    }

    public void OnInviteFriendsButtonClicked()
    {
    }

    public void OnSettingsMapButtonClicked()
    {
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.SettingsMap,true);
    }

    public void OnSettingsButtonClicked()
    {
        SKGamehelp.backUIType = SKGamehelp.BackType.Logo;
        SKGamehelp.showInstlAD(true);
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Settings);
    }

    /// <summary>
    /// isClick guards against a second tap starting StartGame again while it runs.
    /// </summary>
    public void OnGameButtonClicked()
    {
        if (!isClick)
        {
            StartGame();
        }
    }

    private void StartGame()
    {
        isClick = true;
        var isFirstGameLaunch = SingletonGameObject<Profile>
            .Instance.GetContainer<GameDataContainer>().IsFirstGameLaunch;

        // The intro runs only while it is enabled and the company screen has not yet been shown in
        // this process. It stamps the bonus-game time, then frees the background and hides the
        // frontend once the scene has loaded.
        if (ZumaLoadManager.showIntro && UICompany.IsFirstLaunchCompanyScreen)
        {
            SingletonGameObject<Profile>.Instance.GameDataContainer.LastStartBonusGameDateTime = DateTime.Now;
            ScenesHelper.LoadSceneWithWaitingScreenAsync(
                "Intro",
                (s) =>
                {
                    DeleteBackgroundResourse();
                    SingletonGameObject<UIFrontendManager>.Instance.gameObject.SetActive(false);
                },
                2);
            // isClick is cleared before the asynchronous load finishes, and the same happens on
            // every path.
            isClick = false;
            return;
        }

        if (!isFirstGameLaunch)
        {
        }

        if (IsNeedDisaplayMiniGame())
        {
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.BonusGame);
            // BonusGameClosed ignores other popups and unsubscribes only when the bonus game
            // itself closes.
            SingletonGameObject<PopUpManager>.Instance.EventPopupClosed += BonusGameClosed;
        }
        else
        {
            SingletonGameObject<WaitingScreenController>.Instance.Activate(OnWaitingScreenForOpeningCompanyScreenActivated);
        }
        isClick = false;
    }
	
    private void BonusGameClosed(PopUpManager.PopUpType? popUpType)
    {
        if (popUpType != PopUpManager.PopUpType.BonusGame) return;
         SingletonGameObject<PopUpManager>.Instance.EventPopupClosed -= BonusGameClosed;
        SingletonGameObject<WaitingScreenController>.Instance.Activate(
            OnWaitingScreenForOpeningCompanyScreenActivated);
    }

    private void OnWaitingScreenForOpeningCompanyScreenActivated()
    {
        // Activates the company panel behind the waiting screen, then frees the menu background
        // and reports the item as loaded.
        SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(
            UIFrontendManager.FrontendPanelType.Company);
        DeleteBackgroundResourse();
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
    }

    private void DeleteBackgroundResourse()
    {
        ResourceManager.DeleteCachedResource("b-main");
        // The texture itself is destroyed, not just the sprite, so its memory is released.
        Destroy(_spriteRenderer.sprite.texture);
    }


    private bool IsNeedDisaplayMiniGame()
    {
        bool result = false;

        // The date is packed as year*10000 + month*100 + day, so 7 March gives ...0307 and a later
        // day always compares larger as an integer.
        int dateTime = DateTime.Now.Year * 10000 +
                       DateTime.Now.Month * 100 +
                       DateTime.Now.Day;

        // The first check ever only records today and shows nothing. After that, the mini-game
        // appears on the first play of each later day, and further calls on the same day return
        // false.
        if (PlayerPrefs.GetInt("EveryDay") == 0)
        {
            PlayerPrefs.SetInt("EveryDay", dateTime);
            result = false;
        }
        else if (PlayerPrefs.GetInt("EveryDay") < dateTime)
        {
            PlayerPrefs.SetInt("EveryDay", dateTime);
            result = true;
        }
        return result;
    }

    #endregion

    private void SetBackgroundSettings()
    {

        if (_backgroud == null)
        {
            _backgroud = new GameObject("Background Layer");
            _backgroud.transform.SetParent(transform);
            _spriteRenderer = _backgroud.AddComponent<SpriteRenderer>();
            _spriteRenderer.sortingLayerName = "Background";
        }
        _scaler = 1f;

        Camera camera = Camera.main;
        // orthographicSize is half the view height, so doubling it gives the full height in world
        // units.
        float cameraHeight = 2f * camera.orthographicSize;
        float cameraWidth = cameraHeight * camera.aspect;

        float scaleHeight = cameraHeight * 1.3333334f;

        // The background is scaled only when the screen is wider than 4:3. For example, aspect
        // 16:9 gives cameraWidth / (cameraHeight * 4/3) = 1.778 / 1.333, about 1.33. At 4:3 or
        // narrower, the scale stays 1.
        if (1.3333334f < camera.aspect )
        {
            _scaler = cameraWidth / scaleHeight;
        }

        scalerVector.x = _scaler;
        scalerVector.y = _scaler;

        _spriteRenderer.gameObject.transform.localScale = scalerVector;

        // The coroutine runs on GameManager, so it keeps going even if this menu is disabled. The
        // callback fills in the sprite later.
        SingletonGameObject<GameManager>.Instance.StartCoroutine(
            ResourceManager.GetResourceFromBinaryCorotine("b-main",
                OnResourceGetedFromBinaryStorage, 1f));

          
    }

    private void OnResourceGetedFromBinaryStorage(Sprite sprite)
    {
        _spriteRenderer.sprite = sprite;
        // Reapplies the scale computed in SetBackgroundSettings now that the sprite is set.
        _spriteRenderer.gameObject.transform.localScale = new Vector3(_scaler, _scaler);

        foreach (var item in _itemsToInitOnLoad)
        {
            item.SetActive(true);
        }

        // After all the items are activated, Facebook Invert is switched off again if it is
        // present.
        var facebookInvertButton = _itemsToInitOnLoad.Find(elem => elem.name == "Facebook Invert");
        if (facebookInvertButton != null) facebookInvertButton.SetActive(false);

        _enableAnimator.Animate();
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();

    }
}
