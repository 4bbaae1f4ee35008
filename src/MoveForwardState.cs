/*
 * Moves the main group at wave speed times the group's speed factor. After a collapse slows that
 * factor, it climbs back to 1. The position of the last mob is recorded as the respawn length.
 */
using UnityEngine;

class MoveForwardState : PathState
{
    public MoveForwardState(PathController path)
        : base(path)
    { }


    public override void Init()
    {
        // если в пути есть сферы, то 
        if (_pathController.Groups.Main.Count > 0 && _pathController.LengthRespawn < 0)
            _pathController.LengthRespawn = _pathController.Groups.Main.Last.PositonInPath;
    }
    public override void Update()
    { }

    public override void Reset()
    {
    }

    public override void BehaviorStep()
    {
        var moveStep = _pathController.WaveSpeed * Time.deltaTime * _pathController.Groups.Main.Speed;
        _pathController.Steering(moveStep);
        if (_pathController.Groups.Main.Speed < 1)
            _pathController.Groups.Main.Speed += Time.deltaTime*SingletonGameObject<PathConfig>.Instance.AfterCollapseBackReturnSpeed;

        if (_pathController.Groups.Main.Speed > 0)
        {
            _pathController.LengthRespawn = _groups.Main.Last == null
                ? SingletonGameObject<PathConfig>.Instance.DistanceRespawn
                : _groups.Main.Last.PositonInPath;

            // One frame's increase can pass 1; this clamps it back.
            if (_pathController.Groups.Main.Speed > 1)
                _pathController.Groups.Main.Speed = 1;
        }
    }
}
