using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the profiles of the player's Facebook friends once they are fetched, so the map and the
/// score panels share one request. Clear drops them, for example after a new login.
/// </summary>
public class FriendsCacheManager : SingletonGameObject<FriendsCacheManager>
{
    public Action<List<FriendProfile>> EventFriendsProfilesGeted;

    private List<FriendProfile> _friendsProfiles;
    private bool _isRequesting;

    /// <summary>
    /// Answers through EventFriendsProfilesGeted: at once from the cache, otherwise when the
    /// request ends. A failed request answers with an empty list and keeps nothing, so the next
    /// call asks again.
    /// </summary>
    public void GetFriendsProfiles()
    {
        if (_friendsProfiles != null)
        {
            EventFriendsProfilesGeted.SafeInvoke(_friendsProfiles);
            return;
        }

        // A request on its way answers every subscriber.
        if (_isRequesting)
        {
            return;
        }

        _isRequesting = true;
        FacebookSessionHelper.RequestPlayerInfo(OnPlayerInfoGeted);
    }

    public void Clear()
    {
        _friendsProfiles = null;
    }

    private void OnPlayerInfoGeted(FacebookUserInfo playerInfo)
    {
        if (playerInfo == null)
        {
            OnFriendsProfilesGeted(false, null);
            return;
        }

        SingletonGameObject<ServerDataManager>.Instance.GetFriendsProfiles(playerInfo, OnFriendsProfilesGeted);
    }

    private void OnFriendsProfilesGeted(bool isSuccess, List<FriendProfile> friendsProfiles)
    {
        _isRequesting = false;

        if (isSuccess && friendsProfiles != null)
        {
            _friendsProfiles = friendsProfiles;
            EventFriendsProfilesGeted.SafeInvoke(_friendsProfiles);
        }
        else
        {
            EventFriendsProfilesGeted.SafeInvoke(new List<FriendProfile>());
        }
    }
}
