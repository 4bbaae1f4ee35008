/*
 * Tracks mobs that carry a timed bonus and the color traps those bonuses leave on the path, all
 * advanced once per frame by Tick. ConvertToBonusMob sets a mob's lifetime from PathConfig and
 * registers it. Tick then counts lifetimes down, turns expired mobs back into plain ones, repaints
 * mobs standing inside live traps, and fires infectoid color changes at fixed intervals.
 * ActivateBonusByDeath runs when a set of mobs dies and applies each bonus through the shared
 * PathController, where reverse and stopper bonuses compete through _alreadyHaveReverse. Traps
 * come from a pool that Reset does not empty, so a reset only hides and drops the active ones.
 */
using UnityEngine;
using System;


using System.Collections.Generic;

public class BonusMobsController : IResetable, ITickable
{
	List<MobSimple>   _bonusMobs;
	List<TrapBonus>   _traps;
	/// <summary>
	/// Every TrapBonus ever built; AddTrap reuses an inactive one from here before creating a new
	/// one.
	/// </summary>
	List<TrapBonus>   _trapsPool;

	PathController    _pathController;
    /// <summary>
    /// Set through OneBigExploision around a collapse; while true, ActivateBonusByDeath keeps
    /// _alreadyHaveReverse from earlier calls, so a single reverse wins across the whole explosion.
    /// </summary>
    bool              _oneBigExploison;
    bool              _alreadyHaveReverse;

    /// <summary>
    /// Stopper cloud effect and the container it is parented to, both made in OnShowSpecialEffect
    /// and destroyed in ChangeStateTo.
    /// </summary>
    GameObject        _sleepCloud;
    GameObject        _sleepCloudContainer;

    public Action<MobsInfo.BonusMobType> onConvertMob;

    public BonusMobsController()
    {
        _bonusMobs        = new List<MobSimple>();
        _traps            = new List<TrapBonus>();
        _trapsPool        = new List<TrapBonus>();
    }

	public void Init(PathController pathController)
	{
		_pathController = pathController;
	}

	public void Reset()
	{
		for (int i = 0; i < _traps.Count; i++)
		{
			_traps[i].View(false);
		}

		_bonusMobs.Clear();
		_traps.Clear();
	}

    public void DeInit()
    {
        Reset();
    }

	public void Tick()
	{
		// One delta is read so the lifetimes, traps and infectoid timers all age by the same
		// amount this frame.
		float dTime = Time.deltaTime;
		LifeTimeUpdater(dTime);
		TrapsChecker(dTime);
        InfectoidChecker(dTime);
	}

	void LifeTimeUpdater(float dTime)
	{
		for (int i = _bonusMobs.Count - 1; i >= 0; i--)
		{
			MobSimple mob = _bonusMobs[i];
			mob.LifeTime -= dTime;

			// Mobs removed here are still checked for expiry in the same pass; the walk runs from
			// the end, so a removal skips no mob.
			if (!mob.IsActiveState)
				_bonusMobs.Remove(mob);

			if (mob.LifeTime <= 0f)
				ConvertToSimpleMob(mob);
		}
	}

	void TrapsChecker(float dTime)
	{
		for (int i = 0; i < _traps.Count; i++)
		{
			TrapBonus trap = _traps[i];

			foreach (MobSimple mob in _pathController.Groups.AllMobsOnScreen())
			{
				// A mob is repainted when its path position lies inside the trap's borders (both
				// ends inclusive), its color differs from the trap's and it is not mid color
				// change; with borders 10 and 14, a mob at 12 is repainted and one at 14.5 is not.
				if (trap.StartBorderInPathCoord <= mob.PositonInPath && trap.FinishBorderInPathCoord >= mob.PositonInPath && mob.Color != trap.Type && !mob.IsWaitToChange)
				{
					mob.Color = trap.Type;
					mob.MobView.AddEffect("ToBase");
					_pathController.CheckForLastColors(null);
				}
			}

			// The trap ages only after every mob has been checked, so it still paints on the frame
			// in which it expires.
			trap.LifeTime -= dTime;
			if (trap.LifeTime <= 0f)
			{
				_traps.Remove(trap);
				trap.View(false);
				// Remove shifted the next trap into index i, so stepping back keeps it from being
				// skipped.
				i--;
			}
		}
	}

