/*
 * Walks the player through the shop to the minefield bonus. The constructor grants 2 minefield
 * charges, and the first start check moves the path's PositionDraft, which EndTutorial restores.
 * Init shows the shadow and guide, then Step1 asks for all mobs to be disabled, enables the
 * tutorial shop button and points a hand at it. When the shop tutorial closes, Step2 moves the
 * hand to the minefield button, enables that button, shows the next text and flags the last step
 * so that a tap can close it.
 */
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;

/// <summary>
/// Mines tutorial description
/// </summary>
internal class TutorialMines : PathStateTutorial
{
    GameObject _handEffect;

    float _draftPosition;
    bool _draftSaved;
    bool _alreadyInit;

    UIBonuses _uiBonusesComponent;
    int _userMinesCount = -1;

    public TutorialMines(PathController path, TutorialInfo info) : base(path, info)
    {
        _draftPosition = 0f;
        // Granted when the object is built, before the step starts; EraserSamBonus.EndTutorial
        // takes 3 back when at least 3 are held.
        SingletonGameObject<Profile>.Instance.GameSessionContainer.BonusesList[BonusType.Minefield] += 2;
    }

    public override void Init()
    {
        if (_alreadyInit) return;

        var _canvasHud = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
        _uiBonusesComponent = _canvasHud.gameObject.GetComponentInChildren<UIBonuses>();

        _alreadyInit = true;
        base.Init();
        ShowShadowAndSam(true);
        Step1();
    }

    public override void Reset()
    {
        base.Reset();
        // Also removes the Step2 handler in case the shop tutorial never closed.
        UIShopPopup.EventShopTutorialClosed -= Step2;
    }

    protected virtual void Step1()
    {
        _samView.ChangePossitionBy(90);
        EnabledAllMobsExcept();
        SingletonGameObject<UIHUDManager>.Instance.SetActiveTutorialButton();
        ShowHandEffect(SingletonGameObject<UIHUDManager>.Instance.HUD.FakeShopButtonTransform, 150);

        UIShopPopup.EventShopTutorialClosed += Step2;
    }

    void Step2()
    {
        DelHandEffect();
        ShowHandEffect(_uiBonusesComponent.GetButtonTransformByType(BonusType.Minefield), 150);
        SingletonGameObject<UIHUDManager>.Instance.HUD.ShowEffect(UIHUD.TypeOfEffect.TutorialHand, false);
        UIShopPopup.EventShopTutorialClosed -= Step2;
        _samView.ShowNextText(2);
        _uiBonusesComponent.SetActiveButton(true, BonusType.Minefield);
        _isLastStep = true;
    }

    public override void EndTutorial()
    {
        // Must come before base.EndTutorial, since DelHandEffect does nothing once
        // TutorialStepEnded is set.
        DelHandEffect();
        base.EndTutorial();
        // Restores the value saved by the first IsConditionToStart call.
        _pathController.PositionDraft = _draftPosition;
        _draftPosition = 0f;
        var _canvasHud = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
        if (_canvasHud.gameObject.GetComponentInChildren<UIBonuses>() != null)
            _canvasHud.gameObject.GetComponentInChildren<UIBonuses>().SetBonusCounterState();
    }

    public override void Update()
    {
    }

	public override void BehaviorStep()
	{
		base.BehaviorStep();
	}

    public override bool IsConditionToStart()
    {
        // Saves the current position once and sets it to 170 short of the path length; the flag
        // stops the saved position being overwritten.
        if (!_draftSaved)
        {
            _draftSaved = true;
            _draftPosition = _pathController.PositionDraft;
            _pathController.PositionDraft = _pathController.PathLength - 170;
        }
        if (
            _pathController.State == PathController.PathStates.MoveForward && 
            base.IsConditionToStart()
            )
        {
            return true;
        }
        return false;
    }
}
