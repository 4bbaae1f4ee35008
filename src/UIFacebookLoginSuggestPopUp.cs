/*
 * Popup that suggests logging in. Enabling marks it as shown and fills the title with the life
 * price from the bonus balance data. Confirm hides the popup and opens the waiting screen; once
 * that screen is active, a login state change is requested, and its callback marks the waiting
 * item as loaded whatever the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFacebookLoginSuggestPopUp : MonoBehaviour
{
    [SerializeField]
    private Text _title;

    /// <summary>
    /// _location and _afterLevel are set in the inspector and exposed read-only below.
    /// </summary>
    [SerializeField]
    private int _location = 2;

    [SerializeField]
    private int _afterLevel = 6;

    private void Awake()
    {
        // Reset in Awake so the flag reports whether this instance has been enabled at least once.
        IsHaveBeenActivated = false;
    }
    private void OnEnable()
    {
        IsHaveBeenActivated = true;
        _title.text = string.Format(StringExtensions.Translate("facebook_login_suggest"), SingletonGameObject<Balance>.Instance.GetContainer<BonusPriceDataBalanceContainer>().LifePrice);
    }

    public void OnConfirmButtonHandler()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        SingletonGameObject<WaitingScreenController>.Instance.Activate(OnWaitingScreenActivated, 1);
    }

    private void OnWaitingScreenActivated()
    {
        Singleton<FacebookSessionManager>.Instance.ChangeUserLoginState(OnChangedUserLoginState, false, false);
    }

    private void OnChangedUserLoginState(bool isValid)
    {
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
    }

    public void OnBackButtonHandler()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
    }

    public int Location
    {
        get
        {
            return _location;
        }
    }

    public int AfterLevel
    {
        get
        {
            return _afterLevel;
        }
    }

    public bool IsHaveBeenActivated { get; set; }
}
