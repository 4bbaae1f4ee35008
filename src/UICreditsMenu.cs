/*
 * Controls the credits menu: enabling it disables the _facebookButton and its icon. BackToMainMenu
 * hides the popup and loads MainMenu behind a waiting screen, then activates the Company frontend
 * panel once the scene is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICreditsMenu : MonoBehaviour
{
    [SerializeField]
    private Image _facebookButtonIco;
    [SerializeField]
    private Button _facebookButton;

    private Canvas _canvas;

    private void OnEnable()
    {
        _facebookButtonIco.enabled = false;
        _facebookButton.enabled = false;
    }

    public void BackToMainMenu()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        ScenesHelper.LoadSceneWithWaitingScreenAsync("MainMenu", s =>
        {
            SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company);
        }, 1);
    }

    public void PostFacebookFinal()
    {
    }

    /// <summary>
    /// Hides the current popup, then shows this canvas again after a 0.5 second delay through
    /// DelaysManager.
    /// </summary>
    private void DisplayMain()
    {
        var popUpManager = SingletonGameObject<PopUpManager>.Instance;
        popUpManager.HideCurrentIfActive(true);

        SingletonGameObject<DelaysManager>.Instance.ScheduleAction(
            () => popUpManager.SetActiveByRenderer(Canvas, true), 0.5f, true);
    }

    private Canvas Canvas
    {
        get
        {
            // The Canvas component is looked up on first access and cached.
            return _canvas ?? (_canvas = gameObject.GetComponent<Canvas>());
        }
    }
}
