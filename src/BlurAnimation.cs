/*
 * Drives the BlurCamera on the same GameObject from no blur to full blur, or back again, over
 * TimeEffect seconds of real time. StartBlur and FinishBlur check whether the camera component is
 * enabled, then call Play, which resets the timer, enables the camera and raises
 * EventAnimationStarted. Update then moves the blur fraction each frame and raises
 * EventAnimationFinished once the time is up. Awake must run first, because it finds the
 * BlurCamera and disables it.
 */
using System;
using UnityEngine;

[Serializable]
public class BlurAnimation : MonoBehaviour
{
    bool _isInit = false;

    bool _notAnimate;
    bool _isStart;
    [SerializeField]
    public float TimeEffect = 0.25f;
    float _time;

    BlurCamera _blurEffect;

    float _lastTickTime;

    public Action<BlurAnimation> EventAnimationStarted;
    public Action<BlurAnimation> EventAnimationFinished;

	void Awake ()
    {
        InitPref();
        _blurEffect.enabled = false;
	}

    /// <summary>
    /// Setting _notAnimate keeps Update idle; Play calls this and then clears the flag to begin
    /// animating.
    /// </summary>
    void InitPref()
    {
        _notAnimate = true;
        if(_isInit) return;
        _isInit = false;
        _blurEffect = gameObject.GetComponent<BlurCamera>();
    }

    public void StartBlur()
    {
        if (_blurEffect.enabled) return;

        Play(true);
    }

    public void FinishBlur()
    {
        if (!_blurEffect.enabled) return;

        Play(false);
    }

    void Play(bool isStart)
    {
        InitPref();

        _notAnimate = false;
        _isStart = isStart;
        _time = 0;
        _blurEffect.IsDisableBlur = false;
        _blurEffect.enabled = true;

        _lastTickTime = Time.realtimeSinceStartup;

        EventAnimationStarted.SafeInvoke(this);
    }

    void Update()
    {
        if(_notAnimate) return;

        // Uses real time rather than Time.deltaTime, so the animation still runs when
        // timeScale is 0.
        _time += Time.realtimeSinceStartup - _lastTickTime;
        _lastTickTime = Time.realtimeSinceStartup;

        // Clamping to TimeEffect makes the final SetBlur below get exactly 1 when starting and 0
        // when finishing. Setting IsDisableBlur on finishing makes BlurCamera disable itself after
        // its next render.
        if (_time >= TimeEffect)
        {
            _time = TimeEffect;
            _notAnimate = true;
            _blurEffect.IsDisableBlur = !_isStart;
            EventAnimationFinished.SafeInvoke(this);
        }

        // Example: with TimeEffect 0.25 and 0.1 s elapsed, this calls SetBlur(0.4) when starting
        // and SetBlur(0.6) when finishing.
        if (_isStart)
            _blurEffect.SetBlur(_time / TimeEffect);
        else
            _blurEffect.SetBlur(1 - _time / TimeEffect);
    }

    public BlurCamera BlurCamera { get { return _blurEffect; } }
    public bool IsBlureActive { get { return _blurEffect.enabled; } }
}
