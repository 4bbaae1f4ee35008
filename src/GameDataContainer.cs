/*
 * Holds per-player game bookkeeping and writes it to and reads it from a StorageBase under fixed
 * string keys. The bookkeeping covers the last bonus-game start time, the Facebook friend count
 * and flags, the free-caps button flags, the first launch date, launch and purchase counters, and
 * the last server save time. Save and Load must agree on each key and on its encoding. The
 * bonus-game time is stored as whole minutes, and the two other dates are stored as strings.
 * IsFirstGameLaunch is never saved; Load works it out again from the launch count.
 */
using System;

public class GameDataContainer : IStorageDataContainer
{
    #region FIELDS

    private const string LastStartDateTimeKey = "LAST_START_BONUS_GAME_DATE_TIME";
    private const string IsNeedRequestRestorationSavesDataKey = "IS_NEED_REQUEST_RESTORATION_SAVES_DATA";
    private const string LastFacebookFriendsQuantityDataKey = "LAST_FACEBOOK_FRIENDS_QUANTITY_DATA";
    private const string IsFirstNewFacebookFriendsRequestKey = "IS_FIRST_NEW_FACEBOOK_FRIENDS_REQUEST";
    private const string IsInviteFriendsFreeCapsButtonActiveKey = "IS_INVITE_FRIENDS_FREECAPS_BUTTON_ACTIVE";
    private const string IsLikeFreeCapsButtonActiveKey = "IS_LIKE_FREE_CAPS_BUTTON_ACTIVE";
    private const string IsTutorialFreeCapsButtonActiveKey = "IS_TUTORIAL_FREE_CAPS_BUTTON_ACTIVE";
    private const string FirstGameLaunchDateKey = "FIRST_GAME_LAUNCH_DATE";
    private const string QuantityGameLaunchesKey = "QUANTITY_GAME_LAUNCHES";
	private const string QuantityIAPsKey = "QUANTITY_IAPS";
    private const string LastSaveDataToServerTimeKey = "LAST_SAVE_DATA_TO_SERVER_TIME";
	private const string IsFacebookSessionWasActivatedKey = "IS_FACEBOOK_SESSION_WAS_ACTIVATED";

    #endregion FIELDS
	
    /// <summary>
    /// Reset supplies defaults for most properties. FirstGameLaunchDate and
    /// LastSaveDataToServerTime are not set by Reset and stay at default(DateTime) until Load runs.
    /// </summary>
    public GameDataContainer()
    {
        Reset();
		
		// These repeat values that Reset has already set, so they have no further effect.
		IsLikeFreeCapsButtonActive = true;
        IsInviteFriendsFreeCapsButtonActive = true;
	    IsFacebookSessionWasActivated = false;
    }

    /// <summary>
    /// Makes a field-by-field copy of all twelve properties, including IsFirstGameLaunch, which is
    /// not saved to storage.
    /// </summary>
    public GameDataContainer(GameDataContainer container)
    {
        LastStartBonusGameDateTime = container.LastStartBonusGameDateTime;
        LastFacebookFriendsQuantity = container.LastFacebookFriendsQuantity;
        IsFirstNewFacebookFriendsRequest = container.IsFirstNewFacebookFriendsRequest;
        IsInviteFriendsFreeCapsButtonActive = container.IsInviteFriendsFreeCapsButtonActive;
        IsTutorialFreeCapsButtonActive = container.IsTutorialFreeCapsButtonActive;
		IsLikeFreeCapsButtonActive = container.IsLikeFreeCapsButtonActive;
		FirstGameLaunchDate = container.FirstGameLaunchDate;
        QuantityGameLaunches = container.QuantityGameLaunches;
        QuantityIAPs = container.QuantityIAPs;
        IsFirstGameLaunch = container.IsFirstGameLaunch;
        LastSaveDataToServerTime = container.LastSaveDataToServerTime;
		IsFacebookSessionWasActivated = container.IsFacebookSessionWasActivated;
    }

    #region PROPERTIES


    public int QuantityIAPs { get; set; }
    public DateTime LastStartBonusGameDateTime { get; set; }
    public bool IsFirstNewFacebookFriendsRequest { get; set; }

    public bool IsFirstGameLaunch { get; set; }

    public DateTime FirstGameLaunchDate { get; set; }

    public DateTime LastSaveDataToServerTime { get; set; }

    public int QuantityGameLaunches { get; set; }

    public int LastFacebookFriendsQuantity { get; set; }
    public bool IsInviteFriendsFreeCapsButtonActive { get; set; }
	public bool IsLikeFreeCapsButtonActive { get; set; }

