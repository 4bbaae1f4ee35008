/*
 * Each frame, shows the life count from LifeController and a mm:ss countdown to the next life.
 * When lives reach zero, it enables the plus icon and the blink animation. In that state a tap
 * opens the life-refill popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UIFrontendManagerLivesButton : MonoBehaviour 
{
    #region Fields

    /// <summary>
    /// Assigned in Start, so Update and the handlers rely on Start having run first.
    /// </summary>
    private LifeController _controller;
    [SerializeField]
    private Text _lifes;
    [SerializeField]
    private Text _timer;
    [SerializeField]
    private Image _plus;
    [SerializeField]
    private Animation _blinkAnimation;

    private Boolean _canRestore;

    #endregion

    #region Properties

    private Boolean CanRestore {
        get { return _canRestore; }

        set {
            _canRestore = value;
            _plus.enabled = value;

            if (_blinkAnimation != null)
            {
                _blinkAnimation.enabled = value;
                // The scale is reset every time the flag is set, which is every frame, so a blink
                // that stops mid-clip does not leave the button enlarged.
                gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }
    }

    #endregion

    #region Handlers

    public void OnRefreshButtonHandler()
    {
        if (_controller.Count == 0) {
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.RefreshLifes, true);
        }
    }

    public void OnBackButtonHandler()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive();
    }

    #endregion

    #region MonoBehaviour

    void Start()
    {
         _controller = Singleton<LifeController>.Instance;
    }

    void Update()
    {
        //コントローラーのカウントに入っている数を表示します
        _lifes.text = _controller.Count.ToString();

        //コントローラーに入っているカウントが残り何秒かを表示します
        Int32 seconds = _controller.SecondsToNextLife;
        CanRestore = _controller.Count == 0;
        String timeStamp;

        if (seconds >= 0)
        {
            // For example, 125 seconds gives 02:05. Negative values clear the timer text.
            timeStamp = (seconds / 60).ToString("D2") + ":" + (seconds%60).ToString("D2");
        }
        else
        {
            timeStamp = string.Empty;
        }

        _timer.text = timeStamp;
    }
    #endregion
}