    void InfectoidChecker(float dTime)
    {
        for (int i = 0; i < _bonusMobs.Count; i++)
        {
            MobSimple mob = _bonusMobs[i];

            if (mob.BonusType == MobsInfo.BonusMobType.Infectoid)
            {
                // The angry look starts half a second before each conversion point; with
                // BonusActiveTime 8 it starts once LifeTime reaches 8.5.
                if (mob.LifeTime <= mob.BonusActiveTime + 0.5)
                    mob.PlayAngryTime();

                if (mob.LifeTime <= mob.BonusActiveTime)
                {
                    // Lowering the threshold by one interval schedules the next conversion; with
                    // lifetime 10, time before activation 2 and interval 3, conversions fire at
                    // LifeTime 8, 5 and 2.
                    mob.BonusActiveTime -= SingletonGameObject<PathConfig>.Instance.InfectoidBonusConversionInterval;

                    // A mob with no group (NO_GROUP_ID is -1) keeps its timer running but triggers
                    // no color change.
                    if (mob.ParentGroupId >= 0)
                        _pathController.OnInfectoidCastChangeColor.SafeInvoke();
                }
            }
        }
    }

	public void ConvertToBonusMob(MobSimple mob, MobsInfo.BonusMobType type)
	{
		// A type with no case here keeps its current LifeTime but is still registered below.
		switch (type)
		{
			case MobsInfo.BonusMobType.Bomb:
				mob.LifeTime = SingletonGameObject<PathConfig>.Instance.BombBonusLifeTime;
				break;

			case MobsInfo.BonusMobType.Infectoid:
				mob.LifeTime = SingletonGameObject<PathConfig>.Instance.InfectoidBonusLifeTime;
				// BonusActiveTime is the LifeTime value at which the first infectoid conversion
				// fires, InfectoidBonusTimeBeforActivation seconds after conversion.
				mob.BonusActiveTime = SingletonGameObject<PathConfig>.Instance.InfectoidBonusLifeTime - SingletonGameObject<PathConfig>.Instance.InfectoidBonusTimeBeforActivation;

                if (onConvertMob != null)            onConvertMob.SafeInvoke(type);

                break;

			case MobsInfo.BonusMobType.Reverce:
				mob.LifeTime = SingletonGameObject<PathConfig>.Instance.ReverceBonusLifeTime;
				break;

			case MobsInfo.BonusMobType.Spectr:
				mob.LifeTime = SingletonGameObject<PathConfig>.Instance.SpectrBonusLifeTime;
				break;

			case MobsInfo.BonusMobType.Stopper:
				mob.LifeTime = SingletonGameObject<PathConfig>.Instance.StopperBonusLifeTime;
				break;

			case MobsInfo.BonusMobType.Trap:
				mob.LifeTime = SingletonGameObject<PathConfig>.Instance.TrapBonusLifeTime;
				break;
		}

		// The BonusType setter moves the view's state machine into the matching bonus state.
		mob.BonusType = type;
		_bonusMobs.Add(mob);
	}

	void ConvertToSimpleMob(MobSimple mob)
	{
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("monster_bonus_out", false, false);
		// The pending view transition is completed first, then BonusType None switches the view
		// back to its plain state.
		mob.LifeTime = 0;
        mob.ForceChangeToNextState();
		mob.BonusType = MobsInfo.BonusMobType.None;

		_bonusMobs.Remove(mob);
	}

    public void ActivateBonusByDeath(List<MobSimple> mobs, int inCombo)
	{
        // Outside a big explosion each call starts with no reverse seen.
        if (!_oneBigExploison)
            _alreadyHaveReverse = false;

		foreach (MobSimple mob in mobs)
		{
			switch (mob.BonusType)
			{
                // Plain mobs skip both activation and the removal below.
                case MobsInfo.BonusMobType.None:
                    continue;
				case MobsInfo.BonusMobType.Reverce:
					// Only the first reverse activates; any later reverse, and any stopper met
					// after it, is dropped without effect. A stopper met before the reverse still
					// activates, since stoppers do not set the flag.
					if (_alreadyHaveReverse)
                    {
                        BonusMobWasKilled(mob, inCombo);
						continue;
                    }
					mob.MobView.AddEffect("ReverceExplosion");
					_alreadyHaveReverse = true;
					break;
				
				case MobsInfo.BonusMobType.Stopper:
                    if (_alreadyHaveReverse)
                    {
                        BonusMobWasKilled(mob, inCombo);
                        continue;
                    }
					break;

				case MobsInfo.BonusMobType.Spectr:
					mob.MobView.AddEffect("SpectrKill");
					break;
			}
            ActivateBonusMob(mob);
			BonusMobWasKilled(mob, inCombo);
		}
	}

