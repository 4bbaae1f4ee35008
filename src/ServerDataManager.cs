/*
 * Acts as a singleton front for server requests. Several public requests first ping for
 * connectivity and report failure through their callback when offline. Online, the balance
 * requests forward to the server helper, while the player-ID and profile-existence requests store
 * their callback for a later handler. The helper is rebuilt for ParseCloud on each
 * GameServerHelper read, and user-data sync runs through DataSynHelper, ending by re-blocking
 * server transactions and raising EventUserDataUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[Serializable]
public class ServerDataManager : SingletonGameObject<ServerDataManager>
{
    public const string BuildVersion = "1";
    public enum ServerType
    {
        ParseCloud
    }

    const ServerType CurrentServerType = ServerType.ParseCloud;

    /// <summary>
    /// The arguments are isSuccess and isLoadedNewData, taken from the sync result.
    /// </summary>
    public Action<bool, bool> EventUserDataUpdated;

    /// <summary>
    /// Each new request overwrites the callback stored by the previous one.
    /// </summary>
    Action<bool, string> _requestPlayerIDCallback;
    Action<bool, bool, DateTime?> _dataSavingCallback;
    Action<bool, DateTime?> _checkeExistenceProfileDataCallback;
    Action<bool, bool, DateTime?> _updateFacebookInfoCallback;

    DataSynHelper _dataSyncHelper;
    bool _isNeedUpdateUserData;

    /// <summary>
    /// Calls to Log are dropped at compile time unless DEBUG_SERVER_DATA_MANAGER is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_SERVER_DATA_MANAGER")]
    void Log(string message)
    {
        Debug.Log("ServerDataManager " + message);
    }

    /// <summary>
    /// Transactions start blocked with no update pending. DataSynHelper is built from
    /// Profile.Instance, so that singleton must be reachable when this one initializes.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        _isNeedUpdateUserData = false;
        IsUpdatingUserDataByServerTransactionBloked = true;
        _dataSyncHelper = new DataSynHelper( Profile.Instance, this );
    }


    /// <summary>
    /// Only marks an update as pending; the transaction block is left unchanged.
    /// </summary>
    public void UpdateUserDataWhenWillBePossible()
    {
        _isNeedUpdateUserData = true;
    }

    /// <summary>
    /// Also lifts the transaction block.
    /// </summary>
    public void ForceUpdateUserData()
    {
        _isNeedUpdateUserData = true;
        IsUpdatingUserDataByServerTransactionBloked = false;
    }

    /// <summary>
    /// Does nothing unless a Facebook session was activated. Whatever the outcome, the callback
    /// clears the pending flag and blocks transactions again; UICompany redraws only when the sync
    /// succeeded and loaded new data.
    /// </summary>
    void StartUpdatingUserDataByServer()
    {
        if (!Profile.Instance.GameDataContainer.IsFacebookSessionWasActivated) {
            return;
        }

        _dataSyncHelper.TryUpdateUserData(( isSuccess, isLoadedNewData ) =>
        {
            _isNeedUpdateUserData = false;
            IsUpdatingUserDataByServerTransactionBloked = true;// BLOCK USER TRANSACTIONS

            if (isSuccess && isLoadedNewData) {
                UICompany.UpdateScreen();
            }

            EventUserDataUpdated.SafeInvoke(isSuccess, isLoadedNewData);
        });
    }

    public void RequestPlayerID( Action<bool, string> callback = null )
    {
        Debug.Log("connect network ....RequestPlayerID");
        // When offline, the callback gets false and an empty id; when online, it is only stored.
        StartCoroutine(DRALAVELNetworkUtils.CheckInternetConnectionWithPing((isValid) => {
            if (isValid) {
                _requestPlayerIDCallback = callback;
            } else {
				callback.SafeInvoke(false, string.Empty);
            }
        }));
    }

    public void CheckeExistenceProfileData(Action<bool, DateTime?> callback = null)
    {
        Debug.Log("connect network ....CheckeExistenceProfileData");
        // When offline, the result is false with no date.
        StartCoroutine(DRALAVELNetworkUtils.CheckInternetConnectionWithPing((isValid) => {
            if (isValid) {
                _checkeExistenceProfileDataCallback = callback;
            } else {
				callback.SafeInvoke(false, null);               
            }
        }));
    }


    /// <summary>
    /// Reports to the callback stored by CheckeExistenceProfileData. Failure gives (false, null),
    /// success without an id gives (true, null), and otherwise the helper checks the id.
    /// </summary>
    void OnGetedPlayerIDCallback(bool isSuccess, string id)
    {
        if (!isSuccess)
        {
            _checkeExistenceProfileDataCallback.SafeInvoke(false, null);
            return;
        }

        if (id == null)
        {
            _checkeExistenceProfileDataCallback.SafeInvoke(true, null);
            return;
        }

        GameServerHelper.CheckeExistenceProfileData(id, _checkeExistenceProfileDataCallback);
    }

    public void  GetFriendsProfiles( FacebookUserInfo playerInfo ,Action<bool, List<FriendProfile>> callback = null)
    {
        Debug.Log("connect network ....GetFriendsProfiles" );
        SingletonGameObject<GameManager>.Instance.StartCoroutine( DRALAVELNetworkUtils.CheckInternetConnectionWithPing( ( isValid ) => {
            if ( !isValid ) {
			   callback.SafeInvoke(false, null);
            }
        }));
    }

    public void GetAllProfiles( Action<bool, List<FriendProfile>> callback = null )
    {
        Debug.Log("connect network ....GetAllProfiles" );
        SingletonGameObject<GameManager>.Instance.StartCoroutine( DRALAVELNetworkUtils.CheckInternetConnectionWithPing( ( isValid ) => {
            if ( !isValid ) {
			    callback.SafeInvoke(false, null);
            }
        }));
    }

    /// <summary>
    /// Failure and null results are ignored; otherwise the dictionary's values, the user ids, are
    /// sent on to fetch profile bytes.
    /// </summary>
    void OnRequestUsersIds(bool isSuccess, Dictionary<string, string> resultDictionary) {
        if (!isSuccess) {
            return;
        }

        if (resultDictionary == null) {
            return;
        }

        var ids = resultDictionary.Values.ToList();
        
        GameServerHelper.GetUsersProfilesBytes(ids, OnGetedUserProfileBytesCallback);    
    }

    public void GetActualBalanceVerion(Action<bool, int> callback = null) {
        Debug.Log("connect network ....GetActualBalanceVerion" );
        // When offline, the result is false with version -1.
        SingletonGameObject<GameManager>.Instance.StartCoroutine( DRALAVELNetworkUtils.CheckInternetConnectionWithPing( (isValid) => {
            if ( isValid ) {
                GameServerHelper.GetActualBalanceVersion(callback);
            }
            else {
				callback.SafeInvoke(false, -1);
            }
        }));
    }

    public void GetLocationsBalanceFileFromServer(string actualVersion, Action<bool, string> callback = null) {
        Debug.Log("connect network ....GetLocationsBalanceFileFromServer" );
        // When offline, the result is false with no data.
        SingletonGameObject<GameManager>.Instance.StartCoroutine( DRALAVELNetworkUtils.CheckInternetConnectionWithPing( (isValid) => {
            if ( isValid ) {
                GameServerHelper.GetLocationsDataBalanceData(actualVersion, callback);
            }
            else {
			    callback.SafeInvoke(false, null);
            }
        }));
    }

    void OnGetedUserProfileBytesCallback(bool isSuccess, Dictionary<string, byte[]> resultDictionary) {
        if (!isSuccess) {
            return;
        }

        if (resultDictionary == null) {
            return;
        }
    }

    public void UpdateFacebookInfo( Action<bool, bool, DateTime?> callback = null) {
    }

    /// <summary>
    /// Wraps a one-item batch request. The id is the first entry's value when the request succeeded
    /// with a dictionary, and null otherwise.
    /// </summary>
    void RequestPlayerIDByFacebookID(string facebookID, Action<bool, string> callback = null)
    {
        RequestUsersIDsByFacebookIDs( new List<string>() { facebookID }, ( isSuccess, resultDictionary ) =>
        {
            string result = null;
            if ( isSuccess && resultDictionary != null ) {
                result = resultDictionary.First().Value;
            }

            callback.SafeInvoke(isSuccess, result);
        } );
    }

    void RequestUsersIDsByFacebookIDs( List<string> facebookFriendsIDs, Action<bool, Dictionary<string, string>> callback = null )
    {
        GameServerHelper.GetUsersIDsByFacebookIDsAsync( facebookFriendsIDs, callback );
    }

    public void RequestFacebookIDsByUsersIDs( List<string> usersIDs, Action<bool, Dictionary<string, string>> callback = null ) {
        GameServerHelper.GetFacebookIDsByUsersIDsAsync(usersIDs, callback);
    }

    public void RequestAllUserIDs(Action<bool, Dictionary<string, string>> callback) {
        GameServerHelper.GetAllUsersIDs(callback);
    }

    /// <summary>
    /// An unmatched type logs and returns null.
    /// </summary>
    IGameServerHelper CreateGameServerInstanceByType( ServerType type )
    {
        switch ( type ) {
            case ServerType.ParseCloud: {
                return new ParseCloudGameServerHelper( this );
            }
        }

        Assert.Log( "Undefined server type!" );
        return null;
    }



    /// <summary>
    /// Every read builds a new helper, so state set on one instance is not seen through the next
    /// read.
    /// </summary>
    public IGameServerHelper GameServerHelper {
        get { return CreateGameServerInstanceByType(ServerType.ParseCloud); }
    }

    /// <summary>
    /// Set to true by Init and after each sync, and to false by ForceUpdateUserData.
    /// </summary>
    public bool IsUpdatingUserDataByServerTransactionBloked { get; set; }
}
