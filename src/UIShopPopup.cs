/*
 * Runs the shop popup: it loads shop data once, fills the bonus, IAP and free tabs, and handles
 * each kind of purchase. Static Open records a 1-based tab index and a close callback before
 * showing the popup; after the first load, OnEnable opens that tab, and Close runs the callback
 * once. Native payments are granted in buyCallBack by purchase id, while bonus packs spend in-game
 * gold after a confirmation popup. Tutorial mode locks tab switching and the close button until
 * the free tutorial reward is claimed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.GameLogic.Utils;
using AssemblyCSharp;

[Serializable]
public class UIShopPopup : MonoBehaviour
{
    #region Public fields
    /// <summary>
    /// 1-based tab to open the next time the popup is enabled; OpenTab converts it to the toggler's
    /// 0-based index, so 1 opens the first toggle.
    /// </summary>
    private static int _nextTabIndex = 1;
    /// <summary>
    /// Gate for native payments: BuyIap clears it before calling pay and buyCallBack sets it again
    /// after a nonzero result, so a second tap during a pending payment starts nothing.
    /// </summary>
    public static bool _canbuy = true;

    #endregion

    #region Private fields
    [SerializeField]
    private UITabToggler _shopToggler;

    [SerializeField]
    private UIShopTab _bonusShopTab;

    [SerializeField]
    private UIShopTab _iapShopTab;

    [SerializeField]
    private UIShopTab _freeShopTab;

    [SerializeField]
    private DynamicCounter _counter;

    [SerializeField]
    private Button _closeButton;

    [SerializeField]
    private List<Sprite> _iconsForFreeTab;

    [SerializeField]
    private GameObject _samTutorial;

    private GameObject _tutorialSamGO;

    /// <summary>
    /// Close callback stored by the static Open and shared by all instances; Close clears it after
    /// one invocation.
    /// </summary>
    private static Action _callback;
    /// <summary>
    /// Id of the pending native purchase, read by buyCallBack to choose what to grant.
    /// </summary>
    private int _purchaseId;
    private static Action<int> callBack;
    #endregion

    public static event Action EventShopPopupInited;

    public static event Action EventShopTutorialClosed;
    
    #region MonoBehaviour override methods

    private void OnEnable()
    {
        // Inited becomes true only after a successful load, so until then every enable starts
        // InitShop again; once loaded, enabling opens the tab chosen by SetDefaultTab and
        // refreshes the buttons.
        if (!Inited)
        {
            InitShop();
        }
        else
        {
            OpenTab(_nextTabIndex);
            UpdateView();
        }

        _counter.Value = SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold;
    }

    #endregion

    #region Public methods

    public void InitShop()
    {
        _shopToggler.Init();
        ShopCache.Instance.EventShopCacheLoaded += LoadHandler;
        ShopCache.Instance.LoadShopData();
    }

    public void LoadHandler(bool success)
    {
       
        Debug.Log("free_caps count: "+ PlayerPrefs.GetInt("KEY_CUPS_TIMES").ToString());
        // On failure nothing is filled or subscribed and Inited stays false, so the next OnEnable
        // retries.
        if (success)
        {
            Profile profile = SingletonGameObject<Profile>.Instance;
            GameDataContainer container = profile.GameDataContainer;

            SKGamehelp.DoNewOneDay();
            bool enable = true;
            int leftnum = PlayerPrefs.GetInt("KEY_CUPS_TIMES");
            if (leftnum < 1)
            {
                enable = false;
            }

            
            // The free tab gets a single tutorial entry whose availability comes from the saved
            // tutorial flag; _iconsForFreeTab must hold at least one sprite.
            _freeShopTab.Init(new List<FreePurchaseInfo>
                             {
                                 new FreePurchaseInfo(FreePurchaseInfo.FreeButtonType.Tutorial, "free_caps_tutorial_disc", _iconsForFreeTab[0], FreeCapsTutorialHandler, container.IsTutorialFreeCapsButtonActive),
                             }
                             );

            _bonusShopTab.Init(ShopCache.Instance.BonusPack);
            _iapShopTab.Init(ShopCache.Instance.IAPack);

            _counter.Value = Profile.Instance.GameSessionContainer.Gold;
            // From here on, gold changes animate the counter from the old to the new value through
            // SetCounter.
            Profile.Instance.GameSessionContainer.OnChangeGoldCount += SetCounter;

            // Purchase buttons reach this popup only through these static events, so taps are not
            // handled before a successful load.
            UIBonusPurchaseButton.EventTryToBuyBonus += BuyBonus;
            UIAPurchaseButton.EventTryToBuyIAP += BuyIap;
            IAPManager.Instance.EventPurchasedSuccessfull += EventsTrackersManager.Instance.PurchaseMadeEvent;
            Inited = true;
            SystemActionExtensions.SafeInvoke(EventShopPopupInited);
        }
    }

    public void OpenTab(int index)
    {
        // Converts to the toggler's 0-based index: OpenTab(2) selects _toggles[1], while
        // OpenTab(0) passes -1, which makes the toggler's list indexer throw.
        _shopToggler.OpenTab(index - 1);
    }

    public static void Open(Action callback, int openTab = 1)
    {
        SKGamehelp.backUIType = SKGamehelp.BackType.Shop;
        // The tab is recorded before the popup is activated, so OnEnable on a later show reads the
        // new value.
        SetDefaultTab(openTab);
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop);
        _callback = callback;
    }

    public void Open()
    {
        Open(null);
    }

    public static void SetDefaultTab(int i)
    {
        _nextTabIndex = i;
    }

    public void Close()
    {
        SKGamehelp.backUIType = SKGamehelp.isbattle ? SKGamehelp.BackType.levelIn : SKGamehelp.BackType.none; 
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
        // The stored callback runs once and is then cleared, so a later Close without a new Open
        // invokes nothing.
        SystemActionExtensions.SafeInvoke(_callback);
        _callback = null;
    }

    

    /// <summary>
    /// Native payment result handler: a result of 0 returns before anything is granted; otherwise
    /// _purchaseId picks the reward.
    /// </summary>
    void buyCallBack(int result) {
       
        if (result == 0)
        {
            return;
        }
        GameSessionDataContainer sessionData = ((Profile)SingletonGameObject<Profile>.Instance).GameSessionContainer;
        switch (_purchaseId)
        {
            // Ids 1 to 4 add gold, doubled on the first payment: id 1 gives 40 while
            // SKGamehelp.firstPay is set and 20 after that, id 2 gives 90 or 45, id 3 gives 200 or
            // 100, and id 4 gives 360 or 180. The doubled grant stores FirstPay as 2 and clears
            // the flag, so later purchases get the base amount.
            case 1:
                if (SKGamehelp.firstPay)
                {
                    sessionData.Gold += 40;
                    PlayerPrefs.SetInt("FirstPay", 2);
                    SKGamehelp.firstPay = false;
                }
                else
                    sessionData.Gold += 20;
                break;
            case 2:
                if (SKGamehelp.firstPay)
                {
                    sessionData.Gold += 90;
                    PlayerPrefs.SetInt("FirstPay", 2);
                    SKGamehelp.firstPay = false;
                }
                else
                    sessionData.Gold += 45;

                break;
            case 3:
                if (SKGamehelp.firstPay)
                {
                    sessionData.Gold += 200;
                    PlayerPrefs.SetInt("FirstPay", 2);
                    SKGamehelp.firstPay = false;
                }
                else
                    sessionData.Gold += 100;
                break;
            case 4:
                if (SKGamehelp.firstPay)
                {
                    sessionData.Gold += 360;
                    PlayerPrefs.SetInt("FirstPay", 2);
                    SKGamehelp.firstPay = false;
                }
                else
                    sessionData.Gold += 180;

                break;
            // Ids 5, 7 and 8 add 2, 15 and 1 of each of three bonuses, and the dictionary indexer
            // throws KeyNotFoundException if one of those types is missing from BonusesList. Id 6
            // raises the life limit by 5, and other ids grant nothing.
            case 5:
                sessionData.BonusesList[BonusType.Squash] += 2;
                sessionData.BonusesList[BonusType.Bomb] += 2;
                sessionData.BonusesList[BonusType.LuckyTicket] += 2;
                break;
            case 6:
                LifeController.Instance.IncreaseLifeLimit(5);
                break;
            case 7:
                sessionData.BonusesList[BonusType.Squash] += 15;
                sessionData.BonusesList[BonusType.Bomb] += 15;
                sessionData.BonusesList[BonusType.LuckyTicket] += 15;
                break;
            case 8:
                sessionData.BonusesList[BonusType.Squash] += 1;
                sessionData.BonusesList[BonusType.Bomb] += 1;
                sessionData.BonusesList[BonusType.LuckyTicket] += 1;
                break;
            default:
                break;
        }

        if (UICompany.go != null)
        {
            if (UICompany.go.GetComponent<UICompany>() != null)
            {
                UICompany.go.GetComponent<UICompany>().updateTxt();
            }
        }
        _canbuy = true;
        Canvas canvas = SingletonGameObject<PopUpManager>.Instance.LastActiveUIPannelRenderer;
        if (canvas != null)
        {
            canvas.GetComponent<GraphicRaycaster>().enabled = false;
        }
    }

    public static void minusCallback()
    {
        callBack = null;
    }


    private void BuyIap(IAPServerPurchase data)
    {
        Canvas canvas = SingletonGameObject<PopUpManager>.Instance.LastActiveUIPannelRenderer;
        if (canvas != null)
        {
            canvas.GetComponent<GraphicRaycaster>().enabled = true;
        }
        


        // Drops the last character of the formatted price before parsing, so "30" followed by one
        // trailing character gives "30"; int.Parse throws FormatException if what remains is not
        // an integer.
        string price = data.FormatedPrice.Substring(0, data.FormatedPrice.Length - 1);

        // The pay delegate and _purchaseId are set before the native call so buyCallBack can read
        // them.
        if (_canbuy)
        {
            _canbuy = false;
            callBack = buyCallBack;
            _purchaseId = data.PurchaseID;
            nativeJNI.GetInstance().pay(data.PurchaseID, callBack);

            Umeng.GA.Buy(GlobalSetting.getIapByPurchaseID(data.PurchaseID),1, GlobalSetting.getIapPricebyPurchaseID(data.PurchaseID));
        }

        // Only a positive parsed price is reported to payment analytics, together with the caps
        // reward.
        if (int.Parse(price) >0)
        {
            Umeng.GA.Pay(int.Parse(price), Umeng.GA.PaySource.sanliuling, data.CapsReward);
            print("付费：" + price+"  瓶盖数量："+data.CapsReward);
        }
    }

    /// <summary>
    /// Handles a bonus purchase with in-game gold. With enough gold, a confirmation popup lists the
    /// contents; cancelling returns to the shop, and confirming spends the gold and grants the
    /// bonuses. Without enough gold, for example a price of 30 with 25 gold, OpenTab(2) opens the
    /// second toggle instead.
    /// </summary>
    public void BuyBonus(BonusServerPurchase data)
    {
        GameSessionDataContainer container = SingletonGameObject<Profile>.Instance.GameSessionContainer;
        if (container.Gold >= data.Price)
        {
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
            StringBuilder popupText = new StringBuilder(StringExtensions.Translate("promptToBuy"));
            // Only bonus entries with a positive count are listed, each as a translated name and
            // amount on its own line.
            foreach (KeyValuePair<BonusType, int> bonus in data.Bonuses)
            {
                if (bonus.Value > 0)
                {
                    popupText.Append(string.Format("\n{0} : {1}", StringExtensions.Translate(bonus.Key.ToString()), bonus.Value));
                }
            }
            if (data.IncreaseLifeLimit)
            {
                popupText.Append("\n" + StringExtensions.Translate("promptIncreaseLife"));
            }
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
            // ReturnToShop is the first action argument and the lambda the second; gold is
            // deducted only inside the lambda.
            SingletonGameObject<PopUpManager>.Instance.SetActiveTwoButtonsPopUp(popupText.ToString(),ReturnToShop, () => 
            {
                container.Gold -= data.Price;
                Dictionary<BonusType, int> playerBonuses = container.BonusesList;
                foreach (KeyValuePair<BonusType, int> bonus in data.Bonuses)
                {
                    // Bonus types that the player's dictionary does not already hold are skipped
                    // rather than added.
                    if (playerBonuses.ContainsKey(bonus.Key))
                    {
                        playerBonuses[bonus.Key] += bonus.Value;
                    }
                }
                Umeng.GA.Buy(GlobalSetting.getItemIdByPurchaseID(data.PurchaseID), 1, data.Price);
                print("友盟道具统计：   ");
                print("道具id：  " +GlobalSetting.getItemIdByPurchaseID(data.PurchaseID));
                print("道具价格：  "+ data.Price);

                if (data.IncreaseLifeLimit)
                {
                    // A life-limit pack raises the limit by its Life bonus count if it has one,
                    // else by 1; that Life count was also added to BonusesList above when the key
                    // exists there.
                    if (data.Bonuses.ContainsKey(BonusType.Life))
                    {
                        LifeController.Instance.IncreaseLifeLimit(data.Bonuses[BonusType.Life]);
                    }
                    else
                    {
                        LifeController.Instance.IncreaseLifeLimit(1);
                    }
                }
                EventsTrackersManager.Instance.CallAnyBonusPurchaseMadeEvent(data);
                SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
                SingletonGameObject<PopUpManager>.Instance.SetActiveOneButtonPopUp(StringExtensions.Translate("bonusPurchaseSuccess"),
                    () =>
                    {
                        // Once the success popup is acknowledged, UICompany's text refreshes, the
                        // gold counter animates to the new total, the in-game bonus counters
                        // refresh if the game HUD panel exists, and the game is unpaused.
                        if (UICompany.go != null)
                        {
                            if (UICompany.go.GetComponent<UICompany>() != null)
                            {
                                UICompany.go.GetComponent<UICompany>().updateTxt();
                            }
                        }
                        UpdateCounter();
                        Canvas hudPanel = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
                        if (hudPanel != null && hudPanel.gameObject.GetComponentInChildren<UIBonuses>() != null)
                        {
                            hudPanel.gameObject.GetComponentInChildren<UIBonuses>().SetBonusCounterState();
                        }
                        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
                        Singleton<PauseManager>.Instance.UnPauseGame();
                    });
            });
            Debug.Log("PurchaseID:"+data.PurchaseID+"Price:    " +data.Price + "   "+ data.HotOfferID);
        }
        else
        {
            Debug.Log("PurchaseID:" +data.PurchaseID+"    " + data.ImageId+ "    "+ data.HotOfferID);
            OpenTab(2);
        }
    }
    public static void ReturnToShop()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop);
    }

    public static  void ShowAd()
    {
        // Hides the current popup, sets the ad type and saves the VidoeTpye preference before
        // playing a weighted random video ad.
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
        SKGamehelp.m_adType = SKGamehelp.ADType.ADCups;
        PlayerPrefs.SetInt("VidoeTpye", 2);
        SKGamehelp.PlayVieoRandomADbyWeight();
    }

    #endregion

    #region FreeCaps

    public void InviteForFreeCapsHandler()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
        SingletonGameObject<WaitingScreenController>.Instance.Activate(OnWaitingScreenActivatedForInvatingFriends, 1);
    }

    private void OnWaitingScreenActivatedForInvatingFriends()
    {
    }

    private void OnFacebookSessionCheckedForInvatingFriends(bool isSessionValid)
    {
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
        if(!isSessionValid)
        {
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop);
        }
    }

    private void OnFriendsInvitedCallback()
    {
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
        string text = string.Format(StringExtensions.Translate("freeCapsInviteFriendsSuccess"), 10);
        PopUpManager popupManager = SingletonGameObject<PopUpManager>.Instance;
        // Runs when the popup's button is pressed: it adds 10 gold, clears the invite button flag,
        // raises a subscription-type purchase event and releases the server update block.
        Action onOk = () =>
                      {
                          Profile profile = SingletonGameObject<Profile>.Instance;
                          profile.GameSessionContainer.Gold += 10;
                          GameDataContainer gameData = profile.GetContainer<GameDataContainer>();
                          gameData.IsInviteFriendsFreeCapsButtonActive = false;
                          popupManager.SetActiveByType(PopUpManager.PopUpType.Shop);
                          SystemActionExtensions.SafeInvoke(IAPManager.Instance.EventPurchasedSuccessfull, new StoreIAPInfo() { Type = IAPInfo.IAPType.Subscription });
                          popupManager.HideCurrentIfActive();
                          UICompany.UpdateScreen();
                          SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = false;
                          EventsTrackersManager.Instance.CallAnyFreePurchaseMadeEvent("facebookInvite");
                      };
        popupManager.SetActiveOneButtonPopUp(text, onOk);
    }

    #endregion

    #region LikePage

    public void LikeForFreeCapsHandler()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
        SingletonGameObject<WaitingScreenController>.Instance.Activate(OnWaitingScreenActivatedForLikePage, 1);
    }

    private void OnWaitingScreenActivatedForLikePage()
    {
    }

    private void OnFacebookSessionCheckedForLikePage(bool isSessionValid)
    {

    }

    #endregion

    #region Tutorial methods

    public static void StartTutorial()
    {
        // Activates the shop popup first and then fetches its UIShopPopup component, so the
        // tutorial runs on the instance being shown.
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop);
        UIShopPopup shopPopup = SingletonGameObject<PopUpManager>.Instance.GetPopUpRendererByType(PopUpManager.PopUpType.Shop).GetComponent<UIShopPopup>();
        shopPopup.TempStartTutorial();
    }

    public void TempStartTutorial()
    {
        // The tab is opened before SetTutorialState disables the toggler, because SetActiveTab
        // does nothing while the toggler is disabled.
        OpenTab(3);
        SetTutorialState(true);
        _tutorialSamGO = Instantiate(_samTutorial) as GameObject;
        UITutorialSam tutorialSam = _tutorialSamGO.GetComponent<UITutorialSam>();
        tutorialSam.ShowShopText();
    }

    public void EndTutorial()
    {
        Destroy(_tutorialSamGO);
        SetTutorialState(false);
        EventShopTutorialClosed.Invoke();
    }

    #endregion

    #region Private methods

    private void SetTutorialState(bool tutorial)
    {
        // Tutorial mode locks tab switching, hides the close button and leaves only the tutorial
        // free button available.
        _shopToggler.Enabled = !tutorial;
        _closeButton.gameObject.SetActive(!tutorial);
        UpdateFreeButtonsView(tutorial);
    }

    private void FreeCapsTutorialHandler()
    {
        SingletonGameObject<UIHUDManager>.Instance.SetActiveTutorialButton(false);
        Level level = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel;
        // The reward is given only when a level is loaded and its number matches the tutorial
        // level configured for the Minefield bonus; otherwise a failure popup is shown and the
        // game is unpaused.
        if (level == null || level.LevelSettings.Number != SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonusType(BonusType.Minefield))
        {
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
            SingletonGameObject<PopUpManager>.Instance.SetActiveOneButtonPopUp(StringExtensions.Translate("freeCapsTotoialFailed"), () => { SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(); Singleton<PauseManager>.Instance.UnPauseGame(); });
        }
        else
        {
            Profile profile = SingletonGameObject<Profile>.Instance;
            profile.GameDataContainer.IsTutorialFreeCapsButtonActive = false;
            // Success clears the tutorial button flag, adds 20 gold, records the last passed level
            // as the completed tutorial and saves before ending the tutorial.
            profile.GameSessionContainer.Gold += 20;
            profile.GameSessionContainer.LastCompletedTutoroal = profile.GameSessionContainer.LastPassedLevel;
            profile.Save();
            Singleton<EventsTrackersManager>.Instance.CallTutorialFinishedPurchased();
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
            EndTutorial();
            Singleton<PauseManager>.Instance.UnPauseGame();
        }
    }

    #endregion

    #region Internal methods

    public void UpdateView()
    {
        UpdateFreeButtonsView();

        _bonusShopTab.ScrollGrid.Childrens.ForEach(c => c.UpdateView());
        _iapShopTab.ScrollGrid.Childrens.ForEach(c => c.UpdateView());
    }

    public void UpdateFreeButtonsView(bool tutorial = false)
    {
        foreach (BaseUIPurchaseButton purchase in _freeShopTab.ScrollGrid.Childrens)
        {
            UIFreePurchaseButton freePurchaseButton = purchase as UIFreePurchaseButton;
            if (freePurchaseButton != null)
            {
                freePurchaseButton.CanGet = GetButtonState(freePurchaseButton.ButtonType, tutorial);
            }
        }
    }

    private bool GetButtonState(FreePurchaseInfo.FreeButtonType type, bool tutorial)
    {
        GameDataContainer data = SingletonGameObject<Profile>.Instance.GameDataContainer;
        // In tutorial mode only the Tutorial button follows its saved flag and every other type is
        // off. Otherwise Like follows its flag, Invite is on only while KEY_CUPS_TIMES is above 0,
        // and any other type is on.
        if (tutorial)
        {
            switch (type)
            {
                case FreePurchaseInfo.FreeButtonType.Tutorial:
                    return data.IsTutorialFreeCapsButtonActive;
                default:
                    return false;
            }
        }
        else
        {
            switch (type)
            {
                case FreePurchaseInfo.FreeButtonType.Tutorial:
                    return data.IsTutorialFreeCapsButtonActive;
                case FreePurchaseInfo.FreeButtonType.Like:
                    return data.IsLikeFreeCapsButtonActive;
                case FreePurchaseInfo.FreeButtonType.Invite:
                    if (PlayerPrefs.GetInt("KEY_CUPS_TIMES") <= 0)
                        return false;
                    else
                        return true;                   
                default:
                    return true;
            }
        }
    }

    private void UpdateCounter()
    {
        _counter.StartCounter(SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold);
    }

    private void SetCounter(int prevCount, int nextCount)
    {
        // Setting the start value first makes the animation run from the old gold count, for
        // example from 50 to 70 after a 20-gold grant.
        _counter.StartedValue = prevCount;
        _counter.StartCounter(nextCount);
    }
    #endregion

    #region Properties

    public bool Inited
    {
        get;
        private set;
    }
    #endregion
}
