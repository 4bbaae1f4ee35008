/*
 * Looks up tutorial entries in a serialized list, by key or by level, and maps bonus types to the
 * level of their tutorial. Each lookup scans the list in order and returns the first match. A miss
 * returns _empty, whose Level Init sets to -1, so callers test for -1. The two bonus mappings
 * differ only for MagicEraser: GetLevelByBonus returns 10 directly, while GetLevelByBonusType
 * looks up the Lastic entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialConfig : SingletonGameObject<TutorialConfig>
{
    [SerializeField]
    private List<TutorialInfo> _list;

    private TutorialInfo _empty;

    public TutorialInfo GetInfoByKey(TutorialKey key)
    {
        foreach (var tutorialInfo in _list)
        {
            if (tutorialInfo.Key == key)
            {
                return tutorialInfo;
            }
        }
        return _empty;
    }

    public TutorialInfo GetInfoByLevel(int level)
    {
        foreach (var tutorialInfo in _list)
        {
            if (tutorialInfo.Level == level)
                return tutorialInfo;
        }
        return _empty;
    }

    public int GetLevelByBonus(Assets.Scripts.GameLogic.Utils.BonusType type)
    {
        // A bonus type that no case handles keeps this BallGun default.
        var key = TutorialKey.BallGun;
        switch (type)
        {
            case Assets.Scripts.GameLogic.Utils.BonusType.BallGun: key = TutorialKey.BallGun; break;
            case Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser: return 10;
            case Assets.Scripts.GameLogic.Utils.BonusType.Minefield: key = TutorialKey.Mines; break;
        }
            
        foreach (var tutorialInfo in _list)
        {
            if (tutorialInfo.Key == key)
                return tutorialInfo.Level;
        }
        // -1 means no entry uses the key, which matches the miss value of the other lookups.
        return -1;
    }

    public int GetLevelByBonusType(Assets.Scripts.GameLogic.Utils.BonusType type)
    {
        TutorialKey key = TutorialKey.BallGun;
        switch (type)
        {
            case Assets.Scripts.GameLogic.Utils.BonusType.BallGun: key = TutorialKey.BallGun; break;
            case Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser: key = TutorialKey.Lastic; break;
            case Assets.Scripts.GameLogic.Utils.BonusType.Minefield: key = TutorialKey.Mines; break;
        }

        foreach (var tutorialInfo in _list)
        {
            if (tutorialInfo.Key == key)
                return tutorialInfo.Level;
        }
        return -1;
    }

    /// <summary>
    /// Init sets this marker; the lookups that return _empty rely on it.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        _empty.Level = -1;
    }

    public List<TutorialInfo> AllTutorials
    {
        get
        {
            return _list;
        }
    }
}
