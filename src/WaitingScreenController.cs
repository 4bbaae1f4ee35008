using System;
using UnityEngine;

/// <summary>
/// Covers the screen while scenes and resources load. Activate puts the screen up and runs its
/// callback once the screen is up; the screen goes away when as many ItemLoaded reports as were
/// counted have come in.
/// </summary>
public class WaitingScreenController : SingletonGameObject<WaitingScreenController>
{
    [SerializeField]
    private UIWaitingScreen _waitingScreen;
    [SerializeField]
    private GameObject _melretraLogo;

    private int _itemsToLoadCount;
    private bool _isSpinnerHidden;

    public Action EventWaitingScreeDeactivated;

    protected override void Init()
    {
        base.Init();
        _waitingScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// A call while the screen is already up adds its items to those still awaited.
    /// </summary>
    public void Activate(Action callback, int itemsToLoadCount = 1)
    {
        if (_itemsToLoadCount <= 0)
        {
            // The screenshot is taken with the screen up, so the old background and spinner are
            // hidden first.
            _waitingScreen.BackgroundImageComponent.enabled = false;
            _waitingScreen.Spinner.SetActive(false);
            _waitingScreen.gameObject.SetActive(true);
        }
        _itemsToLoadCount += itemsToLoadCount;

        _waitingScreen.SetScreenshotBackgroundAsync(() =>
        {
            // The view shows the spinner with the screenshot; a hidden spinner stays hidden.
            if (_isSpinnerHidden)
            {
                _waitingScreen.Spinner.SetActive(false);
            }
            callback.SafeInvoke();
        });
    }

    /// <summary>
    /// Reports that come while the screen is down are ignored.
    /// </summary>
    public void ItemLoaded()
    {
        if (_itemsToLoadCount <= 0)
        {
            return;
        }

        _itemsToLoadCount--;
        if (_itemsToLoadCount == 0)
        {
            Deactivate();
        }
    }

    /// <summary>
    /// Hides the spinner until the screen goes away.
    /// </summary>
    public void HideSpinner()
    {
        _isSpinnerHidden = true;
        _waitingScreen.Spinner.SetActive(false);
    }

    /// <summary>
    /// Hides the publisher logo shown at launch.
    /// </summary>
    public void HideMelretra()
    {
        _melretraLogo.SetActive(false);
    }

    private void Deactivate()
    {
        _isSpinnerHidden = false;
        _waitingScreen.gameObject.SetActive(false);
        EventWaitingScreeDeactivated.SafeInvoke();
    }
}
