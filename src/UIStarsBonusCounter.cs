/*
 * Shows current stars against the star price of the next unused bonus, taken from the balance's
 * price list at index LastUsedStarBonus.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIStarsBonusCounter : MonoBehaviour
{
	private  Text _Splitter;
    [SerializeField]
    private Text _currentStarsCounter;
    [SerializeField]
    private Text _targetStarsCounter;

    private int _currentStarsCount;
    private int _targetStarsCount;

    public void UpdateView()
    {
        GameSessionDataContainer sessionContainer = SingletonGameObject<Profile>.Instance.GameSessionContainer;
        BonusPriceDataBalanceContainer balanceContainer = SingletonGameObject<Balance>.Instance.GetContainer<BonusPriceDataBalanceContainer>();

        _currentStarsCount = sessionContainer.Stars;
        // Past the end of the list the target keeps its previous value, which is 0 on the first
        // call.
        if(sessionContainer.LastUsedStarBonus < balanceContainer.StarBonusPricesList.Count)
            _targetStarsCount = balanceContainer.StarBonusPricesList[sessionContainer.LastUsedStarBonus];

        _currentStarsCounter.text = _currentStarsCount.ToString();
        _targetStarsCounter.text = _targetStarsCount.ToString();

		// On the first call only, the child Text named "Splitter" is found and its font is loaded
		// from Resources; such a child must exist.
		if( _Splitter == null){
			Text[] _text = this.GetComponentsInChildren<Text>();
			foreach(Text item in _text){
				if(item.name == "Splitter"){
					_Splitter = item;
					break;
				}
			}
			_Splitter.font =  Resources.Load<Font>("Fonts/pangwanjianti");
		}
    }
}
