/*
 * Blurs the camera's rendered image as an image effect, using passes 0, 1 and 2 of a material
 * built from BlurShader. SetBlur scales the downsampling, blur size and iteration count by one
 * fraction, and OnRenderImage reads those values on each frame. GetScreenShot stores a callback
 * that receives the blurred texture once, on the next render. Setting IsDisableBlur makes the
 * component disable itself after the next rendered frame.
 */
using System;
using UnityEngine;

public class BlurCamera : MonoBehaviour
{
    private int DownsampleMax = 2;
    public float BlurSize = 5.0f;    
    public int Iteration = 3;
    public Shader BlurShader = null;

    public bool IsDisableBlur { get; set; }

    private Vector4 _parametr;
    private Material _blurMaterial;

    private bool _isBlurShot;
    Action<RenderTexture> _action;
    bool _isShot;

    private int _CurrentDownsample;
    private float _CurrentBlurSize;
    private int _CurrentBlurIterations;

    void Awake()
    {
        _isShot = false;
        _CurrentDownsample = 0;
        _CurrentBlurSize = 0;
        _CurrentBlurIterations = 0;
        _blurMaterial = new Material(BlurShader);
        _parametr = new Vector4();
    }

    
    // Используемые фильтры
    // FilterMode.Bilinear - Texture elements самплируются из среднего значения 4 ближайших текселей
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // off is 1 / 2^downsample, so the shader offsets shrink along with the temporary texture.
        // Example: at downsample 2, off is 0.25, and BlurSize 5 gives x 1.25 and y -1.25.
        float off = 1.0f / (1.0f * (1 << this._CurrentDownsample));

        _parametr.x = _CurrentBlurSize * off;
        _parametr.y = -this._CurrentBlurSize * off;

        _blurMaterial.SetVector("_Parameter", _parametr);
        source.filterMode = FilterMode.Bilinear;

        // Each downsample step halves the size through the right shift, so a 1024-wide source at
        // downsample 2 becomes 256.
        int rtW = source.width >> this._CurrentDownsample;
        int rtH = source.height >> this._CurrentDownsample;


        RenderTexture rt = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
        rt.filterMode = FilterMode.Bilinear;
        Graphics.Blit(source, rt, _blurMaterial, 0);

        // Each iteration runs pass 1 and then pass 2, each into a new temporary texture, and
        // releases the previous one, so only one texture is held between passes. The offsets grow
        // by i each time, so three iterations add 0, then 1, then 2 more.
        for (int i = 0; i < this._CurrentBlurIterations; i++)
        {
            _parametr.x += i;
            _parametr.y += i;

            _blurMaterial.SetVector("_Parameter", _parametr);

            RenderTexture rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
            rt2.filterMode = FilterMode.Bilinear;
            Graphics.Blit(rt, rt2, _blurMaterial, 1);
            RenderTexture.ReleaseTemporary(rt);
            rt = rt2;

            rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
            rt2.filterMode = FilterMode.Bilinear;
            Graphics.Blit(rt, rt2, _blurMaterial, 2);
            RenderTexture.ReleaseTemporary(rt);
            rt = rt2;
        }

        Graphics.Blit(rt, destination);

        // rt is released right after the callback returns, so the callback has to use or copy the
        // texture during the call.
        if (_isShot)
        {
            _action.SafeInvoke(rt); 
            _isShot = false;
        }

        RenderTexture.ReleaseTemporary(rt);

        if (IsDisableBlur)
        {
            IsDisableBlur = false;
            enabled = false;
        }
    }

    public void GetScreenShot(Action<RenderTexture> action)
    {
        _action = action;
        _isShot = true;
    }

    /// <summary>
    /// size is a fraction. With the defaults, 1 gives downsample 2, blur size 5 and 3 iterations.
    /// 0.5 gives RoundToInt(1)=1, size 2.5 and RoundToInt(1.5)=2. 0 gives a single pass-0 blit at
    /// full resolution.
    /// </summary>
    public void SetBlur(float size)
    {
        _CurrentDownsample = Mathf.RoundToInt(this.DownsampleMax * size);
        _CurrentBlurSize = this.BlurSize * size;
        _CurrentBlurIterations = Mathf.RoundToInt((float)this.Iteration * size);
    }
}
