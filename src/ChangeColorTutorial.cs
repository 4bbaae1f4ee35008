/*
 * Runs the colour-change step: Init dims the scene with the shadow and guide, shows the HUD
 * tutorial hand and asks for every mob to be disabled. The first HUD colour change ends the step
 * and switches on the soft hint inherited from SoftTutorial.
 */
using Assets.Scripts.GameLogic;
using UnityEngine;
using Assets.Scripts.GameLogic.Utils;

internal class ChangeColorTutorial : SoftTutorial
{
    bool _alreadyInit;
    public ChangeColorTutorial(PathController path, TutorialInfo info) : base(path, info)
    {
    }

    public override void Init()
    {
        if (_alreadyInit) return;

        _alreadyInit = true;
        base.Init();
        ShowShadowAndSam(true);

        SingletonGameObject<UIHUDManager>.Instance.HUD.ShowEffect(UIHUD.TypeOfEffect.TutorialHand, true);
        EnabledAllMobsExcept();

        // EndTutorial and Reset both remove this handler, so later colour changes don't end the
        // step again.
        SingletonGameObject<UIHUDManager>.Instance.HUD.OnChangeColor += EndTutorial;
    }
    
    public override void EndTutorial()
    {
        SingletonGameObject<UIHUDManager>.Instance.HUD.OnChangeColor -= EndTutorial;
        base.EndTutorial();
        NeedToShowSoftTutor();
        SingletonGameObject<UIHUDManager>.Instance.HUD.ShowEffect(UIHUD.TypeOfEffect.TutorialHand, false);
    }

    public override bool IsConditionToStart()
    {
        if (_pathController.State == PathController.PathStates.MoveForward && base.IsConditionToStart())
        {
            return true;
        }
        return false;
    }

    public override void Reset()
    {
        base.Reset();
        SingletonGameObject<UIHUDManager>.Instance.HUD.OnChangeColor -= EndTutorial;
    }
}
