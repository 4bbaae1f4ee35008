/*
 * Keeps, for each level, the avatar of a friend whose last passed level it is, so the map can show
 * friends' progress. UpdateInfo reschedules itself every 120 seconds. While a session is valid and
 * no game runs, it also asks the friends cache for profiles. The reply is grouped by level and
 * replaces the map only when its hash sum differs from the last one, and OnDataUpdated fires then.
 * Init and DeInit tie the class to session state changes, which set the validity and trigger an
 * update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class FacebookMapController : Singleton<FacebookMapController>
{
    private Dictionary<int, FriendScoreItem> _data ;
    private int _latestHash;
    private bool _isValid;
    private bool _isUpdateScheduled;
    
    private int IntervalSecondsToUpdate = 120;

    public event Action OnDataUpdated;

    protected override void Init()
    {
        base.Init();
        FacebookSessionHelper.EventSessionStateChanged += OnFacebookLogined;
        _data = new Dictionary<int, FriendScoreItem>();
    }

    protected override void DeInit()
    {
        if(!SingletonGameObject<FriendsCacheManager>.IsWasDestroyed)
        {
            SingletonGameObject<FriendsCacheManager>.Instance.EventFriendsProfilesGeted -= OnGetedFriendsFromCache;
        }
        FacebookSessionHelper.EventSessionStateChanged -= OnFacebookLogined;
        base.DeInit();
    }

    public void OnFacebookLogined(bool isSessionActive)
    {
        _isValid = isSessionActive;
        UpdateInfo(false);
    }

    public void UpdateInfo(bool isFbSessionActivatedInLastGame = false)
    {
        if(isFbSessionActivatedInLastGame)
        {
            _isValid = isFbSessionActivatedInLastGame;
        }

        if(_isValid && !SingletonGameObject<GameManager>.Instance.IsGameStarted)
        {
            // Subscribed before the request so that a reply raised inside GetFriendsProfiles is
            // still received; UpdateFriendsAvatars removes the handler, so each subscription
            // handles one reply.
            SingletonGameObject<FriendsCacheManager>.Instance.EventFriendsProfilesGeted += OnGetedFriendsFromCache;
            SingletonGameObject<FriendsCacheManager>.Instance.GetFriendsProfiles();
        }

        // One chain only: a call, including the one from a login event, while the next poll is
        // already scheduled schedules no other.
        if(!_isUpdateScheduled)
        {
            _isUpdateScheduled = true;
            // The callback clears the flag before calling UpdateInfo, so that call schedules the
            // next poll.
            SingletonGameObject<DelaysManager>.Instance.ScheduleAction(() => { _isUpdateScheduled = false; UpdateInfo(); }, IntervalSecondsToUpdate, false);
        }
    }

    /// <summary>
    /// An empty list sums to 0, so OnDataUpdated fires with an empty map unless the last hash was
    /// already 0.
    /// </summary>
    public void ClearFriendsInfo()
    {
        UpdateFriendsAvatars(new List<FriendProfile>());
        _data.Clear();
        _latestHash = 0;
    }

    private void UpdateFriendsAvatars(List<FriendProfile> friendsProfiles)
    {
        SingletonGameObject<FriendsCacheManager>.Instance.EventFriendsProfilesGeted -= OnGetedFriendsFromCache;

        Dictionary<int, FriendScoreItem> tmpDataForUpdate = new Dictionary<int, FriendScoreItem>();

        // The first friend on a level supplies the avatar and hash; any later one only marks the
        // entry as shared. Example: two friends at level 12 give one entry with Single false.
        foreach(FriendProfile profile in friendsProfiles)
        {
            GameSessionDataContainer dataContainer = profile.GetContainer<GameSessionDataContainer>();
            int lvl = dataContainer.LastPassedLevel;
            if(tmpDataForUpdate.ContainsKey(lvl))
            {
                tmpDataForUpdate[lvl].Single = false;
            }
            else
            {
                tmpDataForUpdate.Add(lvl, 
                    new FriendScoreItem(profile.FacebookInfo.AvatarURI, profile.GetHashCode()));
            }
        }

        UpdateInfoIsNew(tmpDataForUpdate);
    }

    private void OnGetedFriendsFromCache(List<FriendProfile> profiles)
    {
        UpdateFriendsAvatars(profiles);
    }

    private int TempHash(string forHash)
    {
        return forHash.Aggregate(0, (current,  c) => current + c);
    } 

    public FriendScoreItem GetInfoForLevel(int level)
    {
        return  Data.ContainsKey(level) ? Data[level] : null;
    }

    private void UpdateInfoIsNew(Dictionary<int, FriendScoreItem> data)
    {
        // Each level times its item hash, summed. Example: level 3 with hash 10 alone and level 5
        // with hash 7 shared give 3*10 + 5*14 = 100. Enumerable.Sum over int is checked, so a
        // total past the int range throws OverflowException.
        var hashes = data.Sum((entry => entry.Key * entry.Value.GetHashCode()));
        if (hashes != _latestHash)
        {
            _latestHash = hashes;
            _data.Clear();
            _data = data;
            OnDataUpdated.SafeInvoke();
        }
    }

    public Dictionary<int, FriendScoreItem> Data
    {
        get { return _data; }
    }

    public class FriendScoreItem
    {
        private readonly int _hash;

        public FriendScoreItem(string avatarUri, int hash)
        {
            Single = true;
            AvatarUri = avatarUri;
            _hash = hash;
        }

        public override int GetHashCode()
        {
            // Doubling for a shared level changes the map's hash sum when a second friend reaches
            // a level, even though the avatar stays the same.
            return Single ? _hash : _hash*2;
        }

        public bool Single { get; set; }
        public string AvatarUri { get; private set; }

    }
}
