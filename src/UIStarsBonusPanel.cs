/*
 * On every enable, picks translated title and description texts by whether every star bonus has
 * been used, i.e. whether LastUsedStarBonus has reached the length of the price list, then
 * refreshes the embedded counter.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIStarsBonusPanel : MonoBehaviour
{
    [SerializeField]
    private Text _description;
    [SerializeField]
    private Text _title;
    [SerializeField]
    private UIStarsBonusCounter _counter;

    private void OnEnable()
    {
        ChooseState();
        _counter.UpdateView();
    }

    private void ChooseState()
    {
        GameSessionDataContainer sessionContainer = SingletonGameObject<Profile>.Instance.GameSessionContainer;
        BonusPriceDataBalanceContainer balanceContainer = SingletonGameObject<Balance>.Instance.GetContainer<BonusPriceDataBalanceContainer>();

        // E.g. with 4 prices, values of 4 and above select the all-collected texts and hide the
        // counter, and values below 4 select the get-more texts.
        if(sessionContainer.LastUsedStarBonus >= balanceContainer.StarBonusPricesList.Count)
        {
            Title = "all_stars_getted_title".Translate();
            Description = "all_stars_getted_description".Translate();
            _counter.gameObject.SetActive(false);
        }
        else
        {
            Title = "get_more_stars_title".Translate();
            Description = "get_more_stars_description".Translate();
        }
    }

    public void OnGetBonusClicked()
    {
        
        // Claiming only closes the current popup; nothing here grants stars or a bonus.
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
    }

    public string Title
    {
        get
        {
            return _title.text;
        }
        private set
        {
            _title.text = value;
        }
    }

    public string Description
    {
        get
        {
            return _description.text;
        }
        private set
        {
            _description.text = value;
        }
    }

}
