/*
 * Shows the player's star count. When the stars reach the price at the given index of the
 * balance's star bonus list, it turns on a blink animation and a reward marker. A click opens the
 * reward popup or the star bonus popup, according to the state computed by the last UpdateView.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UILeaderboardButton : MonoBehaviour
{
    [SerializeField]
    private Text _currentStarsCounter;
    [SerializeField]
    private Animation _blinkAnimation;
    [SerializeField]
    private GameObject _blinkReward;

    private int _currentStarsCount;
    private int _targetStarsCount;
    private bool _isCanGet = false;

    /// <summary>
    /// Past the last star price the reward shows as unavailable.
    /// </summary>
    public void UpdateView(int bonusStarsPriceNumber)
    {
        BonusPriceDataBalanceContainer balanceContainer = SingletonGameObject<Balance>.Instance.GetContainer<BonusPriceDataBalanceContainer>();

        _currentStarsCount = SingletonGameObject<Profile>.Instance.GameSessionContainer.Stars;
        _isCanGet = false;
        // E.g. with three prices, index 3 fails this check and leaves _isCanGet false; 12 stars
        // against a price of 10 gives true.
        if(balanceContainer.StarBonusPricesList.Count > bonusStarsPriceNumber)
        {
            _targetStarsCount = balanceContainer.StarBonusPricesList[bonusStarsPriceNumber];
            _isCanGet = _currentStarsCount >= _targetStarsCount;
        }


        _currentStarsCounter.text = _currentStarsCount.ToString();
        _blinkAnimation.enabled = _isCanGet;
        _blinkReward.SetActive(_isCanGet);
    }

    /// <summary>
    /// A reward ready opens GetReward, otherwise BonusStar.
    /// </summary>
    public void OnClicked() {
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(_isCanGet ? PopUpManager.PopUpType.GetReward : PopUpManager.PopUpType.BonusStar, true);
        Debug.Log("Curent Starts2" + _isCanGet);
    }
}