	void BonusMobWasKilled(MobSimple mob, int combo)
	{
		_bonusMobs.Remove(mob);
	}

	public void AddTrap(MobSimple mob)
	{
		TrapBonus newTrap = null;

		// Takes the first inactive pooled trap; a newly built trap joins the pool so later calls
		// can reuse it.
		foreach (TrapBonus trap in _trapsPool)
		{
			if (!trap.IsActive)
			{
				newTrap = trap;
				break;
			}
		}

		if (newTrap == null)
		{
			newTrap = new TrapBonus(_pathController.EffectsLayer);
            _trapsPool.Add(newTrap);
		}

		// The trap starts at the dying mob's screen point and takes its color and path position.
		newTrap.Init(mob.CoorScreen, mob.Color, mob.PositonInPath);
		_traps.Add(newTrap);
	}

	void ActivateBonusMob(MobSimple mob)
	{
        // On a failed level no bonus takes effect and BonusActivated is left as it was.
        if (_pathController.State == PathController.PathStates.FailLevel)
            return;

		mob.BonusActivated = true;

		switch (mob.BonusType)
		{
			case MobsInfo.BonusMobType.Bomb:
				// The bomb's effect is deferred: PathController.OnActivateBomb runs when the mob
				// raises EventBombActivated, which MobSimple.Die wires to the view's bomb
				// animation.
				mob.EventBombActivated += _pathController.OnActivateBomb;
                Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.monster_bomb);
				break;

			case MobsInfo.BonusMobType.Infectoid:
                // An infectoid acts only while alive through InfectoidChecker, so its activation
                // on death is undone.
                mob.BonusActivated = false;
				break;

			case MobsInfo.BonusMobType.Reverce:
                Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.monster_revers);
				_pathController.State = PathController.PathStates.BonusReverse;
				break;

			case MobsInfo.BonusMobType.Spectr:
                Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.monster_spectrum);
				_pathController.Hero.SpectrRadius = SingletonGameObject<PathConfig>.Instance.SpectrBonusRadiusOfChangingColor;
				break;

			case MobsInfo.BonusMobType.Stopper:
                Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.monster_stop);
				_pathController.State = PathController.PathStates.BonusStopper;
				// Subscribed for one special effect event; OnShowSpecialEffect unsubscribes itself
				// when it runs.
				mob.EventShowSpecialEffect += OnShowSpecialEffect;
				break;

			case MobsInfo.BonusMobType.Trap:
                Singleton<AudioControllerDalrivio>.Instance.PlaySfx(AudioControllerDalrivio.monster_trap);
				AddTrap(mob);
				break;
		}
	}

	void OnShowSpecialEffect(MobSimple mob, string name)
	{
        mob.EventShowSpecialEffect -= OnShowSpecialEffect;

		// The previous cloud is removed first; a new container and effect are made only while the
		// path is still in stopper state, placed at the mob's screen point and turned like the
		// mob's view.
		UnityEngine.Object.Destroy(_sleepCloud);

        if (_pathController.State == PathController.PathStates.BonusStopper)
		{
            _sleepCloudContainer = new GameObject();
            _sleepCloud = MobEffect.RunEffect(name, _sleepCloudContainer.transform);
			_sleepCloud.transform.localEulerAngles = mob.MobView.transform.localEulerAngles;
            _sleepCloudContainer.transform.SetParent(_pathController.EffectsLayer);
            _sleepCloudContainer.transform.position = mob.CoorScreen;
		}
	}

	public void ChangeStateTo (PathController.PathStates state)
	{
		// The requested state is not used; any state change clears the stopper cloud.
		UnityEngine.Object.Destroy(_sleepCloud);
        UnityEngine.Object.Destroy(_sleepCloudContainer);
	}

    public void OneBigExploision (bool trigger)
	{
        _oneBigExploison = trigger;
	}
}
