/*
 * Makes the player click a bomb inside a potential group before continuing with the TutorialSame
 * step. IsConditionToStart stores a group found in the main group. Step1 sets the hero to the
 * group's colour and turns the first mob in the range other than AnotherElement into a bomb, the
 * only mob left enabled. A click on that mob moves on to the next text and to base Step1.
 */
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;

/// <summary>
/// Bomb mob tutorial description
/// </summary>
internal class TutorialBomb : TutorialSame
{
    public TutorialBomb(PathController path, TutorialInfo info) : base(path, info)
    { }

    protected override void Step1()
    {
        _pathController.Hero.SetFirst(_groupToKill.MainColor);
        _pathController.Hero.Reset();
        MobSimple anotherMobInGroup = null;
        for (int i = _groupToKill.FirstElement; i <= _groupToKill.LastElement; i++)
        {
            if (i != _groupToKill.AnotherElement)
            {
                anotherMobInGroup = _groups.Main[i];
                break;
            }
        }

        anotherMobInGroup.BonusType = MobsInfo.BonusMobType.Bomb;
        var _canvasHud = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
        _canvasHud.gameObject.GetComponentInChildren<UIBonuses>().SetActive(false);

        EnabledAllMobsExcept(anotherMobInGroup);
        anotherMobInGroup.EventClickParent += ClickToBombTargetMob;
        anotherMobInGroup.ChangeLayer("Tutorial", 1);
        AddHandEffectToMob(anotherMobInGroup);
    }

    protected void ClickToBombTargetMob(MobSimple mob)
    {
        RemoveHandEffect();
        _samView.ShowNextText(1);
        // Removed inside the handler so that a second click doesn't repeat base Step1.
        mob.EventClickParent -= ClickToBombTargetMob;
        base.Step1();
    }

    public override bool IsConditionToStart()
    {
        if (_pathController.State == PathController.PathStates.MoveForward && !TutorialStepEnded)
        {
            // Starting at Count / 5 skips the front fifth of the group; with 23 mobs, the scan
            // starts at index 4.
            var potGroup = GetPotentialGroupIndexes(_groups.Main, _groups.Main.Count / 5);
            if (potGroup.HasValue)
            {
                _groupToKill = potGroup.Value;
                return true;
                
            }
        }
        return false;
    }

    public override void EndTutorial()
    {
        base.EndTutorial();
        NeedToShowSoftTutor(false);
    }
}
