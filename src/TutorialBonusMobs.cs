/*
 * Turns the mob at _info.MonsterIndex into a bonus mob of the given type and isolates it. Init
 * converts the mob, shows the shadow and guide, and flags the last step so a tap after the base
 * 2-second delay ends the tutorial. Step1 then hides the bonus panel, disables the other mobs and
 * raises the mob to the Tutorial layer. EndTutorial shows the panel again, hides any current popup
 * and returns the mob to the Mobs layer.
 */
using Assets.Scripts.GameLogic;
using UnityEngine;

/// <summary>
/// Bonus mobs tutor deffinition
/// </summary>
internal class TutorialBonusMobs : PathStateTutorial
{
    UIBonuses _bonusesComponent;
    MobsInfo.BonusMobType _typeOfBonus;
    MobSimple _bonusMob;
    bool _alreadyInit;

    public TutorialBonusMobs(PathController path, MobsInfo.BonusMobType type, TutorialInfo info) : base(path, info)
    {
        _typeOfBonus = type;
        _bonusMob = null;
    }

    public override void Init()
    {
        if (_alreadyInit) return;
        _alreadyInit = true;

        _bonusMob = _pathController.Groups.Main[_info.MonsterIndex];
        _pathController.BonusMobsController.ConvertToBonusMob(_bonusMob, _typeOfBonus);

        base.Init();
        ShowShadowAndSam(true);
        _isLastStep = true;

        Step1();
    }

    protected virtual void Step1()
    {
        BonusesComponent.SetActive(false);
        EnabledAllMobsExcept(_bonusMob);
        _bonusMob.ChangeLayer("Tutorial", 1);
        _isLastStep = true;
    }

    public override void Update()
    {
    }

    public override void BehaviorStep()
    {
        base.BehaviorStep();
    }

    public override void EndTutorial()
    {
        base.EndTutorial();
        BonusesComponent.SetActive(true);
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
        _bonusMob.ChangeLayer("Mobs", 1);
    }

    public override bool IsConditionToStart()
    {
        if (
                _pathController.State == PathController.PathStates.MoveForward &&
                base.IsConditionToStart()
        )
        {
            return true;
        }
        return false;
    }

    UIBonuses BonusesComponent
    {
        get
        {
            // Looked up from the game HUD panel on first use and then cached; the lookup repeats
            // while the result stays null.
            if (_bonusesComponent == null)
            {
                var _canvasHud = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
                _bonusesComponent = _canvasHud.gameObject.GetComponentInChildren<UIBonuses>();
            }
            return _bonusesComponent;
        }
    }
}
