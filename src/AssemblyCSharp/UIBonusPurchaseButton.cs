/*
 * Purchase button for bonus packs. Init shows the pack's reward layer and price and then runs
 * three steps in a set order: UpdateButtonState locks by level, ChangeLabelByID overwrites texts
 * for purchase IDs 7, 8 and 12, and ChangeLabelByUmeng may replace their price from online config.
 * A click on IDs 7, 8 or 12 starts a native payment whose result reaches buyCallBack. Any other ID
 * raises EventTryToBuyBonus if the button is unlocked. UpdateView reruns the same steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Assets.Scripts.GameLogic.Utils;

namespace AssemblyCSharp
{
    [Serializable]
    public class UIBonusPurchaseButton : BaseUIPurchaseButton
    {
        /// <summary>
        /// Static, so one pending native payment blocks every bonus button. It is set false when
        /// pay starts and set true again only at the end of a non-zero buyCallBack here.
        /// </summary>
        public static bool _canbuy = true;
        public static event Action<BonusServerPurchase> EventTryToBuyBonus;

        private BonusServerPurchase _data;
        [SerializeField] private Text _infoText;
        [SerializeField] private Text _priceLabel;
        [SerializeField] private Text _LifeLabel;
        [SerializeField] private List<UIButtonLayer> _layers;
        [SerializeField] private Image _caps;
        [SerializeField] private Button _iButton;
        /// <summary>
        /// Native product number chosen in ButtonClicked and read back in buyCallBack, so each
        /// button grants what it asked for.
        /// </summary>
        private int _purchaseId;

        /// <summary>
        /// Static holder of the delegate handed to the native pay call. Each new payment replaces
        /// it, and minusCallback clears it.
        /// </summary>
        private static Action<int> callBack;

        [SerializeField]
        private Color _activeColor;
        [SerializeField]
        private Color _inactiveColor;

        private bool _canGet;

        private string umeng_string = "ButtonID";

        public BonusServerPurchase Data
        {
            get { return _data; }
        }

        public bool CanGet
        {
            get { return _canGet; }
            // The price or locked text is rewritten only when the value changes. The two label
            // steps run on every set, though, so for IDs 7, 8 and 12 they overwrite that text at
            // once.
            set
            {
                if (CanGet != value)
                {
                    _canGet = value;
                    _priceLabel.text = value ? _data.Price.ToString() : "未解锁";
                }
                ChangeLabelByID();
                ChangeLabelByUmeng();
            }
        }

        public override void Init(BaseServerPurchase purchaseInfo)
        {
            base.Init(purchaseInfo);

            BonusServerPurchase bonusPurchase = purchaseInfo as BonusServerPurchase;
            if (bonusPurchase != null)
            {
                foreach (UIButtonLayer layer in _layers)
                    layer.gameObject.SetActive(false);

                _data = bonusPurchase;
                _priceLabel.text = _data.Price.ToString();

                // ImageId 4 uses a single reward carrying only the BallGun count. Other IDs list
                // up to three bonuses with positive counts.
                List<BonusReward> rewards = _data.ImageId == 4
                    ? GenerateSamBonusData(_data.Bonuses)
                    : GenerateBonusData(_data.Bonuses);

                _iButton.gameObject.SetActive(_data.Description != null);
                // ImageId is 1-based, so 1 picks the first layer. It must lie between 1 and the
                // number of layers, or the index throws.
                _layers[_data.ImageId - 1].gameObject.SetActive(true);
                _layers[_data.ImageId - 1].Init(rewards);
                _LifeLabel.text = "5";
            }

            // These steps run even when purchaseInfo is not a BonusServerPurchase. They read
            // _data, so they need a bonus purchase from this Init or an earlier one.
            ChangeLabelByID();
            ChangeLabelByUmeng();
            UpdateButtonState();
        }

        private List<BonusReward> GenerateBonusData(Dictionary<BonusType, int> bonuses)
        {
            var rewards = new List<BonusReward>();
            foreach (KeyValuePair<BonusType, int> bonus in bonuses)
            {
                // Rewards follow the dictionary's enumeration order, and once three are taken the
                // rest are skipped. For example, {BallGun:0, Minefield:3, MagicEraser:1} gives two
                // rewards.
                if (rewards.Count < 3 && bonus.Value > 0)
                    rewards.Add(new BonusReward(bonus.Key, bonus.Value));
            }
            return rewards;
        }

        private List<BonusReward> GenerateSamBonusData(Dictionary<BonusType, int> bonuses)
        {
            // BallGun must be a key, or the indexer throws KeyNotFoundException.
            return new List<BonusReward> { new BonusReward { Count = bonuses[BonusType.BallGun] } };
        }

        public static void minusCallback()
        {
            callBack = null;
        }

        /// <summary>
        /// A result of 0 returns before any grant, refresh or change to _canbuy. Otherwise the
        /// grant depends on _purchaseId: 5 adds 2 of each of the three bonuses, 6 raises the life
        /// limit by 5, and 7 adds 15 of each. It then refreshes the game HUD bonus counters if a
        /// UIBonuses child exists, updates the UICompany text and unlocks _canbuy.
        /// </summary>
        private void buyCallBack(int result)
        {
            if (result == 0)
            {
                return;
            }

            var profileData = SingletonGameObject<Profile>.Instance.GameSessionContainer;
            switch (_purchaseId)
            {
                case 5:
                    profileData.BonusesList[BonusType.BallGun] += 2;
                    profileData.BonusesList[BonusType.Minefield] += 2;
                    profileData.BonusesList[BonusType.MagicEraser] += 2;
                    break;

                case 6:
                    Singleton<LifeController>.Instance.IncreaseLifeLimit(5);
                    break;

                case 7:
                    profileData.BonusesList[BonusType.BallGun] += 15;
                    profileData.BonusesList[BonusType.Minefield] += 15;
                    profileData.BonusesList[BonusType.MagicEraser] += 15;
                    break;
            }

            var hudPanelRenderer = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);

            if (hudPanelRenderer.gameObject.GetComponentInChildren<UIBonuses>() != null)
            {
                hudPanelRenderer.gameObject.GetComponentInChildren<UIBonuses>().SetBonusCounterState();
            }

            UICompany.go.GetComponent<UICompany>().updateTxt();

            _canbuy = true;
        }

        public override void ButtonClicked()
        {
            Umeng.Analytics.UpdateOnlineConfig();
            string ui = Umeng.Analytics.GetConfigParamForKey(umeng_string);
            // Purchase IDs map to native product numbers: 7 to 5, 8 to 6 and 12 to 7. A click
            // while a payment is pending only sets _purchaseId and starts nothing.
            switch (_data.PurchaseID)
            {
                case 7:
                    _purchaseId = 5;
                    if (_canbuy)
                    {
                        _canbuy = false;
                        callBack = new Action<int>(buyCallBack);
                        nativeJNI.GetInstance().pay(_purchaseId, callBack);
                    }
                    break;
                case 8:
                    _purchaseId = 6;
                    if (_canbuy)
                    {
                        _canbuy = false;
                        callBack = new Action<int>(buyCallBack);
                        nativeJNI.GetInstance().pay(_purchaseId, callBack);
                    }
                    break;
                case 12:
                    _purchaseId = 7;
                    if (_canbuy)
                    {
                        _canbuy = false;
                        callBack = new Action<int>(buyCallBack);
                        nativeJNI.GetInstance().pay(_purchaseId, callBack);
                    }
                    break;
                default:
                    TryToBuy();
                    break;
            }
        }

        /// <summary>
        /// Replaces the current pop-up with a one-button message holding the description; its
        /// button goes back to the shop through ReturnToShop.
        /// </summary>
        public void InfoButtonClicked()
        {
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

            SingletonGameObject<PopUpManager>.Instance.SetActiveOneButtonPopUp(_data.Description, ReturnToShop);
        }

        private void TryToBuy()
        {
            if (CanGet)
            {
                EventTryToBuyBonus.SafeInvoke(_data);
            }
        }

        private void ReturnToShop()
        {
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop);
        }

        /// <summary>
        /// The button starts unlocked, and each bonus in the pack can lock it: BallGun needs a
        /// level above 15, Minefield above 5 and MagicEraser above 10. For example, a pack with
        /// Minefield and MagicEraser at level 8 is locked by MagicEraser. All three keys must exist
        /// in Bonuses.
        /// </summary>
        private void UpdateButtonState()
        {
            CanGet = true;

            int currentLevel;

            if (_data.Bonuses[BonusType.BallGun] > 0)
            {
                currentLevel = SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber;
                if (currentLevel <= 15)
                    CanGet = false;
            }

            if (_data.Bonuses[BonusType.Minefield] > 0)
            {
                currentLevel = SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber;
                if (currentLevel <= 5)
                    CanGet = false;
            }

            if (_data.Bonuses[BonusType.MagicEraser] > 0)
            {
                currentLevel = SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber;
                if (currentLevel <= 10)
                    CanGet = false;
            }
        }

        /// <summary>
        /// When the online ButtonID value is "2", the price of IDs 7, 8 and 12 becomes a fixed
        /// text. This overrides ChangeLabelByID, which is why it runs after that method.
        /// </summary>
        private void ChangeLabelByUmeng()
        {
            Umeng.Analytics.UpdateOnlineConfig();
            string ui = Umeng.Analytics.GetConfigParamForKey(umeng_string);
            if (ui == "2")
            {
                if (_data.PurchaseID == 7 || _data.PurchaseID == 8 || _data.PurchaseID == 12)
                {
                    _priceLabel.text = "立即领取";
                }
            }
        }

        /// <summary>
        /// IDs 7, 8 and 12 get a fixed title, a fixed yuan price moved to (-10, 5) and a hidden
        /// caps icon. Other IDs clear the title and show the caps icon, keeping whatever price text
        /// is already set.
        /// </summary>
        private void ChangeLabelByID()
        {
            switch (_data.PurchaseID)
            {
                case 7:
                    _infoText.text = "强力冲星";
                    _priceLabel.text = "2 元购买";
                    _priceLabel.transform.localPosition = new Vector2(-10, 5);
                    _caps.gameObject.SetActive(false);
                    break;
                case 8:
                    _infoText.text = "活力无限";
                    _priceLabel.text = "6 元购买";
                    _priceLabel.transform.localPosition = new Vector2(-10, 5);
                    _caps.gameObject.SetActive(false);
                    break;
                case 12:
                    _infoText.text = "轻松畅玩";
                    _priceLabel.text = "12 元购买";
                    _priceLabel.transform.localPosition = new Vector2(-10, 5);
                    _caps.gameObject.SetActive(false);
                    break;
                default:
                    _infoText.text = string.Empty;
                    _caps.gameObject.SetActive(true);
                    break;
            }
        }

        public override void UpdateView()
        {
            base.UpdateView();
            UpdateButtonState();
            ChangeLabelByID();
            ChangeLabelByUmeng();
        }
    }
}
