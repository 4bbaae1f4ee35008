/*
 * Runs the tutorial that introduces a bonus button. Init shows the shadow and Sam, disables every
 * mob, adds one charge of the bonus, enables its button and points a hand at it. EndTutorial
 * records the tutorial as completed at the last passed level, enables all three bonus buttons,
 * adds another charge and refreshes the counters. Init runs only once per instance, and the
 * tutorial starts only while the path moves forward and the base condition holds.
 */
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSamBonus : PathStateTutorial
{
    private PathController _path;

    private BonusType _typeOfBonus;

    private bool _alreadyInit = false;

    public UIBonuses _uiBonusesComponent;

    public TutorialSamBonus(PathController path, BonusType type, TutorialInfo info) : base(path, info)
    {
        _typeOfBonus = type;
    }

    public override void Init()
    {
		if(_alreadyInit) return;
		
		_alreadyInit = true;
		
        base.Init();
        ShowShadowAndSam(true);
        Step1();
    }

    protected virtual void Step1()
    {
        if(_typeOfBonus == BonusType.BallGun)
        {
            // For BallGun, Sam's view shifts by -40; UITutorialSam.ChangePossitionBy applies this
            // to its anchors and positions.
            _samView.ChangePossitionBy(-40);
        }
        EnabledAllMobsExcept(null, false);
		Profile.Instance.GameSessionContainer.BonusesList[_typeOfBonus]++;
        


        Canvas hudGameComponent = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);

        _uiBonusesComponent = hudGameComponent.gameObject.GetComponentInChildren<UIBonuses>();
        _uiBonusesComponent.SetActiveButton(true, _typeOfBonus);
        ShowHandEffect(_uiBonusesComponent.GetButtonTransformByType(_typeOfBonus), 60f);
    }

    public override void Update()
    {

    }

    public override void EndTutorial()
    {
        // Recording this level makes CreateTutorialFor skip the gated tutorials until a later
        // level is passed.
        Profile.Instance.GameSessionContainer.LastCompletedTutoroal = Profile.Instance
            .GameSessionContainer.LastPassedLevel;

        // _uiBonusesComponent is set in Step1, so EndTutorial depends on Init having run first.
        _uiBonusesComponent.SetActiveButton(true, BonusType.Minefield);
        _uiBonusesComponent.SetActiveButton(true, BonusType.BallGun);
        _uiBonusesComponent.SetActiveButton(true, BonusType.MagicEraser);

        DelHandEffect();

        Profile.Instance.GameSessionContainer.BonusesList[_typeOfBonus]++;
        base.EndTutorial();

        Canvas hudGameComponent = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);

        if (hudGameComponent.gameObject.GetComponentInChildren<UIBonuses>() != null)
        {
            hudGameComponent.gameObject.GetComponentInChildren<UIBonuses>().SetBonusCounterState();
        }
    }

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

    public override void Destroy()
    {
        base.Destroy();
    }
}
