/*
 * Runs a pick-one-package bonus game: the player taps a package and gets a prize rolled from the
 * balance data's weighted options, then every package reveals a freshly rolled prize. OnEnable
 * resets the round, ChoosePackage awards the prize and saves the profile, and ShowOther reveals
 * the rest a second later. OnGameButtonClicked records the time and closes the popup. _opened
 * allows one pick per enable, and packages call back here through their OnClick.
 */
using System.Linq;
using System;
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using UnityEngine.UI;


public class UIBonusGamePopUp : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _bonusesViews;

    [SerializeField] private GameObject _closeButton;
    [SerializeField] private GameObject _closeButtonOnPack;


    [SerializeField]
    private GameObject[] _viewsToHide;

    BonusGameDataBalanceContainer _bonusesInfo;
    UIPackage[] _allPacks;
    private bool _opened;

    void OnEnable()
    {
        // The package list and balance container are looked up on the first enable only and reused
        // afterwards, so packages added later are not found.
        if (_allPacks == null)
        {
            _allPacks = transform.GetComponentsInChildren<UIPackage>();
        }
        if (_bonusesInfo == null)
        {
            _bonusesInfo = SingletonGameObject<Balance>.Instance.GetContainer<BonusGameDataBalanceContainer>();
        }
        _opened = false;
        _closeButton.SetActive(false);
        _closeButtonOnPack.SetActive(false);
        foreach (var view in _viewsToHide)
        {
            view.SetActive(true);
        }
        foreach (var pack in _allPacks)
        {
            pack.Close();
        }
    }
    public void ChoosePackage(GameObject choosed)
    {
        if (_opened)
        {
            return;
        }
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.daily_loot);
        _opened = true;
        _closeButtonOnPack.transform.localPosition = choosed.transform.localPosition;
        var prize = GenPrize();
        // ShowPrize marks the chosen package opened, so the ShowOther pass a second later leaves
        // it alone and only the other packages get prizes unrelated to the award.
        choosed.GetComponent<UIPackage>().ChoosePrize();
        choosed.GetComponent<UIPackage>().ShowPrize(GenViewForPrize(prize), true);
        foreach (var  pack in _allPacks)
        {
            pack.SetInactive();
        }
        SingletonGameObject<DelaysManager>.Instance.ScheduleAction(ShowOther, 1.0f);

        var gameSessionData = SingletonGameObject<Profile>.Instance.GameSessionContainer;
        // The hammer and bomb prizes go to the bonuses of those names.
        switch (prize.Type)
        {
            case BonusGamePrizeOption.PrizeType.Gold:
                gameSessionData.Gold += prize.Count;
                break;
            case BonusGamePrizeOption.PrizeType.Heart:
                // Hearts are granted one AddLife(1) call per unit, e.g. a count of 3 makes three
                // calls.
                for (int i = 0; i < prize.Count; i++)
                {
                    Singleton<LifeController>.Instance.AddLife(1);
                }
                break;
            case BonusGamePrizeOption.PrizeType.RandomBonus:
                gameSessionData.BonusesList[BonusType.Hammer] += prize.Count;
                break;
            case BonusGamePrizeOption.PrizeType.Hammer:
                gameSessionData.BonusesList[BonusType.Hammer] += prize.Count;
                break;
            case BonusGamePrizeOption.PrizeType.Bombs:
                gameSessionData.BonusesList[BonusType.Bomb] += prize.Count;
                break;
            default:
                Assert.Log("You won something Wrong: " + prize);
                break;
        }
        SingletonGameObject<Profile>.Instance.Save();

        foreach (var view in _viewsToHide)
        {
            view.SetActive(false);
        }
    }

    public void ShowOther()
    {
        foreach (var pack in _allPacks)
        {
            pack.ShowPrize(GenViewForPrize(GenPrize()));
        }
        SingletonGameObject<DelaysManager>.Instance.ScheduleAction(
            () =>
            {
                _closeButton.SetActive(true);
                _closeButtonOnPack.SetActive(true);
            }, 0.5f);
    }

    protected BonusGamePrizeOption GenPrize()
    {
        float chance = UnityEngine.Random.Range(0, 100f);
        // Subtracts each option's Chance in order from a roll between 0 and 100 and takes the
        // first option that brings it to zero or below; the last option matches anyway. E.g.
        // chances 50, 30, 20 and roll 65: 65-50=15, then 15-30=-15, so the second option wins. An
        // empty array gives null.
        return _bonusesInfo.PrizeOptionsData.Where((t, i) => ((chance -= t.Chance) <= 0) || i >= _bonusesInfo.PrizeOptionsData.Length - 1).FirstOrDefault();
    }

    protected GameObject GenViewForPrize(BonusGamePrizeOption prize)
    {
        if (prize == null)
        {
            return null;
        }
        // Views are indexed by the prize type's integer value, so _bonusesViews must follow
        // PrizeType order, and a type past the end gets no view. The shared template itself is
        // returned with its Count text rewritten, e.g. Gold 50 gives +50 and Hammer 2 gives 2.
        var toUse = (int)prize.Type < _bonusesViews.Length ? _bonusesViews[(int) prize.Type] : null;
        if (toUse != null)
        {
            Text count;
            if ((count = toUse.transform.FindChild("Count").GetComponent<Text>()) != null)
            {
                string sign = String.Empty;
                if(prize.Type == BonusGamePrizeOption.PrizeType.Heart || prize.Type == BonusGamePrizeOption.PrizeType.Gold)
                {
                    sign = "+";
                }
                count.text = sign + prize.Count;
            }
        }
        return toUse;
    }

    public void OnGameButtonClicked()
    {
        SaveMiniGameTimeData();
        Singleton<EventsTrackersManager>.Instance.CallDailyBonusAquired();
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
    }

    public void SaveMiniGameTimeData()
    {
        // Stores local time through DateTime.Now; the profile is not saved here.
        SingletonGameObject<Profile>.Instance.GameDataContainer.LastStartBonusGameDateTime = DateTime.Now;
    }
}
