/*
 * Holds the path for a bonus pause: each step adds the frame time and returns the path to moving
 * forward once no mobs are on screen or the configured stay time is reached.
 */
using UnityEngine;

/// <summary>
/// Состояние Бонуса - Хронометр
/// </summary>
class BonusStopperState : PathState
{
    private float _time;

    public BonusStopperState(PathController path)
        : base(path)
    { }


    public override void Init()
    {
        // The timer restarts on every activation, so each pause lasts the full stay time.
        _time = 0;
    }
    public override void Update()
    { }

    public override void Reset()
    {
    }
    public override void BehaviorStep()
    {
        if (_pathController.Groups.CountMobsOnScreen() == 0)
            _pathController.State = PathController.PathStates.MoveForward;

        _time += Time.deltaTime;

        if (_time >= SingletonGameObject<PathConfig>.Instance.StopperBonusPathStaySec)
            _pathController.State = PathController.PathStates.MoveForward;
    }
}
