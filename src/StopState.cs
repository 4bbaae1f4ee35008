/*
 * A path state that does nothing on any call, so no steering happens while it is current.
 */
using UnityEngine;

/// <summary>
/// Состояние остановки
/// </summary>
class StopState : PathState
{
    public StopState(PathController path)
        : base(path)
    { }

    public override void Init()
    { }

    public override void Reset()
    {
    }
    public override void Update()
    { }
    public override void BehaviorStep()
    {
    }
}
