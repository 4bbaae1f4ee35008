/*
 * Purchase button for in-app purchases. Init applies the base look and then, for an
 * IAPServerPurchase, shows the reward count and a price text. A click raises the static
 * EventTryToBuyIAP with that purchase, for listeners to handle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace AssemblyCSharp
{
    [Serializable]
    public class UIAPurchaseButton : BaseUIPurchaseButton
    {
        public static event Action<IAPServerPurchase> EventTryToBuyIAP;
        [SerializeField] private Text _rewardTitle;
        [SerializeField] private Text _priceTitle;
        [SerializeField] private List<Sprite> _spritesList;
        [SerializeField] private Image _rewardIco;
        [SerializeField] private Image _offerIcon;

        public string RewardTitle
        {
            get { return _rewardTitle.text; }
            private set { _rewardTitle.text = value; }
        }

        public string PriceTitle
        {
            get { return _priceTitle.text; }
            private set { _priceTitle.text = value; }
        }

        private IAPServerPurchase _data;
        
        public override void Init(BaseServerPurchase purchaseInfo)
        {
            // Init turns animation on the UIButtonDecor back on each time; the GetComponent call
            // needs that component on the same object.
            gameObject.GetComponent<UIButtonDecor>()._disableAnimation = false;
            base.Init(purchaseInfo);

            IAPServerPurchase iapPurchase = purchaseInfo as IAPServerPurchase;
            // Any other purchase type leaves _data, both titles and the offer icon as they were.
            if (iapPurchase != null)
            {
                _data = iapPurchase;

                RewardTitle = _data.CapsReward.ToString();

                // When the price equals this fixed text, a fixed yuan price is picked from the
                // reward count: for example, 45 caps gives "4 元". Counts other than 20, 45, 100
                // and 180 keep the text. The write goes into the purchase object itself, so later
                // readers of FormatedPrice see the new value.
                if (_data.FormatedPrice == "免费奖励！")
                {
                        switch (_data.CapsReward)
                        {
                            case 20:
                            _data.FormatedPrice = "2 元";
                                break;
                            case 45:
                            _data.FormatedPrice = "4 元";
                                break;
                            case 100:
                            _data.FormatedPrice = "8 元";
                                break;
                            case 180:
                            _data.FormatedPrice = "12 元";
                                break;
                        }

                }
				if(_offerIcon)
				{
					_offerIcon.gameObject.SetActive(false);
				}

				// The shown price is the possibly replaced FormatedPrice followed by a fixed
				// suffix.
				PriceTitle = _data.FormatedPrice + "购买";
            }
        }
        
        public override void ButtonClicked()
        {
            EventTryToBuyIAP.SafeInvoke(_data);
        }
    }
}
