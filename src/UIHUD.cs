/*
 * Runs the in-level HUD, whose buttons open settings, shop, pause and death popups through
 * PopUpManager. Each modal step pairs PauseManager with turning the HUD canvas's GraphicRaycaster
 * off, so taps cannot reach the HUD underneath. The class also shows the current and next mob
 * colours by mapping MobColor values to image tints through MobControl.ColorTable, and plays the
 * indicator and effect animations. It pauses the game automatically when the application is
 * suspended.
 */
using System;
using System.Linq;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using UnityEngine.UI;

public class UIHUD : MonoBehaviour
{
    [SerializeField]
    private Animation _indicator;
    [SerializeField]
    private Image _currentColor;
    [SerializeField]
    private Image _nextColor;
    [SerializeField]
    private GameObject _trueShopButton;
    [SerializeField]
    private GameObject _fakeShopButton;
	[SerializeField]
	private GameObject Ticked;
    [SerializeField]
    private GameObject _goalContent;
    [SerializeField]
    private UIBonuses _bonusesPanel;
    [SerializeField]
    private Image _deadUI;

    private GameObject _specialEffect;
    private Animator _currentColorAnimator;
    public Action OnChangeColor;
    private UnityEngine.UI.GraphicRaycaster _hudGraphicRaycaster;

