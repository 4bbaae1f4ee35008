/*
 * Makes the attached object pulse in scale, growing from 1.0 to just over 1.1 and shrinking back,
 * for LOOP_COUNT cycles after StartTriggerAni is called. It then returns to unit scale and invokes
 * the endAni callback. Update runs a three-state machine held in _btnState. StopTriggerAni forces
 * the idle state, which sets the scale back to one on every frame.
 */
using UnityEngine;

public class BonuseButtonAni:MonoBehaviour {


    public static int BTN_STATE_LARGER = 1;
    public static int BTN_STATE_SMALLER = 2;
    public static int BTN_STATE_INIT = 0;
    public delegate void EndAnimation();
    public EndAnimation endAni = null;
    public int LOOP_COUNT = 3;

    /// <summary>
    /// The step is applied per frame, so one grow-and-shrink cycle takes roughly 40 frames, and the
    /// speed depends on the frame rate.
    /// </summary>
    private static float SCALE_STEP = 0.005f;

    private int _btnState = BTN_STATE_INIT;
    private float _initScale = 1.0f;
    private int _loopCount = 0;
    private int _scaleCount = 0;

    void Update()
    {
        if (_btnState == BTN_STATE_LARGER)
        {
            _initScale += SCALE_STEP;
            this.gameObject.transform.localScale = new Vector3(_initScale, _initScale, 1);
            if (_initScale > 1.1f)
            {
                _btnState = BTN_STATE_SMALLER;
            }
        }
        else if (_btnState == BTN_STATE_SMALLER)
        {
            _initScale -= SCALE_STEP;
            this.gameObject.transform.localScale = new Vector3(_initScale, _initScale, 1);
            if (_initScale < 1.0f)
            {
                // Each drop below 1.0 counts one cycle. With LOOP_COUNT 3, the third drop ends the
                // run and fires the callback.
                _loopCount++;
                _btnState = BTN_STATE_LARGER;

                if (_loopCount >= LOOP_COUNT)
                {
                    _btnState = BTN_STATE_INIT;
                    _loopCount = 0;
                    if (endAni != null)
                    {
                        endAni();
                    }
                }
            }
        }
        else if (_btnState == BTN_STATE_INIT)
        {
            this.gameObject.transform.localScale = Vector3.one;
        }

    }

    public void StartTriggerAni()
    {
        _btnState = BTN_STATE_LARGER;
    }

    public void StopTriggerAni()
    {
        _btnState = BTN_STATE_INIT;
    }

    public int btnState()
    {
        return _btnState;
    }
}
