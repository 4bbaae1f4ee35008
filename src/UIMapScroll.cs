/*
 * Drives a horizontally scrolling, zoomable level map with parallax background layers. Init sizes
 * the content so the main background fills the viewport height, derives the zoom limits from that
 * scale and centres on the current level. Update handles two-finger pinch and the Vertical axis
 * for zoom, clamps the content inside the viewport and hides level and movie buttons outside an
 * enlarged view rect. LateUpdate then places each parallax layer as a fixed multiple of the
 * content's anchored position. Every zoom change goes through the Zoom setter, which rescales the
 * content and recomputes the layer multipliers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMapScroll : UIScrollListController
{
    [SerializeField]
    private RectTransform _mainBackground;
    [SerializeField]
    private RectTransform[] _parallaxLayers;
    [SerializeField]
    private RectTransform _levelsLayer;
    [SerializeField]
    private GameObject _levelButtonSample;
    [SerializeField]
    private UIMapLocations _locations;

    /// <summary>
    /// One multiplier per parallax layer, or null when there are none; every loop over
    /// _parallaxLayers indexes it.
    /// </summary>
    private float[] _parallaxCoefs;

    protected RectTransform _contentTr;
    /// <summary>
    /// Stays 0 until the first setup, which guards the zoom limits from being scaled twice.
    /// </summary>
    protected float _zoomBase;
    protected float _scrollZoom = 1.0f;
    protected float _zoomStep = 0.5f;
    protected float _zoomMax = 1.0f;
    protected float _zoomMin = 1.0f;

    protected bool _pinchMode;
    /// <summary>
    /// Finger distance and zoom recorded when a pinch starts; later zoom is their ratio applied to
    /// _pinchZoomBase.
    /// </summary>
    protected float _pinchBase;
    protected float _pinchZoomBase;

    private Rect _occlusionRect;
    private List<GameObject> _occludeeButtons;

    protected override void Init()
    {
        SetupScalesAndParallaxes();
        // Runs after the setup, so ScaleCoef receives the zoom chosen there.
        UIMapLocations.ScaleCoef = _content.transform.localScale.x;
        PrepareOcclusionParams();
    }

    private void OnEnable()
    {
        Input.multiTouchEnabled = true;
    }

    private void OnDisable()
    {
        // Multi-touch is on only while the map is enabled, and it is restored when the app
        // resumes.
        Input.multiTouchEnabled = false;
    }

    private void OnApplicationPause(bool isPaused)
    {
        if (!isPaused)
            Input.multiTouchEnabled = true;
    }

    protected override int CalcScrollListElementsCount() { return 0; }

    private void SetupScalesAndParallaxes()
    {
        if (_parallaxLayers.Length > 0)
        {
            _parallaxCoefs = new float[_parallaxLayers.Length];
        }
        else
        {
            _parallaxCoefs = null;
        }

        _contentTr = _content.GetComponent<RectTransform>();
        var scrollRect = _scrollRect.GetComponent<RectTransform>().rect;

        var mainBackgroundWidth = _mainBackground.GetWidth();
        // Scale that makes the background exactly as tall as the viewport: viewport height 1080
        // over background height 2160 gives 0.5.
        var hZoomCoef = scrollRect.height / _mainBackground.GetHeight();
        _contentTr.SetWidth(mainBackgroundWidth);
        _contentTr.SetX(0);
        _contentTr.localScale = Vector3.one * hZoomCoef;

        CalcParallaxesCoefs();

        if (_zoomBase <= 0.0f)
        {
            // Limits and step are multiplied by the base scale. With the defaults, min and max
            // both become hZoomCoef, so Zoom clamps every value to it. In the example above the
            // step becomes 0.25.
            _zoomBase = _scrollZoom = hZoomCoef;
            _zoomMin *= _scrollZoom;
            _zoomMax *= _scrollZoom;
            _zoomStep *= _scrollZoom;
        }

        ZoomToCurrentLevel();
    }

    public void ZoomToCurrentLevel()
    {
        // The request is clamped by the setter; a zero level position means no level was found, so
        // zoom falls back to the base.
        Zoom = _zoomMax * 0.8f;
        Vector2 levelPosition = _locations.GetCurrentLevelPosition();
        if (levelPosition == Vector2.zero)
            Zoom = _zoomBase;
        if ((Vector2)_scrollRect.transform.position != Vector2.zero)
        {
            levelPosition-=(Vector2)_scrollRect.transform.position;
        }
        RectTransform meRectTransform = this.gameObject.GetComponent<RectTransform>();
        Vector2 scrollRectCenter = meRectTransform.rect.center;
        // Shifts content so the level lands at this rect's centre.
        _contentTr.anchoredPosition -= (levelPosition - scrollRectCenter);

        // Take into account per layer shift
        for (int i = 0; i < _parallaxLayers.Length; ++i)
        {
            if(_parallaxLayers[i] == _levelsLayer)
            {
                // Compensates for the levels layer's own parallax shift: a multiplier of -0.25
                // scales the position by 1.5.
                _contentTr.anchoredPosition *= 1.0f - _parallaxCoefs[i] * 2.0f;
                break;
            }
        }

        CheckBounds();
        CalcParallaxesCoefs();
    }

    protected void PrepareOcclusionParams()
    {
        RectTransform meRectTransform = this.gameObject.GetComponent<RectTransform>();
        // The view rect is this object's local rect scaled by its lossy scale and a further 20%,
        // leaving a margin before buttons are hidden.
        Vector2 parentHalfScale = meRectTransform.transform.lossyScale * 1.2f;
        _occlusionRect = meRectTransform.rect;

        _occlusionRect.Set(
            _occlusionRect.min.x * parentHalfScale.x, _occlusionRect.min.y * parentHalfScale.y,
            _occlusionRect.size.x * parentHalfScale.x, _occlusionRect.size.y * parentHalfScale.y
            );

        // Buttons are collected only once, so buttons added later are never culled.
        if (_occludeeButtons == null)
        {            
            UIMapLevelButton[] lvlButtons = this.transform.GetComponentsInChildren<UIMapLevelButton>();
            UIMovieButton[] moviesButtons = this.transform.GetComponentsInChildren<UIMovieButton>();
            _occludeeButtons = new List<GameObject>(lvlButtons.Length + moviesButtons.Length);
            foreach (UIMapLevelButton btn in lvlButtons)
            {
                _occludeeButtons.Add(btn.gameObject);
            }
            foreach (UIMovieButton btn in moviesButtons)
            {
                _occludeeButtons.Add(btn.gameObject);
            }
           
        }
    }

    protected void OccludeUpdate()
    {
        if (_occludeeButtons == null)
            return;

        // Buttons are switched each frame: off when outside the rect, on again when back inside.
        foreach (GameObject obj in _occludeeButtons)
        {
            // Tests the position relative to this object against a rect built in local units scaled
            // by lossy scale.
            if (!_occlusionRect.Contains(obj.transform.position - transform.position))
            {
                obj.SetActive(false);
                continue;
            }
            if (!obj.activeInHierarchy)
                obj.SetActive(true);
        }
    }

    private void Update()
    {
        // Zoom begin check
        if (Input.touchCount >= 2)
        {
            var fp1 = Input.GetTouch(0).position;
            var fp2 = Input.GetTouch(1).position;

            float distance = Vector2.Distance(fp1, fp2);
            var prevScrollZoom = _scrollZoom;

            if (_pinchMode)
            {                
                // Example: a pinch that began at 200 px and zoom 0.5, now at 300 px, requests 0.75
                // before clamping.
                Zoom = _pinchZoomBase * distance / _pinchBase;
                
                // Scales the position by the zoom ratio: going from 0.5 to 0.6 moves (100, 0) to
                // (120, 0).
                var pinchScroll = _contentTr.localPosition * _scrollZoom / prevScrollZoom;
                pinchScroll.z = _contentTr.localPosition.z;
                _contentTr.localPosition = pinchScroll;
                
                CheckBounds();
            }

            // The pinch is re-based when it starts or when clamping left zoom unchanged, so growth
            // is measured from the current finger distance. The ScrollRect is off so dragging does
            // not fight the pinch.
            if (!_pinchMode || prevScrollZoom == _scrollZoom)
            { 
                GetComponent<ScrollRect>().enabled = false;
                _pinchBase = distance;
                _pinchZoomBase = _scrollZoom;
                _pinchMode = true;
            }
        }
        else if (_pinchMode && Input.touchCount == 0)
        {
            // Scrolling resumes only after every finger lifts, not when one of two is raised.
            _pinchMode = false;
            GetComponent<ScrollRect>().enabled = true;
        }
        // Zoom end check

        // Keyboard zoom check
        float scrollAxis = Input.GetAxis("Vertical");
        if (scrollAxis != 0)
        {
            var prevScrollZoom = _scrollZoom;

            // Frame-rate independent: step times axis value times frame time.
            Zoom += _zoomStep * scrollAxis * Time.deltaTime;

            var keyZoomScroll = _contentTr.localPosition * _scrollZoom / prevScrollZoom;
            keyZoomScroll.z = _contentTr.localPosition.z;
            _contentTr.localPosition = keyZoomScroll;

            CheckBounds();
        }
        // Keyboard zoom end check
        OccludeUpdate();
    }

    protected void CheckBounds()
    {
        RectTransform contentTransform = _contentTr;
        RectTransform scrollerTransform = _scrollRect.GetComponent<RectTransform>();
        Vector2 scrollRectCenter = Vector2.zero;

        if((Vector2)_scrollRect.transform.position!= Vector2.zero)
        {
            Debug.Log(" = CheckBounds-with-FIX = " );
            scrollRectCenter.x = _scrollRect.transform.position.x;
        }

        // Half the amount by which the content is wider and taller than the viewport, in world
        // scale.
        Vector2 bounds = ((new Vector2(contentTransform.rect.width * contentTransform.lossyScale.x - scrollerTransform.rect.width * scrollerTransform.lossyScale.x,
                                    contentTransform.rect.height * contentTransform.lossyScale.y - scrollerTransform.rect.height * scrollerTransform.lossyScale.y)) / 2);

        Vector2 correction = Vector2.zero;


        // The horizontal measure is held within 0 to 2 * bounds.x. Adding the correction to
        // content.x lowers the measure by the same amount, leaving it exactly on the violated
        // limit.
        if(-scrollerTransform.rect.width/2-contentTransform.position.x+scrollRectCenter.x < 0*bounds.x)
        {
            correction.x = -scrollerTransform.rect.width / 2 - contentTransform.position.x +scrollRectCenter.x+ 0 * bounds.x;
        }
        else if(-scrollerTransform.rect.width / 2 - contentTransform.position.x + scrollRectCenter.x > 2 * bounds.x)
        {
            correction.x = -scrollerTransform.rect.width / 2 - contentTransform.position.x + scrollRectCenter.x - 2 * bounds.x;
        }

        // Vertically the offset is held within ±bounds.y; when the content is no taller than the
        // viewport, its y snaps to the scroller's. scrollRectCenter.y always stays 0.
        if (bounds.y > 0)
        {
            if(scrollerTransform.position.y - contentTransform.position.y + scrollRectCenter.y < -bounds.y)
            {
                correction.y = scrollerTransform.position.y - contentTransform.position.y+scrollRectCenter.y+ bounds.y;
            }
            else if(scrollerTransform.position.y - contentTransform.position.y + scrollRectCenter.y> bounds.y)
            {
                correction.y = scrollerTransform.position.y - contentTransform.position.y + scrollRectCenter.y - bounds.y;
            }
        }
        else
        {
            correction.y = scrollerTransform.position.y - contentTransform.position.y;
        }

        _contentTr.position += (Vector3)correction / 1;
    }

    private void CalcParallaxesCoefs()
    {
        RectTransform contentTransform = _content.GetComponent<RectTransform>();

        var scrollerRect = _scrollRect.GetComponent<RectTransform>().rect;
        // Calc parallaxes 
        for (int i = 0; i < _parallaxLayers.Length; ++i)
        {
            float rectSize = contentTransform.GetWidth() * _scrollZoom;
            float childSize = _parallaxLayers[i].GetWidth() * _scrollZoom;
            // Example at zoom 1: content 2000, layer 1500 and viewport 1000 give -(500) / 1000 =
            // -0.5.
            _parallaxCoefs[i] = -(rectSize - childSize) / ((rectSize - scrollerRect.width) * _scrollZoom);
        }
    }

    protected void LateUpdate()
    {
        var contentPosition = _contentTr.anchoredPosition;
        for (int i = 0; i < _parallaxLayers.Length; ++i)
        {
            // Runs after the frame's scrolling, so layers follow the final content position.
            _parallaxLayers[i].anchoredPosition = contentPosition * _parallaxCoefs[i];
        }
    }

    public float Zoom
    {
        get { return _scrollZoom; }
        set
        {
            float newZoom = Mathf.Clamp(value, _zoomMin, _zoomMax);
            // Scale and multipliers change only when the clamped value differs. The pinch code
            // relies on this to spot a clamped zoom.
            if (_scrollZoom != newZoom)
            {
                _scrollZoom = newZoom;
                _contentTr.localScale = Vector3.one * _scrollZoom;
                CalcParallaxesCoefs();
            }
        }
    }

    public Transform LevelsLayer { get { return _levelsLayer.gameObject.transform; } }

    public GameObject LevelSample
    {
        get { return _levelButtonSample; }
    }
}