    public void OnSettingsButtonCliked()
    {
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Settings, true);
    }

    public void OnShopButtonCliked()
    {
        // Interaction and pause are restored only by the shop's close callback, which also
        // rebuilds the bonus labels in case stock changed while the shop was open.
        InteractionEnabled(false);
        Singleton<PauseManager>.Instance.PauseGame();
        UIShopPopup.Open(() => {
            _bonusesPanel.SetBonusCounterState();
            InteractionEnabled(true);
            Singleton<PauseManager>.Instance.UnPauseGame();
        },2);

        // Runs after the shop opens; when ShowSpecialTutorial(false) returns true, a
        // closed-tutorial event is reported with the bonus type UIBonuses last recorded for an
        // out-of-stock press.
        if(Singleton<Assets.Scripts.GameLogic.GameLogicManager>.Instance.ShowSpecialTutorial(false))
        {
            Singleton<EventsTrackersManager>.Instance.CallNotEnoughCapsClosedEvent(UIBonuses.LastPressedBonusType, "shop");
        }
    }
    private void OnIAPShopOpeningComplited(bool isSuccess)
    {
        // Only a failed opening restores interaction and unpauses; on success the game stays
        // paused for the shop.
        if(!isSuccess)
        {
            
            InteractionEnabled(true);
            Singleton<PauseManager>.Instance.UnPauseGame();
        }
    }
    
    public void SetActiveTutorialButton(bool turnOn)
    {
        // The fake and real shop buttons are kept opposite, so exactly one of them is active.
        _fakeShopButton.SetActive(turnOn);
        _trueShopButton.SetActive(!turnOn);
    }
    public void OnHLShopButtonCliked()
    {
        InteractionEnabled(false);
        Singleton<PauseManager>.Instance.PauseGame();
        // Nothing here restores interaction or unpauses.
        UIShopPopup.StartTutorial();


    }

    public void Pause()
    {
        // Toggles on PauseManager.IsPausing: pausing shows the Pause popup, unpausing hides
        // whichever popup is current, and both branches set backUIType to levelIn.
        if(!Singleton<PauseManager>.Instance.IsPausing)
        {
            SKGamehelp.backUIType = SKGamehelp.BackType.levelIn;
            Singleton<PauseManager>.Instance.PauseGame();
            InteractionEnabled(false);
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Pause, true);
        }
        else
        {
            SKGamehelp.backUIType = SKGamehelp.BackType.levelIn;
			Singleton<PauseManager>.Instance.UnPauseGame();
            InteractionEnabled(true);
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        }
    }
    public void Deadui(bool enable){
        // The HUD takes no input while the death popup is up and takes it again once the popup is
        // hidden.
        InteractionEnabled(!enable);
        if(enable){
            LevelController.isShowShop = false;
             SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Deadui, true);

        }else{
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

        }
    }
    public void InteractionEnabled(bool enable)
    {
        HUDGraphicRaycaster.enabled = enable;
    }
    public enum TypeOfEffect
    {
        Spectr,
        TutorialHand
    }

    public MobsInfo.MobColor NextColor
    {
        get
        {
            // Reverse lookup: each table value is converted to Color and the first key whose value
            // equals the image tint is returned; First throws InvalidOperationException when no
            // entry matches.
            return MobControl.ColorTable.First(item => (Color)item.Value == _nextColor.color).Key;
        }
        set
        {
            _nextColor.color = MobControl.ColorTable[value];
        }
    }

    public MobsInfo.MobColor CurrentColor
    {
        get
        {
            return MobControl.ColorTable.First(item => (Color)item.Value == _currentColor.color).Key;
        }
        set
        {
            _currentColor.color = MobControl.ColorTable[value];
        }
    }

    public void ShowIndicator()
    {
        // Rewinds to the first frame at normal speed, so repeated calls replay from the start.
        _indicator["Show"].time = 0;
        _indicator["Show"].speed = 1; 
        _indicator.Play("Show");
    }

    public void HideIndicator()
    {
        if(_indicator != null)
        {
            // Plays "Show" backward from its last frame, so hiding is the reverse of showing.
            _indicator["Show"].time = _indicator["Show"].length;
            _indicator["Show"].speed = -1; 
            _indicator.Play("Show");
        }
    }

    public void ChangeIndicator()
    {
        _indicator["IndicatorChange"].time = 0;
        _indicator.Play("IndicatorChange");
    }

    public void Pulsation(bool value)
    {
        if(value)
        {
            // Uses the Animator cached by the first ShowEffect call; before that call
            // _currentColorAnimator is null.
            _currentColorAnimator.Play("Pulsation");
        }
        else
        {
            _currentColorAnimator.Play("Idle");
        }
    }

    public void ShowEffect(TypeOfEffect type, bool show)
    {
        // The effect object is created once, from the type passed on the first call, on the HUD
        // sorting layer at order 1, scaled to 0.8 and placed 5 units below the current-colour
        // image. Later calls reuse it and only play the animation named after their own type.
        if(_specialEffect == null)
        {
            _specialEffect = MobEffect.RunEffect(type.ToString(), _currentColor.transform);
            SpriteRenderer renderer = _specialEffect.GetComponent<SpriteRenderer>();
            renderer.sortingLayerName = "HUD";
            renderer.sortingOrder = 1;
            Vector2 effectPosition = _currentColor.transform.position;
            effectPosition.y -= 5;
            _specialEffect.transform.localScale = new Vector2(0.8f, 0.8f);
            _specialEffect.transform.position = effectPosition;
            _currentColorAnimator = _currentColor.gameObject.GetComponent<Animator>();
        }
        if(show)
        {
            _specialEffect.SetActive(true);
            _specialEffect.GetComponent<MobEffect>().PlayAnim(type.ToString());
            // Only Spectr also animates the current-colour image; hiding always returns that image
            // to Idle.
            if(type == TypeOfEffect.Spectr)
            {
                _currentColorAnimator.Play(type.ToString());
            }
        }
        else
        {
            _specialEffect.SetActive(false);
            _currentColorAnimator.Play("Idle");
        }
    }

    private UnityEngine.UI.GraphicRaycaster HUDGraphicRaycaster
    {
        get
        {
            // Fetched from the Game HUD panel's canvas on first use and cached afterwards.
            if(_hudGraphicRaycaster == null)
            {
                UnityEngine.Canvas uiHudCanvas = SingletonGameObject<UIHUDManager>.Instance.GetPanelRendererInstanceByType(UIHUDManager.HUDPanelType.Game);
                _hudGraphicRaycaster = uiHudCanvas.gameObject.GetComponent<UnityEngine.UI.GraphicRaycaster>();
            }
            return _hudGraphicRaycaster;
        }
    }

    protected void OnApplicationPause(bool paused)
    {
        // Unity passes true when the application is paused; after inverting, !paused holds just
        // then. The game therefore auto-pauses on suspension unless it is already paused, the
        // level has failed or a popup is open, and resuming does nothing.
        paused = !paused;
        if(!paused && 
            !Singleton<PauseManager>.Instance.IsPausing && 
            !Singleton<Assets.Scripts.GameLogic.GameLogicManager>.Instance.LevelController.IsLevelFailed && 
            !SingletonGameObject<PopUpManager>.Instance.IsSomePopUpActive)
        {
            Pause();
        }
    }

    public void ChangeColor()
    {
        OnChangeColor.SafeInvoke();
    }

    public Transform FakeShopButtonTransform {
        get {
            return _fakeShopButton.transform;
        }
    }
    public Transform ShopButtonTransform {
        get {
            return _trueShopButton.transform;
        }
    }
}