    public bool IsTutorialFreeCapsButtonActive { get; set; }
    public bool IsFacebookSessionWasActivated { get; set; }

    #endregion PROPERTIES

    #region METHODS

    public void Save(StorageBase storage, string prefix = "")
    {
        // The time is saved as whole minutes since DateTime.MinValue, cast to int, so seconds are
        // dropped. For example, 00:30 on the second day of year 1 gives 1440 + 30 = 1470.
        storage.SetValue(LastStartDateTimeKey, ((int) (LastStartBonusGameDateTime - DateTime.MinValue).TotalMinutes));
        storage.SetValue(LastFacebookFriendsQuantityDataKey, LastFacebookFriendsQuantity);
        storage.SetValue(IsFirstNewFacebookFriendsRequestKey, IsFirstNewFacebookFriendsRequest);
        storage.SetValue(IsInviteFriendsFreeCapsButtonActiveKey, IsInviteFriendsFreeCapsButtonActive);
		storage.SetValue(IsTutorialFreeCapsButtonActiveKey, IsTutorialFreeCapsButtonActive);
        storage.SetValue(IsLikeFreeCapsButtonActiveKey, IsLikeFreeCapsButtonActive);
		// ToString and the Convert.ToDateTime call in Load both use the current culture. A value
		// saved under one culture may parse differently, or fail to parse, under another.
		storage.SetValue(FirstGameLaunchDateKey, FirstGameLaunchDate.ToString());
        storage.SetValue(QuantityGameLaunchesKey, QuantityGameLaunches);
        storage.SetValue(QuantityIAPsKey, QuantityIAPs);
        storage.SetValue(LastSaveDataToServerTimeKey, LastSaveDataToServerTime.ToString());
        storage.SetValue(IsFacebookSessionWasActivatedKey, IsFacebookSessionWasActivated);
    }

    public void Load(StorageBase storage, string prefix = "")
    {
        Reset();

        // new DateTime() is DateTime.MinValue, so this reverses the minute count from Save. A
        // missing key gives 0 minutes, which is MinValue, not the DateTime.Now that Reset uses.
        LastStartBonusGameDateTime =
            new DateTime().AddMinutes(storage.LoadValue(LastStartDateTimeKey, 0));
        LastFacebookFriendsQuantity = storage.LoadValue(LastFacebookFriendsQuantityDataKey, 0);
        IsFirstNewFacebookFriendsRequest = storage.LoadValue(IsFirstNewFacebookFriendsRequestKey, true);
        IsInviteFriendsFreeCapsButtonActive = storage.LoadValue(IsInviteFriendsFreeCapsButtonActiveKey, true);
        IsTutorialFreeCapsButtonActive = storage.LoadValue(IsTutorialFreeCapsButtonActiveKey, true);
        IsLikeFreeCapsButtonActive = storage.LoadValue(IsLikeFreeCapsButtonActiveKey, true);
        // A missing key falls back to the current time, so a fresh profile records the moment of
        // its first load as the first launch date.
        FirstGameLaunchDate = Convert.ToDateTime(storage.LoadValue(FirstGameLaunchDateKey, DateTime.Now.ToString()));
        QuantityGameLaunches = storage.LoadValue(QuantityGameLaunchesKey, 0);
        QuantityIAPs = storage.LoadValue(QuantityIAPsKey, 0);
        // This is derived rather than stored: a saved launch count of 0, or no saved count at all,
        // marks the profile as being on its first launch.
        IsFirstGameLaunch = QuantityGameLaunches == 0;
        // A missing key gives DateTime.MinValue, which reads as the server never having been saved
        // to.
        LastSaveDataToServerTime = Convert.ToDateTime(storage.LoadValue(LastSaveDataToServerTimeKey,
            DateTime.MinValue.ToString()));
        IsFacebookSessionWasActivated = storage.LoadValue(IsFacebookSessionWasActivatedKey, false );
    }

    /// <summary>
    /// Sets the bonus-game start time to now and the counters to zero. The tutorial, like, invite
    /// and new-friends-request flags are set to true, and the Facebook session flag to false. The
    /// two launch and server-save dates are left as they are.
    /// </summary>
    public void Reset()
    {
        LastStartBonusGameDateTime = DateTime.Now;
        IsFirstNewFacebookFriendsRequest = true;
        IsTutorialFreeCapsButtonActive = true;
        LastFacebookFriendsQuantity = 0;
        QuantityGameLaunches = 0;
        QuantityIAPs = 0;
        IsFirstGameLaunch = true;
        IsFacebookSessionWasActivated = false;
        IsLikeFreeCapsButtonActive = true;
        IsInviteFriendsFreeCapsButtonActive = true;
    }

    #endregion METHODS
}
