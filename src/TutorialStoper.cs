/*
 * Introduces a stopper bonus mob. Init locks the hero's color, disables all mobs, hides the bonus
 * panel and converts one mob of the main group to the bonus type before showing Sam. A hand first
 * points at that mob; the first mouse press moves the hand to the start portal, calls
 * ShowStoperSam and marks the last step. Ending removes the hand, restores the panel and unlocks
 * color changes.
 */
using UnityEngine;

internal class TutorialStoper : PathStateTutorial
{
    private GameObject _handEffect;
    private UIBonuses _bonusesComponent;
    private MobsInfo.BonusMobType _typeOfBonus;
    private MobSimple _bonusMob;

    private bool _alreadyInit;

    public TutorialStoper(PathController path, MobsInfo.BonusMobType type, TutorialInfo info) : base(path, info)
    {
        _typeOfBonus = type;
        _bonusMob = null;
    }


    public override void Init()
    {
		if(_alreadyInit) return;
		
		_pathController.Hero.CantChangeColor = true;
        EnabledAllMobsExcept(null, false);
        BonusesComponent.SetActive(false);
		_alreadyInit = true;

        // Uses the entry's MonsterIndex when it is in range, otherwise the first mob. Example:
        // MonsterIndex 3 with two mobs picks index 0.
        if (_pathController.Groups.Main.Count > _info.MonsterIndex)
        {
            _bonusMob = _pathController.Groups.Main[_info.MonsterIndex];
        }
        else
        {
            _bonusMob = _pathController.Groups.Main[0];
        }

        _pathController.BonusMobsController.ConvertToBonusMob(_bonusMob, _typeOfBonus);
        
        base.Init();
        ShowShadowAndSam(true);
        Step1();
    }

    protected virtual void Step1()
    {
        _handEffect = MobEffect.RunEffect("TutorialHand", _bonusMob.MobView.transform);
    }

    public override void Update()
    {

    }

    public override void BehaviorStep()
    {
        base.BehaviorStep();

        // Any mouse press advances the step, not only a press on the bonus mob.
        if (!_isLastStep && Input.GetMouseButtonDown(0))
        {
            Step2();
        }
    }

    protected void Step2()
    {
        Object.Destroy(_handEffect);
        _handEffect = MobEffect.RunEffect("TutorialHand", _pathController.startPortal.transform);

        ShowStoperSam();

        _isLastStep = true;
    }

    public override void EndTutorial()
    {
        Object.Destroy(_handEffect);
        BonusesComponent.SetActive(true);
        base.EndTutorial();
        _pathController.Hero.CantChangeColor = false;
    }

    public override bool IsConditionToStart()
    {
        if (_pathController.State == PathController.PathStates.MoveForward && base.IsConditionToStart())
            return true;
        return false;
    }

    private UIBonuses BonusesComponent
    {
        get
        {
            if (_bonusesComponent == null)
            {
                Canvas hudGameComponent = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
                _bonusesComponent = hudGameComponent.gameObject.GetComponentInChildren<UIBonuses>();
            }
            return _bonusesComponent;
        }
    }
}
