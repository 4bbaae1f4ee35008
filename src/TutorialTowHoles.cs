/*
 * Points a hand at the path's start portal while all mobs are disabled. The step is marked as the
 * last one at once, so the base behaviour can end it. Ending destroys the hand and, on level 10
 * only, clears the path's startDanger flag. The tutorial starts only while the path moves forward
 * and the base condition holds.
 */
using UnityEngine;

internal class TutorialTowHoles : SoftTutorial
{
    private UIBonuses _bonusesComponent;
    private GameObject _handEffect;

    private bool _alreadyInit = false;

    public TutorialTowHoles(PathController path, TutorialInfo info) : base(path, info)
    {
    }

    /// <summary>
    /// Unlike the other tutorials, Init has no repeat check; each call disables the mobs, shows Sam
    /// and creates a new hand effect.
    /// </summary>
    public override void Init()
    {
        EnabledAllMobsExcept(null, false);
        base.Init();


        ShowShadowAndSam(true);

        _isLastStep = true;
        Step1();
    }

    protected virtual void Step1()
    {
        _handEffect = MobEffect.RunEffect("TutorialHand", _pathController.startPortal.transform);
    }

    #region InstructionLevels
    public override void EndTutorial()
    {
        base.EndTutorial();
        Object.Destroy(_handEffect);

		if (SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber == 10)
			_pathController.startDanger = false;
    }
    #endregion

    public override void BehaviorStep()
    {
        base.BehaviorStep();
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
