/*
 * Lets the player fling mobs off the path. Swipe records the pressed mob and the start point.
 * BehaviorStep measures the drag until it passes the configured minimum and then launches the mob.
 * Update moves each launched mob until its body leaves the camera frustum, where it is destroyed.
 * The frustum planes are taken once, in the constructor.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Состояние Бонуса - Ластик
/// </summary>
class EraserBonus : PathState
{
    private Plane[] _planes;
    public EraserBonus(PathController path)
        : base(path)
    {
        _swipedMobs = new List<MobSimple>();
        _planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
    }

    public override void Init()
    {
        _clicked = false;
    }

    public override void Reset()
    {
    }
    public override void Update()
    {
        // Iterates backward so that removing an entry does not skip the next one.
        for (int i = _swipedMobs.Count - 1; i >= 0; i--)
        {
            _swipedMobs[i].SwipeUpdate();
            if(!GeometryUtility.TestPlanesAABB(_planes, _swipedMobs[i].MobView.Body.bounds))
            {
                _swipedMobs[i].Destroy();
                _swipedMobs.Remove(_swipedMobs[i]);
            }
        }
    }
    public override void BehaviorStep()
    {
        // Releasing the button before the threshold ends the drag without any swipe.
        if (Input.GetMouseButtonUp(0))
        {
            _clicked = false;
            _currentSwipe = (Vector2) Input.mousePosition - _firstPressPos;

        }

        if (_clicked)
        {
            _currentSwipe = (Vector2) Input.mousePosition - _firstPressPos;
            if (_currentSwipe.magnitude >
                SingletonGameObject<PathConfig>.Instance.MinimumDistanceToSwipe)
            {

                _clicked = false;
                // The flung mob loses its collider and goes to the path controller. It stays
                // tracked here until it goes off screen.
                _swipedMob.IsCollider = false;
                _swipedMob.Swipe = _currentSwipe;
                _swipedMobs.Add(_swipedMob);
                _pathController.SwipeMob(_swipedMob);


            }
        }
    }

    public void Swipe(MobSimple mob)
    {
        _swipedMob = mob;
        _clicked = true;
        _firstPressPos = Input.mousePosition;
    }

    private Vector2 _firstPressPos;
    private Vector2 _currentSwipe;
    private bool _clicked;
    private MobSimple _swipedMob;
    private List<MobSimple> _swipedMobs;
}
