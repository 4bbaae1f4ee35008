/*
 * Animates a Text number from StartedValue toward a target over about _framesCount frames.
 * StartCounter works out a per-frame step and a direction from the gap, and Update adds that step
 * each frame until the value reaches the target. Disabling the component stops the run, and the
 * value reached becomes the starting point for the next call.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicCounter : MonoBehaviour
{
    int coef = 1;
    int _endValue;
    int _startedValue;
    int _step;
    [SerializeField]
    int _framesCount = 120;
    bool _countOn;

    [SerializeField]
    Text _textField;

    // Use this for initialization
    void Start()
    {
    }

    void OnDisable()
    {
        _countOn = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_countOn)
        {
            // Equal values end the run. This also covers StartCounter being called with the value
            // already shown.
            if (_startedValue == _endValue)
            {
                _countOn = false;
                return;
            }
            else
            {
                _startedValue += coef * _step;
                // The clamp keeps the last step from overshooting: 995 + 8 would be 1003, so it is
                // set back to 1000.
                if (coef == 1)
                {
                    if (_startedValue > _endValue)
                    {
                        _startedValue = _endValue;
                    }
                }
                else if (coef == -1)
                {
                    if (_endValue > _startedValue)
                    {
                        _startedValue = _endValue;
                    }
                }
                _textField.text = _startedValue.ToString();
            }
        }
    }

    public void StartCounter(int endValue)
    {
        _countOn = false;

        _endValue = endValue;

        if (_endValue > _startedValue)
        {
            // This is integer division. Going from 0 to 1000 over 120 frames gives a step of 8, so
            // the run takes 125 frames. A gap smaller than the frame count gives 0, which is
            // raised to 1 below.
            _step = (_endValue - _startedValue) / _framesCount;
            coef = 1;
        }
        else
        {
            _step = (_startedValue - _endValue) / _framesCount;
            coef = -1;
        }

        if (_step == 0)
            _step = 1;

        _countOn = true;
    }

    /// <summary>
    /// Setting StartedValue shows the value at once and makes it the base for the next
    /// StartCounter. Value only changes the text.
    /// </summary>
    public int StartedValue
    {
        get
        {
            return _startedValue;
        }
        set
        {
            _startedValue = value;
            _textField.text = value.ToString();
        }
    }
    public int EndValue
    {
        get
        {
            return _endValue;
        }
    }
    public int Value
    {
        set
        {
            _textField.text = value.ToString();
        }
    }
}
