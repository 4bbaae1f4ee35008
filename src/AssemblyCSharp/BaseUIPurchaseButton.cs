/*
 * Shared base for shop purchase buttons. Init switches the button between two looks: a life-limit
 * look with its own background, the extra-life label and the current maximum lives, or a default
 * look that passes the hot-offer data to the cloud instead. Subclasses call this Init first, add
 * their own steps and supply the click handling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    public abstract class BaseUIPurchaseButton : MonoBehaviour
    {
        [SerializeField] protected Image _background;

        [SerializeField] protected UIButtonCloud _cloud;

        [SerializeField] protected Sprite _increaseLifeBack;

        [SerializeField] protected Text _currentLifeCounter;

        [SerializeField] protected GameObject _additionalLifeLabel;

        [SerializeField] protected Sprite _defaultBack;

        public virtual void Init(BaseServerPurchase purchaseInfo)
        {
            // In the life-limit branch the cloud is never initialized. The counter shows the
            // current MaxLifesCount, not a value taken from the purchase.
            if (purchaseInfo.IncreaseLifeLimit)
            {
                _background.sprite = _increaseLifeBack;
                _additionalLifeLabel.SetActive(true);
                _currentLifeCounter.text = Singleton<LifeController>.Instance.MaxLifesCount.ToString();
            }
            else
            {
                _background.sprite = _defaultBack;
                _additionalLifeLabel.SetActive(false);
                _cloud.Init(purchaseInfo.HotOfferID, purchaseInfo.HotOfferText);
            }
        }

        public abstract void ButtonClicked();

        public virtual void UpdateView()
        {
            _currentLifeCounter.text = Singleton<LifeController>.Instance.MaxLifesCount.ToString();
        }
    }
}
