/*
 * Represents a colored trap placed on the path. The constructor takes a parent transform, and Init
 * instantiates the sprite prefab under it, tints it from MobControl.ColorTable and records a span
 * of path coordinates around its position. Init then shows the trap and starts its animation.
 * Callers read the span borders, the color and IsActive, and hide the trap through View(false).
 * Init must run before View, since the sprite and animator exist only after it.
 */
using UnityEngine;

public class TrapBonus
{
    private Vector2 _coordinateOnScreen;
    private float _coordinateInPath;
    private float _startBorder;
    private float _finishBorder;
    private bool _isActive = false;


    private GameObject _sprite;
    private SpriteRenderer _spriteRenderer;
    private Animator _animation;
    private MobsInfo.MobColor _color;
    private Transform _parrent;

    public float LifeTime;

    public TrapBonus(Transform parrent)
    {
        _parrent = parrent;
    }
    
    public void Init(Vector2 coordinate, MobsInfo.MobColor color, float positionInPath)
    {
        var prefab = ResourceManager.GetResource<GameObject>("p-0003");
        _sprite = Object.Instantiate(prefab) as GameObject;
        _sprite.transform.SetParent(_parrent);
        _spriteRenderer = _sprite.GetComponent<SpriteRenderer>();
        _animation = _sprite.GetComponent<Animator>();
        // The sprite must already exist when this setter runs, because it writes straight to the
        // instantiated object's transform.
        CoordinateOnScreen = coordinate;
        _color = color;
        _spriteRenderer.color = MobControl.ColorTable[color];
        PositionInPath = positionInPath;
        LifeTime = SingletonGameObject<PathConfig>.Instance.TrapBonusCloudLifeTime;
        View(true);
     
    }

    public float StartBorderInPathCoord
    {
        get { return _startBorder; }
    }

    public float FinishBorderInPathCoord
    {
        get { return _finishBorder; }
    }

    private float PositionInPath
    {
        set
        {
            _coordinateInPath = value;
            // The span reaches TrapBonusConvertRadius plus MobRadius on each side. With the
            // defaults of 48 and 36 and a position of 500, it covers 416 to 584.
            _startBorder = _coordinateInPath - SingletonGameObject<PathConfig>.Instance.TrapBonusConvertRadius -
                           SingletonGameObject<PathConfig>.Instance.MobRadius;
            _finishBorder = _coordinateInPath + SingletonGameObject<PathConfig>.Instance.TrapBonusConvertRadius +
                            SingletonGameObject<PathConfig>.Instance.MobRadius;
        }
    }

    private Vector2 CoordinateOnScreen
    {
        set
        {
            _sprite.transform.position = value;
        }
    }
 
    
    public void View(bool value)
    {
        _sprite.SetActive(value);
        _isActive = value;

        if (_isActive)
            _animation.Play(0);
        else
            _animation.StopPlayback();
    }

    public bool IsActive
    {
        get { return _isActive; }
    }

    public MobsInfo.MobColor Type
    {
        get { return _color; }
    }
}
