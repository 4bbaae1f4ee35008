/*
 * Scroll view that scrolls the credits from top to bottom on its own and then shows the close
 * button. Enabling resets the view to the top and hides the button. LateUpdate moves down by
 * _autoSpeed normalized units per second until the position reaches 0, and any drag stops the
 * automatic scroll early.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UICredits : ScrollRect
{
    public GameObject _closeButton;
    /// <summary>
    /// Normalized distance per second; at 0.05 the full list takes 20 seconds.
    /// </summary>
    public float _autoSpeed = 0.05f;

    private bool _autoScrolling = true;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (_autoScrolling)
        {
            StopAutoscroll();
        }

        base.OnBeginDrag(eventData);
    }

    protected override void OnEnable()
    {
        _autoScrolling = true;
        verticalNormalizedPosition = 1.0f;
        if (_closeButton != null)
        {
            _closeButton.SetActive(false);
        }

        base.OnEnable();
    }

    protected override void LateUpdate()
    {
        if (_autoScrolling)
        {
            verticalNormalizedPosition -= Time.deltaTime * _autoSpeed;

            if (verticalNormalizedPosition <= 0.0f)
            {
                StopAutoscroll();
            }
        }

        base.LateUpdate();
    }

    protected void StopAutoscroll()
    {
        // Guards against showing the button twice when a drag and the end of the scroll both stop
        // the scroll.
        if (!_autoScrolling)
        {
            return;
        }

        _autoScrolling = false;

        if (_closeButton != null)
        {
            _closeButton.SetActive(true);
        }
    }

    public void OnBackToMain()
    {
        var popUpManager = SingletonGameObject<PopUpManager>.Instance;
        popUpManager.HideCurrentIfActive(true);
    }
}
