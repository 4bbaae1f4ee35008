/*
 * Pulls the path toward the draft position at draft speed, slowing near the lead main mob and
 * ending the draft once that slowed speed falls to the wave speed.
 */
using UnityEngine;

class DraftState : PathState
{

    public DraftState(PathController path)
        : base(path)
    { }


    public override void Update()
    {
    }
    public override void Init()
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfxDraft();
    }

    public override void Reset()
    {
    }
    public override void BehaviorStep()
    {
        bool draftEnd = false;

        float speed = SingletonGameObject<PathConfig>.Instance.DraftSpeed;
        if (_groups.Main.Count == 0)
        {
            _pathController.Steering(speed * Time.deltaTime);
            return;
        }

        MobSimple mainMob = _groups.Main[0];
        float distance = _pathController.PositionDraft - mainMob.PositonInPath;
        if (distance < SingletonGameObject<PathConfig>.Instance.DraftArrivalThreshold)
        {
            // Within the threshold, speed scales with the remaining gap: a threshold of 10 and a
            // distance of 5 give half the draft speed.
            speed = (SingletonGameObject<PathConfig>.Instance.DraftSpeed * distance) / SingletonGameObject<PathConfig>.Instance.DraftArrivalThreshold;

            // This last step runs at wave speed, and EndDraft is called after it.
            if (speed <= _pathController.WaveSpeed)
            {
                speed = _pathController.WaveSpeed;

                draftEnd = true;
            }
        }

        float moveStep = (speed) * Time.deltaTime;

        _pathController.Steering(moveStep);

        if (draftEnd)
            _pathController.EndDraft();
    }
}
