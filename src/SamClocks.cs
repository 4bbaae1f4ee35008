/*
 * Draws a countdown clock for the eraser bonus. StartClocks stamps a start time and an end time
 * EraserBonusTime apart, and Update turns the elapsed time into a 0-to-1 progress that rotates the
 * arrow and empties the image fill. It plays the timer sound at the start and stops it at the end.
 * Setting TimerPaused to true resets the clock to zero and re-arms both sounds; setting it to
 * false starts the clock again.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour для стрелочек часов на сэме
/// </summary>
public class SamClocks : MonoBehaviour
{
    public Transform _arrow;
   
    public float _startDelay = 1f;

    /// <summary>
    /// A negative stamp means the clock is stopped, and Update then does nothing.
    /// </summary>
    private float _startStamp = -1;

    public void StartClocks()
    {
        if(_forcePause)
        {
            return;
        }

        _startStamp = Time.time;
        _endStamp = _startStamp + SingletonGameObject<PathConfig>.Instance.EraserBonusTime;
    }
    private bool _forcePause;
    private float _endStamp;
    private bool _isNotStartAudio;
    private bool _isNotEndAudio;
    void OnEnable()
    {
        // A freshly enabled clock is reset and stopped but not held, so StartClocks starts it.
        TimerPaused = true;
        _forcePause = false;
    }

    void OnDisable()
    {
        _startStamp = -1;
        Singleton<AudioControllerDalrivio>.Instance.StopSfx("sam_time_stop");
    }

    // Update is called once per frame
    void Update()
    {
        if(_startStamp < 0)
            return;

        // With EraserBonusTime 10 and 2.5 seconds elapsed, progress is 0.25.
        var progress = (Time.time - _startStamp )/(_endStamp - _startStamp);
        // Because of the else-if, the stop check runs at least one frame after the start sound.
        // Each sound fires once until TimerPaused is set to true again.
        if (_isNotStartAudio && progress >= 0)
        {
            _isNotStartAudio = false;
            Singleton<AudioControllerDalrivio>.Instance.PlaySfx("sam_time_stop");
        }
        else if (_isNotEndAudio && progress >= 1)
        {
            _isNotEndAudio = false;
            Singleton<AudioControllerDalrivio>.Instance.StopSfx("sam_time_stop");
        }

        
        SetProgress(progress);
    }

    private void SetProgress(float prc)
    {
        if (prc <= 0f || prc >= 1f)
        {
            _arrow.localRotation = Quaternion.identity;
        }
        else
        {
            var rotation = _arrow.localRotation;
            // A progress of 0.25 turns the arrow -90 degrees about Z while the fill drops to 0.75.
            // At 0, and at 1 and beyond, the arrow returns to its rest rotation.
            rotation.eulerAngles = Vector3.forward*(-360f*prc);
            _arrow.localRotation = rotation;
        }
        GetComponent<UnityEngine.UI.Image>().fillAmount = 1f - prc;
    }

    /// <summary>
    /// Возвращает или устанавливает остановку стрелкои
    /// </summary>
    public bool TimerPaused
    {
        get { return _forcePause; } 
        set
        {
            _forcePause = value;   
            if(value)
            {
                _startStamp = -1f;
                _isNotEndAudio = true;
                _isNotStartAudio = true;
                SetProgress(0f);
            }
            else
            {
                StartClocks();
            }
        }
    }
}
