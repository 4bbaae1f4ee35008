/*
 * Waiting screen that uses a capture of the current screen as its background.
 * SetScreenshotBackgroundAsync stores a callback and starts a screenshot coroutine on the
 * WaitingScreenController. OnScreenshotSeted turns the result into a sprite and shows the
 * background and spinner before running the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UIWaitingScreen : MonoBehaviour
{
    #region fields
    [SerializeField]
    private Image _backgroundImageObject;
    [SerializeField]
    private GameObject _spinner;

    private Image _backgroundImageComponent;

    private Canvas _canvasRendereComponent;
    private RectTransform _canvasRectTransform;

    private bool _isBlurComponentEnabled;
    private Action _onScreenshotSetedCallback;
    #endregion


    #region getters/setters
    public Image BackgroundImageComponent
    {
        // Looked up once from the serialized image object and cached for later calls.
        get { return _backgroundImageComponent ?? (_backgroundImageComponent = _backgroundImageObject.GetComponent<Image>()); }
    }
    #endregion


    #region methods
    public void SetScreenshotBackgroundAsync(Action callback = null)
    {
        // A call made before an earlier screenshot arrives replaces the stored callback, and the
        // first screenshot to arrive runs it.
        _onScreenshotSetedCallback = callback;

        SingletonGameObject<WaitingScreenController>.Instance.StartCoroutine(
            DRALAVELUtils.MakeScreenshotAsync(Screen.width, Screen.height, OnScreenshotSeted));
    }

    private void OnScreenshotSeted(Texture2D screenshotTexture)
    {
        // The sprite covers the whole captured texture, taken at screen size, with a centred
        // pivot.
        Sprite newSprite = Sprite.Create(
             screenshotTexture,
             new Rect(0.0f, 0.0f, screenshotTexture.width, screenshotTexture.height),
             new Vector2(0.5f, 0.5f));

        BackgroundImageComponent.sprite = newSprite;
        BackgroundImageComponent.enabled = true;
        _spinner.SetActive(true);

        // The callback runs after background and spinner are visible. It is cleared first so it
        // fires only once, and a callback it sets itself (a nested Activate) is kept.
        Action callback = _onScreenshotSetedCallback;
        _onScreenshotSetedCallback = null;
        callback.SafeInvoke();
    }

    #endregion
    

    #region getters/setters
    public GameObject Spinner
    {
        get
        {
            return _spinner;
        }
    }

    #endregion

}
