/*
 * Shows the frame rate and frame time in this object's Text component. Frames are counted each
 * Update, and every half second the count is divided by the time that has passed. For example, 30
 * frames in 0.5 s gives 60.00 FPS and 16.7 ms.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFps : MonoBehaviour
{
    protected Text _fps_text;
    /// <summary>
    /// Starts at 0, so the first reading covers the time since the app started.
    /// </summary>
    protected double _lastInterval;
    protected int _frames = 0;
    protected double _updateInterval = 0.5;

    // Use this for initialization
	void Start () 
    {
        _fps_text = gameObject.GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Objects without a Text component never count frames.
        if(_fps_text != null)
        {
            updFps();
        }
	}

    protected void updFps()
    {
        _frames++;
        
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > _lastInterval + _updateInterval)
        {
            double fps = _frames / (timeNow - _lastInterval);
            // The floor keeps the division finite when the measured rate is zero.
            float ms = 1000.0f / Mathf.Max((float)fps, 0.00001f);

            _fps_text.text = fps.ToString("f2") + " FPS  " + ms.ToString("f1") + "ms ";

            _frames = 0;
            _lastInterval = timeNow;       
        }
    }
}
