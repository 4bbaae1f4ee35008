/*
 * Drives the Facebook login, logout, session-check and share flows through chains of waiting
 * screen, session check, popup and server callbacks. Each flow keeps one pending result callback
 * in a field with a started flag. The Execure helpers deliver it at most once and then drop it, so
 * starting the same kind of flow again before it ends replaces the earlier callback. A successful
 * login runs on to a server update, and for a new server entry also to a save and a friends
 * refresh, before the pending callbacks receive true.
 */
using System.Diagnostics;
using System;

public class FacebookSessionManager : Singleton<FacebookSessionManager>
{
    private Action<bool> _onFacebookMessagePostedCallback;
    private Action<bool> _onCheckFacebookSessionWithReducingCallback;

    private Action<bool> _facebookUserLoginStateChangedCallback;

    private string _facebookPostText;

    private bool _isCheckedFacebookSessionWithReducingStarted = false;
    private bool _isFacebookUserLoginStateChangedCallback = false;

    /// <summary>
    /// Conditional removes every call to Log unless DEBUG_FACEBOOK_SESSION_MANAGER is defined.
    /// </summary>
    [Conditional("DEBUG_FACEBOOK_SESSION_MANAGER")]
    private void Log(string message)
    {
        UnityEngine.Debug.Log("DRALAVELFacebookManager " + message);
    }

    /// <summary>
    /// Toggles the login state: a valid session leads to the logout prompt, an invalid one to a
    /// login. With isNeedCheckSessionState false, the passed isUserSessionValid replaces the check,
    /// and its default false means a login attempt.
    /// </summary>
    public void ChangeUserLoginState(Action<bool> _callback = null, bool isNeedCheckSessionState = true, bool isUserSessionValid = false)
    {
        _isFacebookUserLoginStateChangedCallback = true;
        _facebookUserLoginStateChangedCallback = _callback;
        if (isNeedCheckSessionState)
        {
            FacebookSessionHelper.CheckIsSessionValid(OnFacebookSessionChecked);
        }
        else
        {
            OnFacebookSessionChecked(isUserSessionValid);
        }
    }

    /// <summary>
    /// Both session checks share one callback field and started flag, so only one of them can be
    /// pending at a time.
    /// </summary>
    public void CheckFacebookSessionWithAbilityReducing(Action<bool> _callback = null)
    {
        _isCheckedFacebookSessionWithReducingStarted = true;
        _onCheckFacebookSessionWithReducingCallback = _callback;
        FacebookSessionHelper.CheckIsSessionValid(OnFacebookSessionCheckedForReducing);
    }

    public void CheckFacebookSessionWithAbilityLogin(Action<bool> _callback = null)
    {
        _isCheckedFacebookSessionWithReducingStarted = true;
        _onCheckFacebookSessionWithReducingCallback = _callback;
        FacebookSessionHelper.CheckIsSessionValid(OnFacebookSessionCheckedWithAbilityLogin);
    }

    /// <summary>
    /// Share flow: a waiting screen, then a session check that may offer login, then the share
    /// dialog. The callback gets true when the dialog calls back, and false after the failure popup
    /// is closed.
    /// </summary>
    public void PostFacebookMessageWithAbilityLogin(string text, Action<bool> _callback = null)
    {
        _facebookPostText = text;
        _onFacebookMessagePostedCallback = _callback;
        SingletonGameObject<WaitingScreenController>.Instance.Activate(OnWaitingScreenForPostMessageActivated, 1);
    }

    private void OnWaitingScreenForPostMessageActivated()
    {
        CheckFacebookSessionWithAbilityLogin(OnFacebookSessionCheckedForPostMessage);
    }

    private void OnFacebookSessionCheckedForPostMessage(bool isSuccessfull)
    {
        if(isSuccessfull)
        {
            UICompany.UpdateScreen(false);
            FacebookSessionHelper.ShowShareDialog(Singleton<IAPManager>.Instance.StoreURL,
                "https://s1.mzstatic.com/us/r30/Purple1/v4/f9/96/08/f9960845-6a8f-6987-98ad-6ed048354e78/pr_source.jpg?downloadKey=1418316178_1e0b3d457bc72ff19c1a89954648efde",
                "Dalrivio's World",
                "Dalrivio's World", _facebookPostText, 
                () =>
                {
                    SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
                    ExecuteFacebookPostMessageCallback(true);
                });
        }
        else
        {
            SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
            SingletonGameObject<PopUpManager>.Instance.SetActiveOneButtonPopUp(StringExtensions.Translate("fbMessagePostedUnsuccessfull"), () =>
            {
                SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
                ExecuteFacebookPostMessageCallback(false);
            });
        }
    }

