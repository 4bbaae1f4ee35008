/*
 * On a lost level, removes the waiting mobs, opens the finish portal and switches the audio. Each
 * step then drives the mobs left in the wave forward at twice the draft speed.
 */
using UnityEngine;

/// <summary>
/// Состояние поражения на уровнях
/// </summary>
class FailLevelState : PathState
{
    public FailLevelState(PathController path)
        : base(path)
    { }


    public override void Init()
    {
        foreach (var mob in _pathController.Groups.Wait)
        {
            mob.Destroy();
        }
        _pathController.Groups.Wait.Clear();
        _pathController.OpenFinishPortal();
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("monsters_chain_disappear", true, false);
        Singleton<AudioControllerDalrivio>.Instance.StopMusic();
    }
    public override void Update()
    { }

    public override void Reset()
    {
    }
    public override void BehaviorStep()
    {
        // Once the wave is empty, the path stops moving.
        if (_groups.CountInWave() == 0)
        {
            return;
        }
        float speed = SingletonGameObject<PathConfig>.Instance.DraftSpeed * 2;
        float moveStep = speed * Time.deltaTime;
        _pathController.Steering(moveStep);
    }
}
