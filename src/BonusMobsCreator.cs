/*
 * Schedules bonus mobs across a wave. Init stores the wave rules and mob count, and Reset rebuilds
 * the bonus sequence and clears all counters. Tick waits out the bonus delay, then sets one
 * remaining-mob threshold per bonus. Each OneMobRespawned call counts a mob down and fires
 * OnMakeNewBonusMob for the next bonus once that bonus's threshold is reached. Init must run
 * before Reset, and Reset before the other calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;


public class BonusMobsCreator : IResetable, ITickable
{
    public Action<MobsInfo.BonusMobType> OnMakeNewBonusMob;
    private List<MobsInfo.BonusMobType> _bonuses;
    private int[] _pointsOfGenerate;
    private int _lastGenMob;
  
    private float _bonusDelay;
    private int _mobsLeft;
    private WaveRules _waveRule;
    private int _countMobs;

    private float startedTime;
    private bool _isActiv;
    private bool _hasBonuses;

    public void Init(WaveRules waveRule, int countMobs)
    {
        _waveRule = waveRule;
        _countMobs = countMobs;
    }
    
    
    public void Reset()
    {
        _bonuses = SequenceCreator.GetBonusSequence(_waveRule.MobsInfo);
        _hasBonuses = _bonuses.Count > 0;
        
        _bonusDelay = _waveRule.BonusDelay;
        _mobsLeft = _countMobs;
        _pointsOfGenerate = new int[_bonuses.Count];
        startedTime = 0;
        _isActiv = false;
        _lastGenMob = 0;
    }

    public void OneMobRespawned()
    {
        if (!_hasBonuses)
            return;

        _mobsLeft--;
            
        // At most one bonus fires per respawn, taken in sequence order, once its threshold is at
        // or above the number of mobs left.
        if(_isActiv && _lastGenMob < _pointsOfGenerate.Length && _pointsOfGenerate[_lastGenMob] >= _mobsLeft)
        {
            GenerateBonus();
        }
    }

    public void Tick()
    {
        if (_isActiv || !_hasBonuses)
            return;
        
        startedTime += Time.deltaTime;

        if (startedTime >= _bonusDelay)
        {
            _isActiv = true;
            // Example: 20 mobs left and 4 bonuses give a coefficient of 5, so bonus 0 gets 15 plus
            // Random.Range(0, 4), which is 0 to 3 because the int overload excludes its maximum.
            // The last bonus gets 0 plus a value whose lower bound is twice
            // HowManyLastOnWayMobsNeedToKill plus one.
            double coefficient = _mobsLeft / (float) _bonuses.Count;
            for (var i = 0; i < _bonuses.Count; i++)
            {
                _pointsOfGenerate[i] = (int) ((_bonuses.Count - (i + 1)) * coefficient) +
                                       RandomGenerate((int) Math.Ceiling(coefficient), i + 1 == _bonuses.Count);
            }
        }
    }

    private void GenerateBonus()
    {
        OnMakeNewBonusMob.SafeInvoke(_bonuses[_lastGenMob]);
        _lastGenMob++;
    }

    private int RandomGenerate(int seed, bool last = false)
    {
        int random;
        if (!last)
        {
            random = Random.Range(0, seed - 1);
        }
        else
        {
            random = Random.Range(SingletonGameObject<PathConfig>.Instance.HowManyLastOnWayMobsNeedToKill*2+1, seed - 1);
        }
        return random;
    }

    public void FailToMakeBonus()
    {
        // Before the first bonus fires there is no earlier threshold, so nothing changes and the
        // index never goes negative.
        if (_lastGenMob > 0)
            _pointsOfGenerate[_lastGenMob-1] -= SingletonGameObject<PathConfig>.Instance.HowManyLastOnWayMobsNeedToKill;
    }
}
