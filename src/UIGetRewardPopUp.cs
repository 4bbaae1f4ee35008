/*
 * Offers a randomly chosen star bonus each time it is shown, and grants it on close. OnEnable
 * draws a bonus type weighted by the chance list in the balance data, and shows its sprite and
 * texts. OnCloseButtonClicked reports the price of the bonus step, counts the step, adds the
 * bonus, hides the popup and refreshes the leaderboard button on the Company panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Assets.Scripts.GameLogic.Utils;

[Serializable]
public class UIGetRewardPopUp : MonoBehaviour
{
    /// <summary>
    /// Chosen in OnEnable and granted in OnCloseButtonClicked, so the close handler adds the bonus
    /// that was displayed.
    /// </summary>
    private BonusType _bonusType;
    [SerializeField]
    private Text _title;
    [SerializeField]
    private Text _description;
    [SerializeField]
    private Image _bonusImage;
    [SerializeField]
    private List<Sprite> _bonuses;
    [SerializeField]
    private UIStarsBonusCounter _starsCounter;

    void OnEnable()
    {
        BonusPriceDataBalanceContainer container = SingletonGameObject<Balance>.Instance.GetContainer<BonusPriceDataBalanceContainer>(); 
        List<int> chanceList = container.BonusStarChancesList;
        int type;
        int chance;

        // Draws a random type and a roll from 0 to 100, and retries until the roll is below that
        // type's chance. Example: a chance of 30 rejects a roll of 45 and accepts a roll of 12, so
        // types with higher chances are picked more often.
        do
        {
            type = (int)DRALAVELUtils.GetRandomEnumItem<BonusType>();
            chance = (int)((UnityEngine.Random.value) * 100);
        }
        while (chanceList[type] <= chance);

        this._bonusType = (BonusType)type;
        SetBonus((int)this._bonusType);

        _title.text = "take_revard".Translate();

        _description.text = "take_revard_description".Translate();

        _starsCounter.UpdateView();
    }

    /// <summary>
    /// The bonus value is used as an index, so _bonuses must list sprites in the enum's numeric
    /// order.
    /// </summary>
    public void SetBonus(int bonus)
    {
        _bonusImage.sprite = _bonuses[bonus];
    }

    public void OnCloseButtonClicked()
    {
        GameSessionDataContainer gameSession = SingletonGameObject<Profile>.Instance.GameSessionContainer;
        BonusPriceDataBalanceContainer container = 
            SingletonGameObject<Balance>.Instance.GetContainer<BonusPriceDataBalanceContainer>();

        //Отсылка аналитики о покупке бонуса звезд
        Singleton<EventsTrackersManager>.Instance.
            CallStarsBonusAquiredEvent(container.StarBonusPricesList[gameSession.LastUsedStarBonus]);

        //Зачисление бонуса и наблюдение
        gameSession.LastUsedStarBonus++;
        // The price sent above is read before the step counter is raised. With LastUsedStarBonus
        // at 0, the event reports StarBonusPricesList[0], and the counter then becomes 1.
        gameSession.BonusesList[_bonusType]++;

        _starsCounter.UpdateView();

        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

        //Обновление пути счетчика
        SingletonGameObject<UIFrontendManager>.Instance.GetPanelByType(UIFrontendManager.FrontendPanelType.Company)
            .gameObject.transform.FindChild("LeaderboardsButton").gameObject.GetComponent<UILeaderboardButton>()
            .UpdateView(gameSession.LastUsedStarBonus);   // 更新排行榜数量
    }
}