    /// <summary>
    /// Clearing after the invoke leaves no stale callback for the next share.
    /// </summary>
    private void ExecuteFacebookPostMessageCallback(bool isSuccess)
    {
        _onFacebookMessagePostedCallback.SafeInvoke(isSuccess);
        _onFacebookMessagePostedCallback = null;
    }

    /// <summary>
    /// Unlike the expired-session path, this prompt appears even while a game is running.
    /// </summary>
    private void OnFacebookSessionCheckedWithAbilityLogin(bool isActive)
    {
        if (isActive)
        {
            ExecureCheckedFacebookSessionWithReducingCallback(true);
        }
        else
        {
            SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
            SingletonGameObject<PopUpManager>.Instance.SetActiveTwoButtonsPopUp(
                StringExtensions.Translate("doYouWantLoginInFacebook"),
                OnUserCancelReducingSession,
                OnUserConfirmReducingSession
            );
        }
    }

    /// <summary>
    /// During a game an expired session reports false at once, without showing a prompt.
    /// </summary>
    private void OnFacebookSessionCheckedForReducing(bool isActive)
    {
        if (isActive)
        {
            ExecureCheckedFacebookSessionWithReducingCallback(true);
        }
        else
        {
            SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
            if (SingletonGameObject<GameManager>.Instance.IsGameStarted)
            {
                ExecureCheckedFacebookSessionWithReducingCallback(false);
            }
            else
            {
                SingletonGameObject<PopUpManager>.Instance.SetActiveTwoButtonsPopUp(
                    StringExtensions.Translate("FacebookSessionExpired"),
                    OnUserCancelReducingSession,
                    OnUserConfirmReducingSession
                    );
            }
        }
    }

