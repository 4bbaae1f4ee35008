/*
 * Moves the mobs on a path backwards for a reverse bonus, then hands control back to forward
 * movement. Init fixes a target: the current respawn length minus the configured move-back
 * distance. Each BehaviorStep steers the main group backwards, which lowers LengthRespawn, until
 * that target is reached or no mobs remain on screen. OneMoreMob raises the target whenever a mob
 * slides back into the wait group, because that slide adds a spacing to LengthRespawn.
 */
using UnityEngine;
internal class BonusReverseState : PathState
{
    private float _endLenghtBack;

    public BonusReverseState(PathController path)
        : base(path)
    {
    }
    public override void Init()
    {
        _endLenghtBack = _pathController.LengthRespawn - SingletonGameObject<PathConfig>.Instance.MoveBackBonusDistansion;
    }

    public override void Update()
    {
    }

    public override void Reset()
    {
    }

    public override void BehaviorStep()
    {
        bool isEndEffect = false;

        float speed = _pathController.WaveSpeed;
        float returningRespawnDistance = _pathController.LengthRespawn - _endLenghtBack;
        if (returningRespawnDistance <= 0 || _pathController.Groups.CountMobsOnScreen() == 0)
        {
            isEndEffect = true;
        }

        // Negated absolute value, so the step always moves backwards whatever the sign of
        // Main.Speed; e.g. WaveSpeed 100, delta 0.02, Main.Speed -3 gives -6.
        float restOfMove = -Mathf.Abs(speed * Time.deltaTime * _pathController.Groups.Main.Speed);
        // A speed below -1 climbs toward -1 over time, a speed above -1 becomes 1, and exactly -1
        // is left unchanged.
        if (_pathController.Groups.Main.Speed < -1)
        {
            _pathController.Groups.Main.Speed += Time.deltaTime * SingletonGameObject<PathConfig>.Instance.AfterCollapseBackReturnSpeed;
        }
        else if (_pathController.Groups.Main.Speed > -1)
        {
            _pathController.Groups.Main.Speed = 1;
        }

        _pathController.Steering(restOfMove);

        if (isEndEffect)
        {
            _pathController.LengthRespawn = _groups.Main.Last == null
                                                ? SingletonGameObject<PathConfig>.Instance.DistanceRespawn
                                                : _groups.Main.Last.PositonInPath;
            _pathController.State = PathController.PathStates.MoveForward;
        }
    }

    public void OneMoreMob()
    {
        // Balances the spacing that FormMainToWait adds to LengthRespawn, so the remaining
        // distance computed in BehaviorStep stays the same.
        _endLenghtBack += SingletonGameObject<PathConfig>.Instance.DistanceRespawn;
    }
}
