/*
 * Starts and stops hint animations on bonus buttons based on the level and progress along the
 * path. init stores the level, the danger and 65% thresholds and the groups. PathProcess gets the
 * current progress and runs two small cycles that start the Minefield and BallGun hints when
 * progress passes a threshold. It stops them when progress drops back or the button returns to its
 * initial state. MobTypeProcess starts the MagicEraser hint when none is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.GameLogic.Utils;




public class TriggerTutorialControl
{
    public bool shotSymbolResetTime = true;

    public int shotCount = 0;

    List<BonusType> _aniList = new List<BonusType>();

    private int _level;                         // текущй
    private UIBonuses _bonusesComponent;
    private float _dangerPath;
    private float _65Path;                      // путь на уровне 65%
    private GroupsList<MobsGroup<MobSimple>> _groups;
    private int _hasTriggerMine = 0;
    private int _hasTriggerEraser = 0;
    private int _hasTriggerBallGun = 0;

    public TriggerTutorialControl()
    { }

    public void init(float dangerPath, float Path65, GroupsList<MobsGroup<MobSimple>> group)
    {
        _level = SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber;
        _dangerPath = dangerPath;
        _65Path = Path65;
        _groups = group;

        // The list is emptied on every init, then gets at most one entry, checked in order:
        // Minefield, then MagicEraser, then BallGun.
        _aniList.RemoveRange(0, _aniList.Count);

        if (_level >= SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonusType(BonusType.Minefield))
        {
            _aniList.Add(BonusType.Minefield);
        }
        else if (_level >= SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonus(BonusType.MagicEraser))
        {
            _aniList.Add(BonusType.MagicEraser);
        }
        else if (_level >= SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonus(BonusType.BallGun))
        {
            _aniList.Add(BonusType.BallGun);
        }
    }


    /// <summary>
    /// 路程节点处理
    /// </summary>
    /// <param name="currentPath"></param>
    public void PathProcess(float currentPath)
    {
        // Hints apply only on levels strictly after the level tied to the bonus.
        if (_level > SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonusType(BonusType.Minefield))
        {
            // 0 means no hint is running; 1 means the hint was started on this pass over the
            // threshold.
            if (_hasTriggerMine == 0)
            {
                if (currentPath > _65Path)
                {
                    _hasTriggerMine = 1;
                    BonusesComponent.ButtonTriggerAniStop(BonusType.Minefield);
                    // Stopping first makes the animation restart from the beginning if one was
                    // already playing.
                    BonusesComponent.ButtonTriggerAniStart(BonusType.Minefield);
                }
            }
            else if (_hasTriggerMine == 1)
            {
                if (currentPath <= _65Path)
                {
                    BonusesComponent.ButtonTriggerAniStop(BonusType.Minefield);
                    _hasTriggerMine = 0;
                }
                else if (BonusesComponent.GetBonusButtonAni(BonusType.Minefield).btnState() == BonuseButtonAni.BTN_STATE_INIT)
                {
                    BonusesComponent.ButtonTriggerAniStop(BonusType.Minefield);
                    _hasTriggerMine = 0;
                }
            }
        }



        if (_level > SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonusType(BonusType.BallGun))
        {
            if (_hasTriggerBallGun == 0)
            {
                // The same cycle as the mine hint, but measured against the danger threshold.
                if (currentPath > _dangerPath)
                {
                    _hasTriggerBallGun = 1;
                    BonusesComponent.ButtonTriggerAniStop(BonusType.BallGun);
                    BonusesComponent.ButtonTriggerAniStart(BonusType.BallGun);
                }
            }
            else if (_hasTriggerBallGun == 1)
            {
                if (currentPath <= _dangerPath)
                {
                    BonusesComponent.ButtonTriggerAniStop(BonusType.BallGun);
                    _hasTriggerBallGun = 0;
                }
                else if (BonusesComponent.GetBonusButtonAni(BonusType.BallGun).btnState() == BonuseButtonAni.BTN_STATE_INIT)
                {
                    BonusesComponent.ButtonTriggerAniStop(BonusType.BallGun);
                    _hasTriggerBallGun = 0;
                }
            }
        }
    }

    /// <summary>
    /// 怪物类型判断
    /// </summary>
    /// <param name="MobType"></param>

    public void MobTypeProcess(MobsInfo.BonusMobType MobType)
    {
        if (_level > SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonus(BonusType.MagicEraser))
        {
            // A missing animation component is treated the same as one in its initial state.
            if (BonusesComponent.GetBonusButtonAni(BonusType.MagicEraser) == null ||
                BonusesComponent.GetBonusButtonAni(BonusType.MagicEraser).btnState() == BonuseButtonAni.BTN_STATE_INIT)
            {
                BonusesComponent.ButtonTriggerAniStart(BonusType.MagicEraser);
            }                                                                                       
        }
    }


    private void EndAni()
    {

    }


    private UIBonuses BonusesComponent
    {
        get
        {
            // The bonus panel is looked up once from the game HUD canvas and then cached.
            if (_bonusesComponent == null)
            {
                Canvas _canvas = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
                _bonusesComponent = _canvas.gameObject.GetComponentInChildren<UIBonuses>();
            }
            return _bonusesComponent;
        }
    }

}
