/*
 * Runs the shop popup. On first enable it asks ShopCache to load, and once loading succeeds it
 * fills the free, bonus and IAP tabs and subscribes to gold changes and buy events. Bonus packs
 * are paid with in-game gold after a confirm popup. IAP packs go through a native pay call whose
 * result callback grants gold, bonuses or a higher life limit according to the purchase id. Static
 * state lets the static Open prepare the next showing and gates native payments, while a
 * tick-counted countdown and a tutorial mode also act on the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using AssemblyCSharp;
using UnityEngine.UI;
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.Utils;
using System;

[System.Serializable]
public class UILooseShopPanelIOS  : MonoBehaviour, ITickable
{
		[SerializeField]
		private UITabToggler _shopToggler;
		[SerializeField]
		private UIShopTabIOS _bonusShopTab;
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
		/// Raised after a successful shop load has filled the tabs and subscribed the purchase
		/// handlers.
		/// </summary>
		public static event Action EventShopPopupInited;
		public static event Action EventShopTutorialClosed;
		
		#region StaticFields
		
		/// <summary>
		/// Static so that the static Open can store it before the panel is enabled; Close runs it
		/// once and then clears it.
		/// </summary>
		private static Action _callback;
		/// <summary>
		/// One-based tab number that OnEnable applies once the shop is initialized; OpenTab
		/// subtracts one before passing it to the toggler.
		/// </summary>
		private static int _nextTabIndex = 1;
		/// <summary>
		/// Gates native payments: BuyIap clears it when it starts a pay call, and buyCallBack sets
		/// it back after a nonzero result.
		/// </summary>
		public static bool _canbuy = true;
		
		#endregion
		
    /// <summary>
    /// Counts calls, and every 60 calls lowers timeCount by one and shows it; at zero the panel
    /// closes, so starting from 5 that takes 300 calls.
    /// </summary>
    public void Tick()
    {
        count++;
        if (count >= 60)
        {
            timeCount--;
            count = 0;
            _timeTxt.text = timeCount.ToString();
        }
        if (timeCount == 0)
        {
            CloseButton();
        }
    }

    [SerializeField]
    private Text _timeTxt;
    private int timeCount = 5;
    private int count;

    /// <summary>
    /// Resets the countdown to 5 before hiding the popup and ending the level through
    /// DealEndGame(false).
    /// </summary>
    public void CloseButton()
    {
        timeCount = 5;
        _timeTxt.text = "5";
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
        Singleton<GameLogicManager>.Instance._levelController.DealEndGame(false);
    }

	#region Methods
	/// <summary>
	/// The first enable starts loading; later enables open the tab chosen by Open and refresh the
	/// buttons.
	/// </summary>
	private void OnEnable()
	{
		if (!Inited)
		{
			InitShop();
		}
		else
		{
			OpenTab(_nextTabIndex);
			UpdateView();
		}

		// The counter is optional, so it is checked before the current gold is shown.
		if (_counter)
			_counter.Value = SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold;	
	}
	
	

	/// <summary>
	/// The handler is attached before LoadShopData so that a load event raised during that call is
	/// not missed.
	/// </summary>
	public void InitShop()
	{
		_shopToggler.Init();
		Singleton<ShopCache>.Instance.EventShopCacheLoaded += LoadHandler;
		Singleton<ShopCache>.Instance.LoadShopData();
	}
	
	
	/// <summary>
	/// Runs when ShopCache finishes loading. On failure nothing is set and Inited stays false, so
	/// the next enable calls InitShop again.
	/// </summary>
	public void LoadHandler(bool success)
	{
		Debug.Log("free_caps count: " + PlayerPrefs.GetInt("KEY_CUPS_TIMES"));
		if (success)
		{
			GameDataContainer gameDataContainer = SingletonGameObject<Profile>.Instance.GameDataContainer;
			SKGamehelp.DoNewOneDay();
			bool FreeCaps = true;
			
			int count = PlayerPrefs.GetInt("KEY_CUPS_TIMES");
			if (count <= 0)
			FreeCaps = false;
			// The free tab holds a single tutorial button whose availability comes from the saved
			// tutorial flag.
			if (_freeShopTab)
				_freeShopTab.Init(new List<FreePurchaseInfo>
				{
					new FreePurchaseInfo(FreePurchaseInfo.FreeButtonType.Tutorial, "free_caps_tutorial_disc", _iconsForFreeTab[0], FreeCapsTutorialHandler, gameDataContainer.IsTutorialFreeCapsButtonActive)
				});
			
			_bonusShopTab.Init(Singleton<ShopCache>.Instance.BonusPack);
			if (_iapShopTab)
				_iapShopTab.Init(Singleton<ShopCache>.Instance.IAPack);
			
			if (_counter)
				_counter.Value = SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold;	
			
			// These subscriptions happen once per successful load and connect gold changes, bonus
			// buys and IAP buys to this panel.
			SingletonGameObject<Profile>.Instance.GameSessionContainer.OnChangeGoldCount += SetCounter;
			UIBonusPurchaseButton.EventTryToBuyBonus += BuyBonus;
			UIAPurchaseButton.EventTryToBuyIAP += BuyIap;
			Singleton<IAPManager>.Instance.EventPurchasedSuccessfull += Singleton<EventsTrackersManager>.Instance.PurchaseMadeEvent;		
	        Inited = true;		
			
			EventShopPopupInited.SafeInvoke();
		}
	}
	
	/// <summary>
	/// Takes a one-based index, so OpenTab(2) opens toggler tab 1.
	/// </summary>
	public void OpenTab(int index)
	{
		_shopToggler.OpenTab(index - 1);
	}

	/// <summary>
	/// Marks the shop as the back target, stores the tab for the next enable and the callback for
	/// Close, then shows the shop popup.
	/// </summary>
	public static void Open(Action callback, int openTab = 1)
	{
		SKGamehelp.backUIType = SKGamehelp.BackType.Shop;
		SetDefaultTab(openTab);
		SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop);
		_callback = callback;
	}
    public void Open()
    {
        UIShopPopup.Open(null);
    }

	public static void SetDefaultTab(int i)
	{
		_nextTabIndex = i;
	}

	/// <summary>
	/// The back target depends on whether a battle is running; the callback is cleared after it
	/// runs, so a second Close does not repeat it.
	/// </summary>
	public void Close()
	{
        if (SKGamehelp.isbattle)
        {
            SKGamehelp.backUIType = SKGamehelp.BackType.levelIn;
        }
        else { SKGamehelp.backUIType = SKGamehelp.BackType.none; }
		SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
		
		_callback.SafeInvoke();
		_callback = null;
	}
	
	private int _purchaseId;
	/// <summary>
	/// Native pay result handler. A zero result returns before any reward and before _canbuy is
	/// reset; otherwise the reward is chosen by the id that BuyIap stored.
	/// </summary>
	private void buyCallBack(int result)
	{
		if (result == 0)
			return;


		GameSessionDataContainer gameSessionContainer = SingletonGameObject<Profile>.Instance.GameSessionContainer;

		switch (_purchaseId)
		{
        // Ids 1 to 4 are gold packs that give double on the first payment; for example, id 2 gives
        // 90 the first time and 45 afterwards. The first payment also sets FirstPay to 2 and
        // clears firstPay.
        case 1: if (SKGamehelp.firstPay)
                {
                    gameSessionContainer.Gold += 40;
                    PlayerPrefs.SetInt("FirstPay", 2);
                    SKGamehelp.firstPay = false;
                }
                else
                {
                    gameSessionContainer.Gold += 20; 
                }; break;
        case 2: if (SKGamehelp.firstPay)
                {
                    gameSessionContainer.Gold += 90;
                    PlayerPrefs.SetInt("FirstPay", 2);
                    SKGamehelp.firstPay = false;
                }
                else
                {
                    gameSessionContainer.Gold += 45;
                }; break;
        case 3: if (SKGamehelp.firstPay)
                {
                    gameSessionContainer.Gold += 200;
                    PlayerPrefs.SetInt("FirstPay", 2);
                    SKGamehelp.firstPay = false;
                }
                else
                {
                    gameSessionContainer.Gold += 100;
                }; break;
        case 4: if (SKGamehelp.firstPay)
                {
                    gameSessionContainer.Gold += 360;
                    PlayerPrefs.SetInt("FirstPay", 2);
                    SKGamehelp.firstPay = false;
                }
                else
                {
                    gameSessionContainer.Gold += 180;
                }; break;
        // Ids 5, 7 and 8 add 2, 15 and 1 of each of Multiball, Lightning and ScoreBonus; id 6
        // raises the life limit by 5; other ids grant nothing.
        case 5:
            gameSessionContainer.BonusesList[BonusType.Multiball] += 2;
            gameSessionContainer.BonusesList[BonusType.Lightning] += 2;
            gameSessionContainer.BonusesList[BonusType.ScoreBonus] += 2;
            break;
			case 6:
				Singleton<LifeController>.Instance.IncreaseLifeLimit(5);
				break;
        case 7: gameSessionContainer.BonusesList[BonusType.Multiball] += 15;
            gameSessionContainer.BonusesList[BonusType.Lightning] += 15;
            gameSessionContainer.BonusesList[BonusType.ScoreBonus] += 15; break;
        case 8: gameSessionContainer.BonusesList[BonusType.Multiball] += 1;
            gameSessionContainer.BonusesList[BonusType.Lightning] += 1;
            gameSessionContainer.BonusesList[BonusType.ScoreBonus] += 1; break;
		}
			if (UICompany.go != null && UICompany.go.GetComponent<UICompany>() != null)
				UICompany.go.GetComponent<UICompany>().updateTxt();
				
		// Re-opens payments and disables the raycaster on the last active panel, undoing the
		// enable done in BuyIap.
		_canbuy = true;
		
		Canvas shop = SingletonGameObject<PopUpManager>.Instance.LastActiveUIPannelRenderer;
	if (shop != null) {
		shop.GetComponent<GraphicRaycaster> ().enabled = false;
	}
	}
    /// <summary>
    /// Holds the delegate passed to the native pay call; minusCallback drops that reference.
    /// </summary>
    static Action<int> callBack;
    public static void minusCallback()
    {
        callBack = null;
    }

    /// <summary>
    /// Enables input on the last active panel, then starts a native payment only if none is
    /// pending, recording the purchase id for buyCallBack.
    /// </summary>
    void BuyIap (IAPServerPurchase data) 
	{
			Canvas shop = SingletonGameObject<PopUpManager>.Instance.LastActiveUIPannelRenderer;
		if (shop != null) 
		{
			shop.GetComponent<GraphicRaycaster> ().enabled = true;
		}
		
	    // Drops the last character of the formatted price and parses the rest as an integer, so
	    // "30X" gives 30; any other form makes int.Parse throw.
	    string str = data.FormatedPrice.Substring(0, data.FormatedPrice.Length - 1);

        if (_canbuy)
        {
            _canbuy = false;
            callBack = buyCallBack;
            _purchaseId = data.PurchaseID;
            nativeJNI.GetInstance().pay(data.PurchaseID, callBack);
            Umeng.GA.Buy(GlobalSetting.getIapByPurchaseID(data.PurchaseID), 1, GlobalSetting.getIapPricebyPurchaseID(data.PurchaseID));
        }

        // The price report runs whether or not a payment was started above.
        if (int.Parse(str) > 0)
	    {
            Umeng.GA.Pay(int.Parse(str), Umeng.GA.PaySource.baiduduoku, data.CapsReward);
            MonoBehaviour.print("付费："+ str+ "  瓶盖数量："+data.CapsReward);
	    }
	}
	
	/// <summary>
	/// Paid with in-game gold: with enough gold it shows a confirm popup listing the pack;
	/// otherwise it switches to tab 2.
	/// </summary>
	public void BuyBonus (BonusServerPurchase data) 
	{
		GameSessionDataContainer container = SingletonGameObject<Profile>.Instance.GameSessionContainer;
		if (container.Gold >= data.Price)
		{
			SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
			
			StringBuilder bonusText = new StringBuilder("promptToBuy".Translate());
			// Only bonuses with a positive count are listed; for example, {Multiball: 2,
			// Lightning: 0} adds one line with the translated Multiball name and 2.
			foreach (var item in data.Bonuses)
			{
				if (item.Value > 0)
				{
					bonusText.Append(string.Format("\n{0} : {1}", item.Key.ToString().Translate(), item.Value));
				}
			}
			if (data.IncreaseLifeLimit)
			{
				bonusText.Append("\n" + "promptIncreaseLife".Translate());
			}
			
			SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
			// Cancelling returns to the shop; gold is deducted only inside the confirm action, not
			// at the check above.
			SingletonGameObject<PopUpManager>.Instance.SetActiveTwoButtonsPopUp(bonusText.ToString(), ReturnToShop, () => 
				{	
				container.Gold -= data.Price;
				foreach(var item in data.Bonuses)
				{
					// Bonus types not already present in BonusesList are skipped.
					if (container.BonusesList.ContainsKey(item.Key))
					{
						container.BonusesList[item.Key] += item.Value;							
					}
				}
				
				Umeng.GA.Buy(GlobalSetting.getItemIdByPurchaseID(data.PurchaseID),1,data.Price);
				print("友盟道具统计：   ");
				print("道具id：  "+ GlobalSetting.getItemIdByPurchaseID(data.PurchaseID));
				print("道具价格：  "+data.Price);
				
				// Uses the pack's Life count as the increase when one is present, otherwise the
				// default IncreaseLifeLimit.
				if (data.IncreaseLifeLimit)
				{
				if (data.Bonuses.ContainsKey(BonusType.Life))
					Singleton<LifeController>.Instance.IncreaseLifeLimit(data.Bonuses[BonusType.Life]);
				else
					Singleton<LifeController>.Instance.IncreaseLifeLimit();
				}
				
				Singleton<EventsTrackersManager>.Instance.CallAnyBonusPurchaseMadeEvent(data);
				
				SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
				// The success popup's button refreshes the company text, the gold counter and the
				// HUD bonus counters before unpausing.
				SingletonGameObject<PopUpManager>.Instance.SetActiveOneButtonPopUp("bonusPurchaseSuccess".Translate(), 
				()=>
				{
					if (UICompany.go != null && UICompany.go.GetComponent<UICompany>() != null)
						UICompany.go.GetComponent<UICompany>().updateTxt();
					UpdateCounter();
					Canvas hudCanvas = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
					if (hudCanvas != null && hudCanvas.gameObject.GetComponentInChildren<UIBonuses>() != null)
					hudCanvas.gameObject.GetComponentInChildren<UIBonuses>().SetBonusCounterState();
					SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
					Singleton<PauseManager>.Instance.UnPauseGame();
				});
			});			
			print ("PurchaseID:" + data.PurchaseID + "Price:    " + data.Price + "   " + data.HotOfferID);
		}
		else
		{
			print ("PurchaseID:" + data.PurchaseID + "    " + data.ImageId + "    " + data.HotOfferID);
			OpenTab(2);
		}
	}
	
	/// <summary>
	/// Hides the current popup and shows the shop again; it serves as the cancel action of the
	/// bonus confirm.
	/// </summary>
	public static void ReturnToShop()
	{
		SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
		SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop);
	}

    /// <summary>
    /// Sets the ad type and the VidoeTpye preference to 2 before playing a weighted random ad.
    /// </summary>
    public static void ShowAd() {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
        SKGamehelp.m_adType = SKGamehelp.ADType.ADCups;
        PlayerPrefs.SetInt("VidoeTpye", 2);
        SKGamehelp.PlayVieoRandomADbyWeight();
    }

    public void InviteForFreeCapsHandler()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
        SingletonGameObject<WaitingScreenController>.Instance.Activate(OnWaitingScreenActivatedForInvatingFriends, 1);
    }

    private void OnWaitingScreenActivatedForInvatingFriends()
    {
    }

    /// <summary>
    /// Always tells the waiting screen one item has loaded; an invalid session shows the shop
    /// again.
    /// </summary>
    private void OnFacebookSessionCheckedForInvatingFriends(bool isSessionValid)
    {
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
        if (isSessionValid)
        {
        }
        else
        {
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop);
        }
    }

    /// <summary>
    /// Shows a success message with 10 formatted in. The 10 gold, the cleared invite flag and the
    /// tracking events are applied only when the popup's button is pressed.
    /// </summary>
    private void OnFriendsInvitedCallback()
    {
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
        string text = string.Format("freeCapsInviteFriendsSuccess".Translate(), 10);
        PopUpManager popupManager = SingletonGameObject<PopUpManager>.Instance;
        Action action = () =>
        {
            Profile profile = SingletonGameObject<Profile>.Instance;
            profile.GameSessionContainer.Gold += 10;
            profile.GetContainer<GameDataContainer>().IsInviteFriendsFreeCapsButtonActive = false;
            popupManager.SetActiveByType(PopUpManager.PopUpType.Shop);
            
            Singleton<IAPManager>.Instance.EventPurchasedSuccessfull.SafeInvoke(new StoreIAPInfo{Type = IAPInfo.IAPType.FreeCaps});
            popupManager.HideCurrentIfActive();
            UICompany.UpdateScreen(false);
            SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = false;
            Singleton<EventsTrackersManager>.Instance.CallAnyFreePurchaseMadeEvent("facebookInvite");
        };
        popupManager.SetActiveOneButtonPopUp(text, action);
    }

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
    
    /// <summary>
    /// Shows the shop popup and starts the tutorial on its UIShopPopup component.
    /// </summary>
    public static void StartTutorial()
    {
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop);
        UIShopPopup shop = SingletonGameObject<PopUpManager>.Instance.GetPopUpRendererByType(PopUpManager.PopUpType.Shop).GetComponent<UIShopPopup>();
        shop.TempStartTutorial();
    }
    
    /// <summary>
    /// Opens tab 3, locks tab switching and the close button, and spawns the tutorial character;
    /// EndTutorial undoes all of this.
    /// </summary>
    public void TempStartTutorial()
    {
        OpenTab(3);
        SetTutorialState(true);
        _tutorialSamGO = Instantiate(_samTutorial) as GameObject;
        var sam = _tutorialSamGO.GetComponent<UITutorialSam>();
        sam.ShowShopText();
    } 
        
    public void EndTutorial()
    {
        Destroy(_tutorialSamGO);
        SetTutorialState(false);
        EventShopTutorialClosed.Invoke();
    }
    
    private void SetTutorialState(bool tutorial)
    {
        // While the tutorial runs, only the Tutorial free button can be active.
        _shopToggler.Enabled = !tutorial;
        _closeButton.gameObject.SetActive(!tutorial);
        UpdateFreeButtonsView(tutorial);
    }
    
    /// <summary>
    /// Grants the tutorial reward only when the current level is the Minefield tutorial level;
    /// otherwise it shows a failure popup that unpauses the game when closed.
    /// </summary>
    private void FreeCapsTutorialHandler()
    {
        SingletonGameObject<UIHUDManager>.Instance.SetActiveTutorialButton(false);
		GameSessionDataContainer container = SingletonGameObject<Profile>.Instance.GameSessionContainer;
		var currentLevel = container.CurrentLevel;
		if (currentLevel == null || currentLevel.LevelSettings.Number != SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonusType(BonusType.Minefield))
        {
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
            SingletonGameObject<PopUpManager>.Instance.SetActiveOneButtonPopUp("freeCapsTotoialFailed".Translate(),
                () =>
                {
                    SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
                    Singleton<PauseManager>.Instance.UnPauseGame(); 
                });
            return;
        }
        
        // Clears the button flag, adds 20 gold and records the tutorial as done, saving before the
        // tutorial is torn down.
        Profile profile = SingletonGameObject<Profile>.Instance;
        profile.GameDataContainer.IsTutorialFreeCapsButtonActive = false;
        profile.GameSessionContainer.Gold += 20;
		
        profile.GameSessionContainer.LastCompletedTutoroal = profile.GameSessionContainer.LastPassedLevel;
        profile.Save();
        Singleton<EventsTrackersManager>.Instance.CallTutorialFinishedPurchased();
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
		EndTutorial();
        Singleton<PauseManager>.Instance.UnPauseGame(); 
    }
    
    /// <summary>
    /// Refreshes the free buttons outside tutorial mode and every bonus button; the IAP tab is
    /// optional.
    /// </summary>
    public void UpdateView()
    {
        UpdateFreeButtonsView(false);
        _bonusShopTab.ScrollGrid.Childrens.ForEach(c => { c.UpdateView(); });
        if (_iapShopTab == null)
            return;
        _iapShopTab.ScrollGrid.Childrens.ForEach(c => { c.UpdateView(); });
    }
    

    public void UpdateFreeButtonsView(bool tutorial = false)
    {
        if (_freeShopTab == null)
            return;

        // Only children that are UIFreePurchaseButton are updated; others are skipped.
        foreach (var item in _freeShopTab.ScrollGrid.Childrens)
        {
            UIFreePurchaseButton fpb = item as UIFreePurchaseButton;
            if (fpb != null)
            {
                fpb.CanGet = GetButtonState(fpb.ButtonType, tutorial);
            }
        }
    }

    /// <summary>
    /// In tutorial mode only the Tutorial type can be enabled. Otherwise each type reads its own
    /// flag, Invite needs KEY_CUPS_TIMES above zero, and any other type is enabled.
    /// </summary>
    private bool GetButtonState(FreePurchaseInfo.FreeButtonType type, bool tutorial)
    {
        GameDataContainer container = SingletonGameObject<Profile>.Instance.GameDataContainer;
        if (tutorial)
        {
            switch (type)
            {
            case FreePurchaseInfo.FreeButtonType.Tutorial:
                return container.IsTutorialFreeCapsButtonActive;
            }
            return false;
        }

        switch (type)
        {
        case FreePurchaseInfo.FreeButtonType.Tutorial:
            return container.IsTutorialFreeCapsButtonActive;
        case FreePurchaseInfo.FreeButtonType.Like:
            return container.IsLikeFreeCapsButtonActive;
        case FreePurchaseInfo.FreeButtonType.Invite:
			int count = PlayerPrefs.GetInt("KEY_CUPS_TIMES");
			if (count <= 0)
            return false;
			else
			return true;
        default:
            return true;
        }
    }
    
    /// <summary>
    /// Animates the counter from its current value to the current gold.
    /// </summary>
    private void UpdateCounter()
    {
        _counter.StartCounter(SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold);
    }
    
    /// <summary>
    /// Handler for gold changes that starts the animation from the old amount, for example from 100
    /// to 120.
    /// </summary>
    private void SetCounter(int prevCount, int nextCount)
    {
        _counter.StartedValue = prevCount;
        _counter.StartCounter(nextCount);
    }
    
    /// <summary>
    /// Set only after a successful load; OnEnable uses it to choose between loading and refreshing.
    /// </summary>
    public bool Inited { get; private set; }
    
    #endregion
}
