/*
 * Runs the minefield bonus. SetMine places a mine sprite at the activation point near the path
 * end, and BombWasSetup arms it. The next BehaviorStep sets the trigger point and hands the path
 * to moving or stopped. From then on, Update follows the lead main mob and drives the mine's blink
 * animation. When that mob reaches the trigger, the mine explodes once and collapses the run of
 * front mobs inside the bonus distance. It then keeps collapsing each lead mob that reaches that
 * point until the fire time ends. Reset removes the mine and every explosion object.
 */
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal class MinefieldState : PathState
{
    private bool _isActive;
    /// <summary>
    /// Set once the first explosion has happened. After that, lead mobs reaching _deadPoint
    /// collapse one at a time.
    /// </summary>
    private bool _activated;
    /// <summary>
    /// Starts at the activation zone and moves back to the bonus distance when the mine explodes.
    /// </summary>
    private float _deadPoint;
    private float _fireTime;
    private bool _samSetBombs;
    private float _blinkDistansion;
    private float _animSpeed;

    private GameObject _mineSprite;
    private Animator _mineAnimator;
    private List<GameObject> _booms;

    public MinefieldState(PathController path)
        : base(path)
    {
        _booms = new List<GameObject>();
    }

    public override void Init()
    {
        _samSetBombs = false;
        // Blinking starts once the lead mob passes this point, which is the same point that later
        // bounds the blast.
        _blinkDistansion = _pathController.PathLength - SingletonGameObject<PathConfig>.Instance.MineFieldBonusDistance;
        _animSpeed = 1;
    }

    public override void Reset()
    {
        _isActive = false;
        if (_mineSprite != null)
        {
            Object.Destroy(_mineSprite);
        }
        if (_booms != null)
        {
            foreach (GameObject boom in _booms)
            {
                Object.Destroy(boom);
            }
            _booms.Clear();
        }
    }

    public override void Update()
    {

        if (_isActive)
        {
            if (_samSetBombs)
            {
                if (_mineAnimator != null)
                {
                    if (_groups.Main.Count > 0 && _groups.Main.First().PositonInPath > _blinkDistansion)
                    {
                        _mineAnimator.Play("Blink");
                        // Blinking speeds up as the lead mob nears the path end. With bonus
                        // distance 100, path length 1000 and the mob at 950, the speed is 1 + 100
                        // / 50 = 3.
                        _animSpeed = 1 + SingletonGameObject<PathConfig>.Instance.MineFieldBonusDistance / (_pathController.PathLength - _groups.Main.First().PositonInPath);
                        _mineAnimator.speed = _animSpeed;
                    }
                    else
                    {
                        _animSpeed = 1;
                        _mineAnimator.Play("Idle");
                    }
                }
                if (_groups.Main.Count > 0 && _groups.Main.First().PositonInPath >= _deadPoint)
                {
                    if (_activated)
                    {
                        // After the blast, each lead mob that reaches the point scores and
                        // collapses on its own, at index 0 only.
                        _pathController.OnAddScoreEffect.SafeInvoke(BonusType.Minefield, new MobsInfo.BonusMobType[] {  _pathController.Groups.Main[0].BonusType },
                            _pathController.GetScorePositionInCenterOfPart(_pathController.Groups.Main[0].PositonInPath, _pathController.Groups.Main[0].PositonInPath));
                        _pathController.DoCollapseInGroup(0, 0, _pathController.Groups.Main, true, 1);
                    }
                    else
                    {
                        _activated = true;
                        // Starts at minus this frame's delta, so the increment below brings it to
                        // zero in the same frame and the fire time counts from the blast.
                        _fireTime = -Time.deltaTime;
                        _deadPoint = _pathController.PathLength - SingletonGameObject<PathConfig>.Instance.MineFieldBonusDistance;
                        // k ends as the index of the last mob in the unbroken run from the head
                        // that is still at or past the new point. With mobs at 990, 980 and 890
                        // and the point at 900, k is 1.
                        int k = -1;
                        foreach (MobSimple mob in _groups.Main)
                        {
                            if (mob.PositonInPath < _deadPoint)
                                break;
                            k++;
                        }

                        if (k != -1)
                        {
                            Object.Destroy(_mineSprite);
                            MakeBoom();
                            _pathController.OnAddScoreEffect.SafeInvoke(BonusType.Minefield,_pathController.Groups.Main.GetMobsBonusTypes(0, k),
                                _pathController.GetScorePositionInCenterOfPart(_pathController.Groups.Main[0].PositonInPath, _pathController.Groups.Main[k].PositonInPath));
                            _pathController.DoCollapseInGroup(0, k, _pathController.Groups.Main, true, 1);
                        }

                    }
                }
                if (_activated)
                {
                    _fireTime += Time.deltaTime;
                    // When the fire time is over, Update does nothing until BehaviorStep arms the
                    // state again.
                    if (_fireTime >= SingletonGameObject<PathConfig>.Instance.MineFieldFireTime)
                    {
                        _isActive = false;
                    }
                }
            }
        }
    }

    public override void BehaviorStep()
    {
        if (_samSetBombs)
        {
            // This runs only after BombWasSetup. The state then hands over: forward if the wave
            // has mobs, otherwise stop.
            _deadPoint = _pathController.PathLength - SingletonGameObject<PathConfig>.Instance.MineFieldActivationZone;
            _isActive = true;
            _activated = false;
            if (_groups.CountInWave() > 0)
            {
                _pathController.State = PathController.PathStates.MoveForward;
            }
            else
            {
                _pathController.State = PathController.PathStates.Stop;
            }
        }
    }

    public void SetMine()
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("sam_mine_set", true, false);
        // Removing any earlier sprite first keeps a single mine on the path.
        Object.Destroy(_mineSprite);
        float strait = _pathController.PathLength - SingletonGameObject<PathConfig>.Instance.MineFieldActivationZone;
        LineSimple line = _pathController.GetLineByPathPoint(strait);
        string path = "p-MineWall";
        Vector2 angles = Vector2.zero;
        // A Down shadow takes the floor prefab. Right takes the wall turned 180 degrees about y.
        // Any other value takes the unrotated wall.
        switch (line.ShadowType)
        {
            case Line.ShadowType.Down:
                path = "p-MineFloor";
                break;
            case Line.ShadowType.Right:
                angles.y = 180;
                break;
        }
        GameObject prefab = ResourceManager.GetResource<GameObject>(path);
        _mineSprite = Object.Instantiate(prefab) as GameObject;
        _mineSprite.transform.localEulerAngles = angles;
        Vector2 coor = Vector2.zero;
        line.GetCoorFoot(strait, ref coor);
        _mineSprite.transform.position = coor;
        _mineAnimator = _mineSprite.GetComponent<Animator>();
    }

    private void MakeBoom()
    {
        Singleton<AudioControllerDalrivio>.Instance.PlaySfx("mine_explosion", true, false);

        Vector2 scale = new Vector2(0.2f, 0.2f);
        Vector2 coor = Vector2.zero;
        GameObject boomGrouper = new GameObject();
        GameObject boom = MobEffect.RunEffect("SpecExplode", boomGrouper.transform);
        _mineSprite.transform.localScale = scale;
        boom.transform.SetParent(boomGrouper.transform);
        boomGrouper.transform.SetParent(_pathController.EffectsLayer.transform);
        boomGrouper.transform.position = _mineSprite.transform.position;
        _booms.Add(boomGrouper);

        // Extra bursts are one per two mob radii of bonus distance, minus two, spaced 2.5 radii
        // apart back from the end. With distance 100 and radius 5, that is 8 bursts at 12.5
        // through 100 before the end.
        int count = (int)(SingletonGameObject<PathConfig>.Instance.MineFieldBonusDistance / (SingletonGameObject<PathConfig>.Instance.MobRadius * 2)) - 2;
        float strait = 0;
        for (int i = 0; i < count; i++)
        {
            boomGrouper = new GameObject();
            boom = MobEffect.RunEffect("SpecExplode", boomGrouper.transform);
            boom.transform.SetParent(boomGrouper.transform);
            boomGrouper.transform.SetParent(_pathController.EffectsLayer.transform);

            _mineSprite.transform.localScale = scale;
            strait = _pathController.PathLength - SingletonGameObject<PathConfig>.Instance.MobRadius * 2.5f * (i + 1);
            _pathController.GetLineByPathPoint(strait).GetCoorFoot(strait, ref coor);
            boomGrouper.transform.position = coor;
            _booms.Add(boomGrouper);
        }

        // After the blast, the bonus button is re-enabled and its image, icon and price are set
        // back to opaque white.
        Singleton<GameLogicManager>.Instance.LevelController.ballButtonEnable = 1;
        GameObject btnObj = GameObject.Find("Minefield").gameObject;
        toolsChangebtn(btnObj);
    }

    public void toolsChangebtn(GameObject btnObj)
    {
        Color nColor = new Color(1, 1, 1, 1);
        btnObj.gameObject.GetComponent<UnityEngine.UI.Image>().color = nColor;
        btnObj.gameObject.transform.FindChild("Ico").gameObject.GetComponent<UnityEngine.UI.Image>().color = nColor;
        btnObj.gameObject.transform.FindChild("Price").gameObject.GetComponent<UnityEngine.UI.Text>().color = nColor;
    }

    public void BombWasSetup()
    {
        // Read by BehaviorStep and Update; only Init clears it.
        _samSetBombs = true;
    }
}
