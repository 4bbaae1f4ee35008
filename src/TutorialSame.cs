/*
 * Runs the basic group tutorial. It waits until GetPotentialGroupBColor finds a group for the
 * hero's current color, moves that group to the Tutorial layer, hides the bonus panel, and points
 * a hand at one mob while all other mobs are disabled. Clicking that mob removes the hand and
 * shows Sam's next text as the last step. Ending restores the bonus panel, hides any active popup,
 * calls NeedToShowSoftTutor and lets the hero change color again.
 */
using UnityEngine;
using Object = UnityEngine.Object;

internal class TutorialSame : SoftTutorial
{
    private UIBonuses _bonusesComponent;
    protected PotentialGroup _groupToKill;
    private GameObject _handEffect;

    private bool _alreadyInit = false;

    public TutorialSame(PathController path, TutorialInfo info) : base(path, info)
    {
    }

    public override void Init()
    {
		if(_alreadyInit) return;

		_alreadyInit = true;
		
		// Color changes stay locked until EndTutorial, so the color used to find _groupToKill does
		// not change during the steps.
		_pathController.Hero.CantChangeColor = true;
        base.Init();
        ShowShadowAndSam(true);
        Step1();
    }

    protected virtual void Step1()
    {
        _pathController.Hero.IndicatorPulsation(true);
        MobSimple monster = null;
        // The bounds are inclusive: every mob from FirstElement through LastElement is moved to
        // the Tutorial layer.
        for (int i = _groupToKill.FirstElement; i <= _groupToKill.LastElement; ++i)
        {
            monster = _groups.Main[i];
            monster.ChangeLayer("Tutorial", 1);
        }
        BonusesComponent.SetActive(false);

        // AnotherElement indexes the mob the player must tap; every other mob loses its collider
        // through EnabledAllMobsExcept.
        monster = _groups.Main[_groupToKill.AnotherElement];

        AddHandEffectToMob(monster);
        EnabledAllMobsExcept(monster, false);
        monster.EventClickParent += ClickToTargetMob;
    }


    #region InstructionLevels
    public override void EndTutorial()
    {
        base.EndTutorial();
        BonusesComponent.SetActive(true);
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        NeedToShowSoftTutor(true);
        _pathController.Hero.CantChangeColor = false;
    }
    #endregion


    public override void Update()
    {
        base.Update();
    }

    public override void BehaviorStep()
    {
        base.BehaviorStep();

    }

    public override bool IsConditionToStart()
    {
        if (_pathController.State == PathController.PathStates.MoveForward && base.IsConditionToStart())
        {
            // _groupToKill is only set here, so Step1 relies on IsConditionToStart having returned
            // true first.
            PotentialGroup? group = GetPotentialGroupBColor(_groups.Main, _pathController.Hero.CurrentColor);
            if (group.HasValue)
            {
                _groupToKill = group.Value;
                return true;
            }
        }
        return false;
    }

 
    protected void ClickToTargetMob(MobSimple mob)
    {
        RemoveHandEffect();
        // Unsubscribing stops a second click from running Step2 again.
        mob.EventClickParent -= ClickToTargetMob;
        Step2();
    }

    protected void Step2()
    {
        _isLastStep = true;
        _samView.ShowNextText(1);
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
