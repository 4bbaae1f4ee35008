/*
 * Keeps one pop-up canvas on screen at a time over a background UI panel, finding each canvas by
 * the name of a PopUpType value. Opening a pop-up hides the current one, disables the background
 * panel's GraphicRaycaster, sets the camera blur and raises the opened event. Closing hides the
 * canvas, turns blur off and, when asked, restores the background; with blur on, restoring its
 * input waits for the blur animation to finish. A pop-up requested while a blur animation runs is
 * shown on the next tick after that animation ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class PopUpManager : UIPanel<PopUpManager>
{

    /// <summary>
    /// Names must equal the canvas object names. Lookups pass ToString, and events parse the canvas
    /// name back with Enum.Parse, so a canvas with any other name reports a null type.
    /// </summary>
    public enum PopUpType
    {
        OneButton,
        TwoButtons,
        Settings,
        Information,
        About,
        BonusGame,
        Loose,
        Win,
        BonusStar,
        PrePlay,
        RefreshLifes,
        Pause,
        SettingsMap,
        GetReward,
        VideoPopUp,
        OpenLocation,
        Faq,
        CreditsCube,
        FacebookLoginSuggest,
        Shop,
        AdGiftTips,
        UIPopTips,
        RatePanel,
        RewardPanel,
        UIMelretraLogo,
        NewPresent,
        NoResponseTxt,
        Deadui,
        LooseShopPanel,
        LooseShopPanelIOS,
    }


    public Action<PopUpType?> EventPopupOpened;
    public Action<PopUpType?> EventPopupClosed;

    public UIPrePlay preplay;

    BlurAnimation _blurComponent;
    bool _isBlurComponentEnabled;



    Action _waitingScreenActivatedCallback;

    Canvas _openedPopUpRenderer;

    BlurAnimation BlurComponent {
        get {
            _blurComponent = Camera.main.GetComponent<BlurAnimation>(); 
            return _blurComponent;
        }
    }

    /// <summary>
    /// The setter starts or finishes the blur animation on every assignment, even when the value
    /// does not change, and needs a BlurAnimation on the main camera; the getter only reads the
    /// flag.
    /// </summary>
    public bool IsBlurEffectActive {
        get { return _isBlurComponentEnabled; }
        protected set {
            Assert.Test(BlurComponent != null, "Can't find blur component!");
            if ( value ) {
                BlurComponent.StartBlur();
            }
            else {
                BlurComponent.FinishBlur();
            }
            _isBlurComponentEnabled = value;
        }
    }

    public bool IsSomePopUpActive {
        get { return _currentPanelRenderer != null; }
    }

    Canvas _lastActiveUIPannelRenderer;
    bool _isPanelHidening;

    /// <summary>
    /// While a blurred close is still waiting on its animation, the setter re-enables input on the
    /// old panel before replacing it. The pending blur handler reads this property later, so
    /// without this step it would restore the new panel and leave the old one without input.
    /// </summary>
    public Canvas LastActiveUIPannelRenderer {
        get { return _lastActiveUIPannelRenderer; }
        set {
            if ( _isPanelHidening && _lastActiveUIPannelRenderer != null ) {
                ActivateLastUIPanelElements();
            }
            _lastActiveUIPannelRenderer = value;
        }
    }

    /// <summary>
    /// With no pop-up open, this still turns blur off and, when asked, restores the background
    /// panel. Passing false keeps the background hidden, which SetActiveByRenderer needs when
    /// swapping one pop-up for another.
    /// </summary>
    public void HideCurrentIfActive(bool isActivateLastUIPannel = true) {
        HideByCanvasRenderer(_currentPanelRenderer, isActivateLastUIPannel);
        if ( isActivateLastUIPannel ) {
            ShowLastActiveUIPannel();
        }

        if ( _currentPanelRenderer != null ) {

            if (IsBlurEffectActive == true) {
                BlurComponent.EventAnimationFinished += PopupClosedInvoker;
            }
            else {
                EventPopupClosed.SafeInvoke(GetPopUpTypeByName(_currentPanelRenderer.gameObject.name));
               
                if ( _currentPanelRenderer != null)
                {
                    AudioControllerDalrivio.Instance.OnPopUpClosed(GetPopUpTypeByName(_currentPanelRenderer.gameObject.name));
                }
            }
        }

        // This is cleared only after the notifications above, because they read the closing
        // canvas's name.
        _currentPanelRenderer = null;
        if (SKUIBtnAd.ins) SKUIBtnAd.ins.updateText();
    }

    void PopupClosedInvoker(BlurAnimation blurAnimation) {
        BlurComponent.EventAnimationFinished -= PopupClosedInvoker;
        EventPopupClosed.SafeInvoke(GetPopUpTypeByName(_currentPanelRenderer.gameObject.name));
        AudioControllerDalrivio.Instance.OnPopUpClosed(GetPopUpTypeByName(_currentPanelRenderer.gameObject.name));
    }

    /// <summary>
    /// Activates pop up panel and deactivate other panels 
    /// </summary>
    /// <param name="name"> panel type id </param>
    /// <param name="isUseBlure"> Activate blur effect ? </param>
    public void SetActiveByType(PopUpType name, bool isUseBlure = true)
    {
        // Opening Settings while Remove_AD is 0 asks for an interstitial ad first; 0 is also what
        // GetInt returns for a key that was never set.
        if (name == PopUpType.Settings && PlayerPrefs.GetInt("Remove_AD") == 0)
        {
			SKGamehelp.loadInstlAD (true);
            Debug.Log("Remove_AD..............");
        }
        Canvas renderer = GetPopUpRendererByType(name);

        Assert.Test(renderer != null, string.Format("PopUp renderer with name {0} havent been found!", name));

        // While blur is animating, the renderer is stored and later shown with blur on. A second
        // request during the same animation replaces the stored renderer.
        if (!Camera.main.GetComponent<BlurAnimation>().IsBlureActive)
        {
            SetActiveByRenderer(renderer, isUseBlure);
        }
        else {
                _openedPopUpRenderer = renderer;
                Camera.main.GetComponent<BlurAnimation>().EventAnimationFinished += OnBlurAnimationFinished;
            }

        DRALAVELLocalyticsManager.Instance.TagScreen(name.ToString());

    }

    /// <summary>
    /// The handler unsubscribes before scheduling, so one finished animation shows the stored
    /// pop-up only once. Showing is then deferred to the next tick through DelaysManager.
    /// </summary>
    private void OnBlurAnimationFinished(BlurAnimation animation)
    {
        Camera.main.GetComponent<BlurAnimation>().EventAnimationFinished -= OnBlurAnimationFinished;

        DelaysManager.Instance.NextTickAction(() =>
        {
            SetActiveByRenderer(_openedPopUpRenderer, true);
        }, true);
       
    }

    /// <summary>
    /// Order matters: the old pop-up closes without restoring the background, then the background
    /// loses input and blur is set. Only then does the new canvas become current, so the opened
    /// event and audio hook read its name.
    /// </summary>
    public void SetActiveByRenderer(Canvas popUPannelRenderer, bool isUseBlurEffect = true) {
        HideCurrentIfActive(false);

        DeactivateLastUIPanelElements(isUseBlurEffect);

        SetActivePanel(popUPannelRenderer);


        EventPopupOpened.SafeInvoke(GetPopUpTypeByName(_currentPanelRenderer.gameObject.name));

        AudioControllerDalrivio.Instance.OnPopUpOpened(GetPopUpTypeByName(_currentPanelRenderer.gameObject.name));
    }

    /// <summary>
    /// The component is filled in before SetActiveByType, so the pop-up shows the new text and
    /// actions when it appears; the helpers below follow the same pattern.
    /// </summary>
    public void SetActiveTwoButtonsPopUp(string text, Action firsButtonAction, Action secondButtonAction)
    {
        UITwoButtonsPopUp popUpComponent = GetComponentByPopUpType<UITwoButtonsPopUp>(PopUpType.TwoButtons);
        popUpComponent.FirstButtonAction = firsButtonAction;
        popUpComponent.SecondButtonAction = secondButtonAction;
        popUpComponent.Text = text;
        SetActiveByType(PopUpType.TwoButtons);
    }

    public void SetActiveOneButtonPopUp(string text, Action buttonAction) {
        UIOneButtonPopUp popUpComponent = GetComponentByPopUpType<UIOneButtonPopUp>(PopUpType.OneButton);
        popUpComponent.ButtonAction = buttonAction;
        popUpComponent.Text = text;
        SetActiveByType(PopUpType.OneButton);
    }

    public void SetActiveRewardPopUp(string text, Action okBtnAction, Action doubleAction) {
        UIRewardPanel popUpComponent = GetComponentByPopUpType<UIRewardPanel>(PopUpType.RewardPanel);

        popUpComponent.OkBtnAction = okBtnAction;
        popUpComponent.DoubleAction = doubleAction;
        // Cancel closes the pop-up with default arguments, so the background panel is shown and
        // its input re-enabled.
        popUpComponent.CancelBtnAction = () => HideCurrentIfActive();
        popUpComponent.Text = text;

        SetActiveByType(PopUpType.RewardPanel);
    }

    public void ChangeUIElementState(Canvas uiElement, bool isActive) {
        uiElement.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// The element is hidden only if a pop-up is current. With blur on, the background's input
    /// returns when the blur-off animation finishes, and _isPanelHidening marks that wait; without
    /// blur, input returns at once. Nothing is restored when IsActivateLastUIPanel is false.
    /// </summary>
    private void HideByCanvasRenderer(Canvas uiElementRenderer, bool IsActivateLastUIPanel) {
        if ( _currentPanelRenderer != null ) {
            DisactivateUIElement(uiElementRenderer);
        }
        if ( IsBlurEffectActive == true ) {
            IsBlurEffectActive = false;
            _isPanelHidening = true;
            if ( IsActivateLastUIPanel ) {
                Camera.main.GetComponent<BlurAnimation>().EventAnimationFinished += ActivateLastUIPanelElements;
            }
            else {
                _isPanelHidening = false;
            }
        }
        else {
            if ( IsActivateLastUIPanel ) {
                ActivateLastUIPanelElements();
            }
        }
    }

    /// <summary>
    /// Runs once per blur finish: it unsubscribes itself, ends the hiding state and re-enables the
    /// background panel's input.
    /// </summary>
    void ActivateLastUIPanelElements(BlurAnimation obj) {
        Camera.main.GetComponent<BlurAnimation>().EventAnimationFinished -= ActivateLastUIPanelElements;
        _isPanelHidening = false;
        ActivateLastUIPanelElements();
    }

    /// <summary>
    /// A canvas named Win yields PopUpType.Win. A name that is not a member logs and yields null,
    /// and the events then receive that null.
    /// </summary>
    PopUpType? GetPopUpTypeByName( string name ) {
        try{
            return (PopUpType)Enum.Parse( typeof( PopUpType ), name);
        }
        catch( Exception ) {
            Assert.Log("Undefined pop up type!");
            return null;
        }
    }

    public Canvas GetPopUpRendererByType( PopUpType type ) {
        return GetPanelRenderInstanceByName( type.ToString() );
    }

    public T GetComponentByPopUpType<T>( PopUpType popUpType ) where T : Component {
        return GetPopUpRendererByType( popUpType ).GetComponent<T>();
    }

    /// <summary>
    /// Blur is assigned on every call, so passing false finishes blur as well. The panel stays
    /// visible but stops taking pointer input while its GraphicRaycaster is off.
    /// </summary>
    void DeactivateLastUIPanelElements(bool isUseBlureEffect) {
        IsBlurEffectActive = isUseBlureEffect;

        if ( LastActiveUIPannelRenderer != null ) {
            LastActiveUIPannelRenderer.GetComponent<GraphicRaycaster>().enabled = false;
        }
    }

    void ActivateLastUIPanelElements() {
        if ( LastActiveUIPannelRenderer != null ) {
            LastActiveUIPannelRenderer.GetComponent<GraphicRaycaster>().enabled = true;
        }
    }

    void ShowLastActiveUIPannel() {
        if ( LastActiveUIPannelRenderer != null ) {
            ActivateUIElement( LastActiveUIPannelRenderer );
        }
    }
}