    /// <summary>
    /// Declining completes the check with false. Confirming opens a waiting screen and then starts
    /// a login.
    /// </summary>
    private void OnUserCancelReducingSession()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        ExecureCheckedFacebookSessionWithReducingCallback(false);
    }

    private void OnUserConfirmReducingSession()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        SingletonGameObject<WaitingScreenController>.Instance.Activate(OnWaitingScreenActivatedForReducingFacebookConenction, 1);
    }

    private void OnWaitingScreenActivatedForReducingFacebookConenction()
    {
        FacebookSessionHelper.Login(OnFacebookLoginCallback);
    }

    /// <summary>
    /// Stores the login result on the game data container and shows the outcome. The pending
    /// callbacks are completed only once the popup's button is pressed. On success that button
    /// starts the server update, which completes them later from OnFacebookInfoUpdated or
    /// OnFriendsProfilesGeted.
    /// </summary>
    private void OnFacebookLoginCallback(bool isSuccess)
    {
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
        SingletonGameObject<Profile>.Instance.GameDataContainer.IsFacebookSessionWasActivated = isSuccess;

        string message = "loginSuccessfull";

        if (!isSuccess)
        {
            message = "loginFailed";
        }
        else
        {
            Singleton<EventsTrackersManager>.Instance.CallLoginFacebookEvent();
        }

        Action onOkButton = () =>
        {
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
            if (isSuccess)
            {
                SingletonGameObject<WaitingScreenController>.Instance.Activate(OnWaitingsScreenForUpdatingFbDataActivated, 1);
            }
            else
            {
                ExecureCheckedFacebookSessionWithReducingCallback(false);
                ExecureFacebookUserLoginStateChangedCallback(false);
            }
        };
        SingletonGameObject<PopUpManager>.Instance.SetActiveOneButtonPopUp(message.Translate(), onOkButton);
    }

    private void OnFacebookInfoUpdated(bool isSuccess, bool isNewEntry, DateTime? lastUpdateDate)
    {
       
        if (isSuccess)
        {
            if (isNewEntry)
            {
                //если фейсбук пользователь, который впервые залогился в игре с другого устройства
                if (FacebookSessionHelper.IsLoginedNextUser && !FacebookSessionHelper.IsFirstLoginedUser)
                {
                    SingletonGameObject<Profile>.Instance.Reset();
                }
                SingletonGameObject<Profile>.Instance.SaveToDatabase(OnDataSavedOnServer);
                // Returns without completing the callbacks or dismissing the waiting screen. Both
                // happen only after the save and friends refresh finish in OnFriendsProfilesGeted.
                return;
            }
            else
            {
                // For an existing entry the launch count and the launch event are recorded instead
                // of a save.
                SingletonGameObject<Profile>.Instance.GameDataContainer.QuantityGameLaunches++;
                Singleton<EventsTrackersManager>.Instance.CallGameLaunchedEvent();
            }
        }

        // Reached for an existing entry and also when the update did not succeed; both end the
        // flow with true for each pending callback.
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
        ExecureCheckedFacebookSessionWithReducingCallback(true);
        ExecureFacebookUserLoginStateChangedCallback(true);

    }

    /// <summary>
    /// The flag is cleared before the invoke, so a second completion of the same flow does nothing.
    /// </summary>
    private void ExecureCheckedFacebookSessionWithReducingCallback(bool isSessionValid)
    {
        if (_isCheckedFacebookSessionWithReducingStarted)
        {
            _isCheckedFacebookSessionWithReducingStarted = false;
            _onCheckFacebookSessionWithReducingCallback.SafeInvoke(isSessionValid);
            _onCheckFacebookSessionWithReducingCallback = null;
        }
    }

    private void ExecureFacebookUserLoginStateChangedCallback(bool isSessionValid)
    {
        if (_isFacebookUserLoginStateChangedCallback)
        {
            _isFacebookUserLoginStateChangedCallback = false;
            _facebookUserLoginStateChangedCallback.SafeInvoke(isSessionValid);
            _facebookUserLoginStateChangedCallback = null;
        }
    }

    /// <summary>
    /// Ignores its arguments. The handler is added before the cache is cleared and profiles are
    /// requested, so the refreshed list reaches OnFriendsProfilesGeted, which removes the handler
    /// again.
    /// </summary>
    private void OnDataSavedOnServer(bool isSuccess, bool isNewEntry, DateTime? lastUpdateDate)
    {
        SingletonGameObject<Profile>.Instance.GameDataContainer.LastSaveDataToServerTime = DateTime.MaxValue;
        SingletonGameObject<FriendsCacheManager>.Instance.EventFriendsProfilesGeted += OnFriendsProfilesGeted;
        SingletonGameObject<FriendsCacheManager>.Instance.Clear();
        SingletonGameObject<FriendsCacheManager>.Instance.GetFriendsProfiles();
    }

    private void OnFriendsProfilesGeted(System.Collections.Generic.List<FriendProfile> friendsProfilesList)
    {
        SingletonGameObject<FriendsCacheManager>.Instance.EventFriendsProfilesGeted -= OnFriendsProfilesGeted;
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
        ExecureCheckedFacebookSessionWithReducingCallback(true);
        ExecureFacebookUserLoginStateChangedCallback(true);
    }

    private void OnFacebookSessionChecked(bool isSessionValid)
    {
        if (!isSessionValid)
        {
            Singleton<DRALAVELLocalyticsManager>.Instance.TagScreen("LoginFacebook");
            FacebookSessionHelper.Login(OnFacebookLoginCallback);
        }
        else
        {
            Singleton<DRALAVELLocalyticsManager>.Instance.TagScreen("LogoutFacebook");
            StartLogout();
        }
    }

    /// <summary>
    /// The waiting screen is dismissed before the prompt. Undo keeps the session and completes the
    /// login-state callback with true. Confirm clears profile data, ends the session, and empties
    /// the avatar cache and the map's friend data, whose ClearFriendsInfo can fire OnDataUpdated
    /// with an empty map. It then completes the callback with false.
    /// </summary>
    private void StartLogout()
    {
        PopUpManager popUpManager = SingletonGameObject<PopUpManager>.Instance;
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();

        Action undoLogoutCallbac = () =>
        {   
            ExecureFacebookUserLoginStateChangedCallback(true);
            popUpManager.HideCurrentIfActive(true);
        };
        Action callback = () =>
        {
            popUpManager.HideCurrentIfActive(true);
            SingletonGameObject<Profile>.Instance.ClearBeforFacebookLogout();
            FacebookSessionHelper.Logout();
            SingletonGameObject<AvatarManager>.Instance.ClearCache();
            Singleton<FacebookMapController>.Instance.ClearFriendsInfo();
            UICompany.UpdateScreen(true);
            UICompany.IsFirstLaunchCompanyScreen = true;

            ExecureFacebookUserLoginStateChangedCallback(false);
        };
        popUpManager.SetActiveTwoButtonsPopUp(StringExtensions.Translate("doYouWantLogoutFromFacebook"), undoLogoutCallbac, callback);
    }

    /// <summary>
    /// The result goes to OnFacebookInfoUpdated, which ends the login flow.
    /// </summary>
    private void OnWaitingsScreenForUpdatingFbDataActivated()
    {
        SingletonGameObject<ServerDataManager>.Instance.UpdateFacebookInfo(OnFacebookInfoUpdated);
    }
}
