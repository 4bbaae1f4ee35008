/*
 * Shows a delayed hint for the hero's current colour. While waiting, Update counts time, and past
 * 3 seconds ShowSoftTutor looks in the main group for a run of that colour broken by one mob and
 * puts a hand effect on that mob. A mob click or a HUD colour change removes the hint and restarts
 * the wait. NeedToShowSoftTutor adds or removes those two handlers, and Destroy removes them.
 */
using Assets.Scripts.GameLogic;
using UnityEngine;

internal class SoftTutorial : PathStateTutorial
{
    protected bool _isWaitSoftTutorial;
    GameObject _handEffect;
    float _softTutorTimeCounter;
    private PathStateTutorial.PotentialGroup _groupToKill;
    bool _alreadyInit;
    private UIHUDManager _hudManager;

    public SoftTutorial(PathController path, TutorialInfo info) : base(path, info)
    {
    }

    public override void Update()
    {
        if (_isWaitSoftTutorial)
        {
            _softTutorTimeCounter += Time.deltaTime;
            // Past 3 seconds, ShowSoftTutor runs every frame until it either shows a hint, which
            // stops the wait, or finds none and zeroes the counter; so the search repeats every 3
            // seconds.
            if (_softTutorTimeCounter > 3f)
            {
                ShowSoftTutor();
            }
        }
    }

	public override void BehaviorStep()
	{
		base.BehaviorStep();
	}

    public override void Init()
    {
        if (_alreadyInit)
            return;
        _alreadyInit = true;
        base.Init();
    }

    protected void ShowSoftTutor()
    {
        if (_groups.Main.Count > 3 && _groups.CountMobsInGroups() == 0)
        {
            var potGroup = GetPotentialGroupBColor(_groups.Main, _pathController.Hero.CurrentColor);
            if (potGroup.HasValue)
            {
                _groupToKill = potGroup.Value;
				// An index past the end can't carry the hand, so the wait restarts instead.
				if (_groupToKill.AnotherElement >= _groups.Main.Count)
				{
                    OnShotComplete();
					return;
				}
				// A run that reaches from index 0 to the last mob yields -1; the hand then goes on
				// the first mob.
				if (_groupToKill.AnotherElement < 0)
				{
					_groupToKill.AnotherElement = 0;
				}

                _isWaitSoftTutorial = false;
                AddHandEffectToMob(_groups.Main[_groupToKill.AnotherElement]);
                return;
            }
        }

        _softTutorTimeCounter = 0;
    }

    private void OnShotComplete()
    {
        _softTutorTimeCounter = 0;
        RemoveHandEffect();
        _isWaitSoftTutorial = true;
    }

    public void NeedToShowSoftTutor(bool isNeed = true)
    {
        if (isNeed)
        {
            // Also makes IsConditionToStart return false from here on, so this step isn't started
            // again.
            _alreadyInit = true;
            _pathController.OnClickedToMob += OnShotComplete;
            SingletonGameObject<UIHUDManager>.Instance.HUD.OnChangeColor += ChangeColorsNextToCurrent;
        }
        else
        {
            _pathController.OnClickedToMob -= OnShotComplete;
            SingletonGameObject<UIHUDManager>.Instance.HUD.OnChangeColor -= ChangeColorsNextToCurrent;
        }
        _isWaitSoftTutorial = isNeed;
    }

    protected void AddHandEffectToMob(MobSimple mob)
    {
        _handEffect = MobEffect.RunEffect(UIHUD.TypeOfEffect.TutorialHand.ToString(), mob.MobView.transform);
        var spriteEffR = _handEffect.GetComponent<SpriteRenderer>();
        spriteEffR.sortingLayerName = "Tutorial";
        spriteEffR.sortingOrder = 3;
    }

    public override bool IsConditionToStart()
    {
        if (!_alreadyInit && base.IsConditionToStart())
        {
            return true;
        }
        return false;
    }

    protected void RemoveHandEffect()
    {
        UnityEngine.Object.Destroy(_handEffect);
        _pathController.Hero.IndicatorPulsation(false);
    }

    private void ChangeColorsNextToCurrent()
    {
        // Acts only while a hint is shown: it clears the hint and searches again at once, so a
        // match for the new colour appears without the 3-second wait.
        if (!_isWaitSoftTutorial)
        {
            OnShotComplete();
            ShowSoftTutor();
        }
    }

    /// <summary>
    /// Removes the mob-click and colour-change handlers that NeedToShowSoftTutor added.
    /// </summary>
    public override void Destroy()
    {
        _pathController.OnClickedToMob -= OnShotComplete;
        SingletonGameObject<UIHUDManager>.Instance.HUD.OnChangeColor -= ChangeColorsNextToCurrent;
        base.Destroy();
    }
}
