/*
 * Flies a UI element in a straight diagonal from a start point for a fixed time, then raises
 * OnFlyEnd and resets. StartFromPoint takes the horizontal direction from the static Side shared
 * by all instances. Side flips on every non-shadow start, so successive numbers alternate left and
 * right. The bounds checks can override it and move the start point. Update advances the position
 * each frame until the time runs out.
 */
using System;
using UnityEngine;

public class FlyingFromPosition : MonoBehaviour, IResetable
{
    public float YflySpeed = 100f;
    public float XflySpeed;

    public float TimeOfFlyingInSec = 0.8f;       // 数字飞起来的砖程多长的.

    [HideInInspector]
    public Action<GameObject> OnFlyEnd;

    private Vector2 _startPoint;
    private Vector2 _currentPoint;

    private int _localSide;
    /// <summary>
    /// 1 flies right and -1 flies left; it is shared by every instance.
    /// </summary>
    public static int Side = 1;
    private int _topBorderChecker;

    private RectTransform _transform;

    private bool _isFlying;

    float _deltaTime;

    float _cameraHeight;
    float _cameraWidth;

    private float _currentFlyingTime;


    private static Vector3 LEFT = new Vector3(0, 0, 10);
    private static Vector3 RIGHT = new Vector3(0, 0, 350);


    void Awake()
    {
        _transform = gameObject.GetComponent<RectTransform>();

        _cameraHeight = Camera.main.orthographicSize;
        // These are the half-height and half-width of the orthographic view, used as bounds around
        // the origin.
        _cameraWidth = Camera.main.aspect * _cameraHeight;
    }

    void Update()
    {
        if (_isFlying)
        {
            _deltaTime = Time.deltaTime;
            _currentPoint.x += XflySpeed * _localSide * _deltaTime;
            _currentPoint.y += YflySpeed * _deltaTime * _topBorderChecker;

            _currentFlyingTime += _deltaTime;
            _transform.position = _currentPoint;

            if (_currentFlyingTime >= TimeOfFlyingInSec)
            {
                OnFlyEnd.SafeInvoke(gameObject);
                Reset();
            }
        }
    }
        

    public void Reset()
    {
        _isFlying = false;
        _currentFlyingTime = 0;

        // Reset clears the listener, so each flight needs its handler added again.
        OnFlyEnd = null;
    }

    /// <summary>
    /// 开始飞行过程
    /// </summary>
    /// <param name="startPoint"></param>
    public void StartFromPoint(Vector2 startPoint, bool isShadow = false)
    {
        if (!isShadow)
        { 
            Side = Side == 1 ? -1 : 1;                
        }


        float nextPointYPosition = YflySpeed*TimeOfFlyingInSec;
        // If rising for the whole flight would pass the top, the start drops by the rise and
        // vertical motion is turned off. With speed 100 and time 0.8, the rise is 80.
        if (startPoint.y + nextPointYPosition > _cameraHeight)
        {
            startPoint.y -= nextPointYPosition;
            _topBorderChecker = 0;
        }
        else
        {
            _topBorderChecker = 1;
        }
        
        float nextPointXPosition = XflySpeed*TimeOfFlyingInSec;
        if (startPoint.x + nextPointXPosition > _cameraWidth)
        {
            Side = -1;
        }

        if (startPoint.x - nextPointXPosition < -_cameraWidth)
        {
            Side = 1;
        }

        _localSide = Side;
        if (_localSide == 1)
        {
            _transform.localEulerAngles = RIGHT;
        }
        else
        {
            _transform.localEulerAngles = LEFT;
        }



        

        _startPoint = startPoint;
        if (isShadow)
        {
            // The shadow copy starts 5 units left of and 5 units above the real one.
            _startPoint.x -= 5;
            _startPoint.y += 5;
        }

        _isFlying = true;
        _transform.position = _startPoint;
        _currentPoint = _startPoint;
    }
}
