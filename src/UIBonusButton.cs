/*
 * Drives one bonus button. On each enable it compares the current level with the level that
 * unlocks its bonus type, and recolours its elements as available or not. Show and Hide play
 * animation clips only when visibility actually changes. Clicks go to the OnClick subscribers,
 * with the button itself as the argument. The unlock level is read once in Awake, so Type must
 * already be set from the inspector by then.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UIBonusButton : MonoBehaviour 
{
    #region Fields

    [SerializeField] private Image _backImage;
    [SerializeField] private Image _ico;
    [SerializeField] private Animation _animation;
    [SerializeField] private Text _price;
    [SerializeField] private BonusType _type;
    [SerializeField] private List<Image> _buttonElemsColor;
    private Boolean _isAvailable;
    /// <summary>
    /// This is the level from which the bonus counts as available. It is fixed at 10 for
    /// MinefieldForGoldBuyng.
    /// </summary>
    private Int32 _levelOpened;
    /// <summary>
    /// Records which clip was played last, so repeated Show or Hide calls do not replay the same
    /// clip.
    /// </summary>
    private bool isActive;
    private Color _activeColor;

    #endregion

    #region Events

    public Action<UIBonusButton> OnClick;

    #endregion

    #region Properties

    public BonusType Type
    {
        get { return _type; }
        set
        {
            _type = value;
        }
    }

    public String Price
    {
        get { return _price.text; }
        set { if (_price != null) _price.text = value; }
    }

    public void OnClickInvoker()
    {
        OnClick.SafeInvoke(this);
    }
    public void Hide()
    {
        if (isActive)
        {
            _animation.Play("HideBonusButton");
            isActive = false;
        }
    }
    public void Show()
    {
        if (!isActive)
        {
            _animation.Play("ShowBonusButton");
            isActive = true;
        }
    }
    public void setAvailable()
    {
        IsAvailable = true;
    }
    public Boolean IsAvailable {
        get { return _isAvailable; }

        private set
        {
            _isAvailable = value;
            var targetColor = value ? ActiveColor : UnActiveColor;
            foreach (var buttonElemColor in _buttonElemsColor) {
                buttonElemColor.color = targetColor;
            }
            // The element colours are replaced outright, but the price text keeps its own RGB and
            // takes only the alpha of the target colour.
            var color = _price.color;
            _price.color = new Color(color.r,color.g,color.b,targetColor.a);

        }
    }

    public Color ActiveColor {
        get { return _activeColor; }
        set {_activeColor = value; }
    }

    public Color UnActiveColor { get; set; }

    #endregion

    void Awake()
    {
        _levelOpened = SingletonGameObject<TutorialConfig>.Instance.GetLevelByBonusType(Type);
        if (Type == BonusType.MinefieldForGoldBuyng)
        {
            _levelOpened = 10;
        }

    }

    void OnEnable()
    {
        
        var profile = SingletonGameObject<Profile>.Instance.GameSessionContainer;

        // For example, with _levelOpened 5, level 5 and above make the button available and level
        // 4 dims it. This check runs again on every enable.
        if (SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber >= _levelOpened)
        {
            IsAvailable = true;
        }
        else IsAvailable = false;
    }

    private void OnDestroy()
    {
        // Dropping the subscribers means the destroyed button no longer holds references to them.
        OnClick = null;
    }
}
