/*
 * Adds a swipe phase to the eraser bonus tutorial, starting when the base step ends. Step2
 * isolates one mob, draws a randomly angled swipe hint over it and arms Update, which waits for
 * that mob to become inactive. After the first such mob the hint moves to the first mob of the
 * main group. After the second, all mobs are re-enabled, the shadow is hidden and OnPauseEraser is
 * raised with false.
 */
using Assets.Scripts.GameLogic.Utils;
using System;
using UnityEngine;

/// <summary>
/// Tutorial of Eraser & Sam Bonuses
/// </summary>
public class EraserSamBonus : TutorialSamBonus
{
    bool _startEraserTutor;
    MobSimple _mob;

    int counter;
    public Action<bool> OnPauseEraser;

    public EraserSamBonus(PathController path, TutorialInfo info) : base(path, BonusType.MagicEraser, info)
    {
    }

    public override void Update()
    {
        base.Update();
        if (_startEraserTutor && _mob != null && !_mob.IsActiveState)
        {
            _startEraserTutor = false;
            counter++;
            // counter reaches 1 after the mob at _info.MonsterIndex and 2 after the first
            // main-group mob, which ends the phase.
            if (counter == 2)
            {
                _mob = null;
                EnabledAllMobsExcept(null, true);
                ShowShadow(false);
                _startEraserTutor = false;
                OnPauseEraser.SafeInvoke(false);
                return;
            }
            Step2(_groups.Main[0]);
        }
    }

    public override void EndTutorial()
    {
        base.EndTutorial();
        Step2(_groups.Main[_info.MonsterIndex]);
        ShowShadow(true);

        OnPauseEraser.SafeInvoke(true);

        // Takes back 3 minefield charges only when at least 3 are held; with 2 held, nothing is
        // taken.
        if (SingletonGameObject<Profile>.Instance.GameSessionContainer.BonusesList[BonusType.Minefield] - 3 >= 0)
        {
            SingletonGameObject<Profile>.Instance.GameSessionContainer.BonusesList[BonusType.Minefield] -= 3;
        }
        _uiBonusesComponent.SetActiveButton(false, BonusType.BallGun);
        var hudCanvas = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
        if (hudCanvas.gameObject.GetComponentInChildren<UIBonuses>() != null)
            hudCanvas.gameObject.GetComponentInChildren<UIBonuses>().SetBonusCounterState();
    }

    void Step2(MobSimple mob)
    {
        EnabledAllMobsExcept(mob);
        mob.ChangeLayer("Tutorial", 1);
        var swipeEffect = mob.MobView.AddEffect("StartSwipe");
        var swipeEffectParent = new GameObject();

        swipeEffectParent.transform.position = swipeEffect.transform.position;
        swipeEffectParent.transform.SetParent(swipeEffect.transform.parent.transform);
        swipeEffect.transform.SetParent(swipeEffectParent.transform);
        // Random.Range with ints gives 0 to 89 degrees; because the new parent sits at the
        // effect's position, rotating it turns the effect about that point.
        swipeEffectParent.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 90));
        swipeEffectParent.transform.localScale = new Vector3(1, 1, 0);
        swipeEffect.GetComponent<SpriteRenderer>().sortingLayerName = "Tutorial";
        swipeEffect.GetComponent<SpriteRenderer>().sortingOrder = 5;

        _mob = mob;
        _startEraserTutor = true;
    }
}
