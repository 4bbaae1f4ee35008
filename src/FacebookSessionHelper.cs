using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Prime31;

/// <summary>
/// All state is static and holds one pending callback per request kind, so a second request before
/// the first answers replaces the stored callback.
/// </summary>
public static class FacebookSessionHelper
{
	public enum PermissionType 
	{
		user_about_me,
		user_activities,
		user_birthday,
		user_education_history,
		user_events,
		user_friends,
		user_games_activity,
		user_groups,
		user_hometown,
		user_interests,
		user_likes,
		user_location,
		user_photos,
		user_relationship_details,
		user_relationships,
		user_religion_politics,
		user_status,
		user_tagged_places,
		user_videos,
		user_website,
		user_work_history,
		read_stream,
		publish_actions
	}

	public const string ApplicationURL = "https://www.facebook.com";
	private const string AppId = "YOUR_FACEBOOK_APP_ID";
	public const string EmmasWorldPageId = "1402186006752631";

	[SerializeField]
	private const IconType AvatarIconType = IconType.square;

	public static Action<bool> EventSessionStateChanged = null;
	public static Action<int> EventNewInGameFriendsFound = null;

	private static List<PermissionType> _permissionsList = new List<PermissionType>()
	{
		PermissionType.user_about_me,
		PermissionType.user_friends
  	};

    private static bool _isInitialized = false;
	private static int _updatePlayerInfoTimePeriodMin = 0;
	private static int _checkNewInGameFriendsTimePeriodMin = 0;
	private static IFacebookBinder _currentFacebookBinder;
	
	private static float _lastTimeUpdatePlayerInfo = 0.0f;
	private static float _lastTimeUpdatePlayerFriendsInfo = 0.0f;
	private static DateTime _lastTimeCheckingNewInGameFriends;
	private static bool _isNeedCheckNewInGameFriends = false;
	private static Action<bool, bool> _onGetedPlayerLikesCallback;
	private static string _pageId;

	private static bool _isSessionCheking = false;
	private static List<Action<bool>> _onCheckedSessionCallbackList = new List<Action<bool>>();
    
	private static Action<List<FacebookUserLikeInfo>> _requestPlayerLikesCallback = null;
    private static Action<List<FacebookUserInfo>> _requestUserFriendsByIDCallback = null;
    private static Action<FacebookUserInfo> _onRequestUserInfoByIDCallback = null;
    private static Action<FacebookUserInfo> _requestPlayerInfoCallback = null;
    private static Action<FacebookUserInfo> _onGetedPlayerInfoCallback = null;
	
	private static Action<bool> _onLoginedCallback = null;
	private static string[] _requestUserFriendsByIDFields;
	private static string[] RequestUserInfoByIDFields;

	#region Constructor

	/// <summary>
	/// Runs on first use of the class. The binder is created and initialised before _isInitialized
	/// is set, which every Assert.Test here checks. The refresh periods are read from the balance
	/// data afterwards.
	/// </summary>
	static FacebookSessionHelper ()
	{
		_currentFacebookBinder = CreateCurrentFacebookBinder();
		_currentFacebookBinder.Init(AppId);
        _isInitialized = true;

        // Set through the property, so false leaves the check timestamp unstamped.
        IsNeedCheckNewInGameFriends = false;

		FacebookDataBalanceContainer facebookBalance = Balance.Instance.GetContainer<FacebookDataBalanceContainer>();
		_updatePlayerInfoTimePeriodMin = facebookBalance.UpdatePlayerInfoTimePeriodMin;
		_checkNewInGameFriendsTimePeriodMin = facebookBalance.CheckNewInGameFriendsTimePeriodMin;
	}

	#endregion

	public static void OpenFacebookPage( string pageId )
	{
		// Joins the base address and the page id with a single slash.
		Application.OpenURL( ApplicationURL + "/" + pageId );
	}

	/// <summary>
	/// Conditional: calls and their argument strings are compiled out unless
	/// DEBUG_FACEBOOK_SESSION_HELPER is defined.
	/// </summary>
	[System.Diagnostics.Conditional ("DEBUG_FACEBOOK_SESSION_HELPER")]
	private static void Log (string message)
	{
		Debug.Log ("FacebookSessionHelper: " + message);
    }

	/// <summary>
	/// Meant to be called repeatedly. It only sends a request once the friends-check interval has
	/// passed.
	/// </summary>
	public static void Tick ()
	{
		CheckNewInGameFriends ();
	}

	public static void Login (Action<bool> callback = null)
	{
		_onLoginedCallback = callback;
		SingletonGameObject<GameManager>.Instance.StartCoroutine(DRALAVELNetworkUtils.CheckInternetConnectionWithPing(OnCheckedInternetConnectionForLogin));
	}

	private static void OnCheckedInternetConnectionForLogin (bool isValid)
	{
		if (isValid)
		{
			_currentFacebookBinder.LoginWithReadPermissions(_permissionsList.Select(permission => permission.ToString()).ToArray(), OnLogined);
		}
		else
		{
			OnLogined(false);
		}
	}
	
	private static void OnLogined (bool isSuccess)
	{
        EventSessionStateChanged.SafeInvoke(isSuccess);

        _onLoginedCallback.SafeInvoke (isSuccess);
	}

	public static void Logout ()
	{
		Assert.Test (_isInitialized, "You must initialize facebook manager before calling method Logout()");

		// Saved before logging out, so that the next login can compare its ID through
		// IsLoginedNextUser.
		LastLoginedUserInfo = PlayerInfo;
        _currentFacebookBinder.Logout();

		SingletonGameObject<Profile>.Instance.GameDataContainer.IsFacebookSessionWasActivated = false;

		EventSessionStateChanged.SafeInvoke (false);
	}
	
	/// <summary>
	/// The callback receives (request succeeded, page id found among the likes). The page id is
	/// kept in a static field for OnGetedPlayerLikes.
	/// </summary>
	public static void CheckIsPlayerLickedGamePage (string pageId, Action<bool, bool> callback)
	{
		_pageId = pageId;
		_onGetedPlayerLikesCallback = callback;
		
		RequestPlayerLikes (OnGetedPlayerLikes);		
	}
	
	private static void OnGetedPlayerLikes (List<FacebookUserLikeInfo> facebookUserLikesInfosList)
	{
		// A null list stands for a failed request or no connection, and is reported as (false,
		// false).
		if (facebookUserLikesInfosList == null)
		{
			_onGetedPlayerLikesCallback.SafeInvoke (false, false);
		}
		else
		{
			_onGetedPlayerLikesCallback.SafeInvoke (true, facebookUserLikesInfosList.Any ((FacebookUserLikeInfo likeInfo) => likeInfo.Id == _pageId));
		}
	}
	
	private static void RequestPlayerLikes (Action<List<FacebookUserLikeInfo>> callback)
	{
		_requestPlayerLikesCallback = callback;
		SingletonGameObject<GameManager>.Instance.StartCoroutine(DRALAVELNetworkUtils.CheckInternetConnectionWithPing(OnCheckInternetForRequestPlayerLikes));
	}


    private static void OnCheckInternetForRequestPlayerLikes (bool isValid)
    {
        if (isValid)
		{
			string likesGraphPath = "me/likes"; 
			Facebook.instance.graphRequest(likesGraphPath, HTTPVerb.GET, OnPlayerLikesRequest);
		}
		else
		{
			// Null here is reported by OnGetedPlayerLikes as (false, false).
			_requestPlayerLikesCallback.SafeInvoke (null);
		}
	}

	private static void OnPlayerLikesRequest (string error, object responceData)
	{
		if (error != null)
		{
			_requestPlayerLikesCallback.SafeInvoke (null);
		}
		else
		{
            // The response must be a dictionary holding a "data" list. Each entry needs id,
            // category and name.
            IDictionary data = (responceData as IDictionary).ToDictionary();
			IList dataList = data.GetList ("data");
			List<FacebookUserLikeInfo> result = new List<FacebookUserLikeInfo> ();			
			
			foreach (object dataObject in dataList)
			{
				FacebookUserLikeInfo userLikesInfo = ConstructUserLikesInfosByResponsData (dataObject, new string[] { "id", "category", "name" });
				result.Add (userLikesInfo);
			}
			
			_requestPlayerLikesCallback.SafeInvoke (result);
		}
	}
    
	public static void RequestPlayerInfo (Action<FacebookUserInfo> callback = null)
	{
		Assert.Test (_isInitialized, "You must initialize facebook manager before calling method RequestPlayerInfo()");

		_requestPlayerInfoCallback = callback;
		SingletonGameObject<GameManager>.Instance.StartCoroutine(DRALAVELNetworkUtils.CheckInternetConnectionWithPing(OnCheckInternetForRequestPlayerInfo));
	}

	private static void OnCheckInternetForRequestPlayerInfo (bool isValid)
	{
		if (isValid)
		{
			RequestPlayerInfoWithoutFriends (OnRequstWithoutFriends);
		}
		else
		{
			_requestPlayerInfoCallback.SafeInvoke (null);
		}
	}

	private static void OnRequstWithoutFriends (FacebookUserInfo info)
	{
		// Reading IsNeedUpdatePlayerFriendsInfo restarts its timer whenever it returns true. A null
		// info (no player info to be had) is passed on as it is.
		if (info == null || IsNeedUpdatePlayerFriendsInfo == false)
		{
			_requestPlayerInfoCallback.SafeInvoke (info);
		}
		else
		{
			RequestUserFriendsByID (info.ID, delegate (List<FacebookUserInfo> friendsInfosList)
			                       {
				// Passes PlayerInfo rather than the list, because the friends handler has already
				// stored the list in PlayerInfo.FriendsInfosList; a failed friends request (null list)
				// passes null.
				_requestPlayerInfoCallback.SafeInvoke (friendsInfosList != null ? PlayerInfo : null);
			}, new string[] { "id", "name", "picture" });
		}
	}

	public static void RequestPlayerInfoWithoutFriends (Action<FacebookUserInfo> callback = null)
	{
		Assert.Test (_isInitialized, "You must initialize facebook manager before calling method RequestPlayerInfoWithoutFriends()");

		_onGetedPlayerInfoCallback = callback;
		SingletonGameObject<GameManager>.Instance.StartCoroutine(DRALAVELNetworkUtils.CheckInternetConnectionWithPing(OnCheckInternetForRequestPlayerInfoWithoutFriends));
	}

	private static void OnCheckInternetForRequestPlayerInfoWithoutFriends (bool isValid)
	{
		if (isValid)
		{
			// Reading IsNeedUpdatePlayerInfo restarts its timer whenever it returns true.
			if (IsNeedUpdatePlayerInfo == false)
			{
				OnGetedPlayerInfo (PlayerInfo);
			}
			else
			{
				RequestUserInfoByID ("me", OnGetedPlayerInfo, new string[] { "id", "name", "picture" });
			}
		}
		else
		{
			// Offline, the cached PlayerInfo is returned, and it is null before any successful
			// fetch.
			OnGetedPlayerInfo (PlayerInfo);
        }
	}

	private static void OnGetedPlayerInfo (FacebookUserInfo info)
	{
		// Cached before the callback runs. The callback is then cleared so it fires only once.
		PlayerInfo = info;
		_onGetedPlayerInfoCallback.SafeInvoke (info);
		_onGetedPlayerInfoCallback = null;
	}

	public static void CheckIsSessionValid (Action<bool> callback = null)
	{
		Assert.Test (_isInitialized, "You must initialize facebook manager before calling method CheckIsSessionValid()");

		// Callers asking while a check runs are answered by that check.
		_onCheckedSessionCallbackList.Add (callback);
		if (!_isSessionCheking)
		{
			_isSessionCheking = true;
			_currentFacebookBinder.CheckIsSessionValid (OnSessionCheked);
		}
	}

	private static void OnSessionCheked (bool isSessionValid)
	{
        // Every queued caller gets the same result. The list is cleared and the flag reset only
        // after all of them have run.
        _onCheckedSessionCallbackList.ForEach((Action<bool> callback) => callback.SafeInvoke(isSessionValid));
        _onCheckedSessionCallbackList.Clear ();
        _isSessionCheking = false;
	}

	public static void ShowInviteFriendDialog (string message, string title, Action callback = null)
	{
		Assert.Test (_isInitialized, "You must initialize facebook manager before calling method ShowInviteFriendDialog()");

		Dictionary<string, object> parameters = new Dictionary<string, object> { 
            { "app_id", AppId }, 
            { "message", message }, 
            { "title", title } 
        };

        // The url passed back by the dialog is dropped, and the callback takes no arguments.
        _currentFacebookBinder.ShowDialog("apprequests", parameters, (string url) => callback.SafeInvoke());
    }

    public static void ShowShareDialog(string link, string pictureUrl, string name, string caption, string description, Action callback = null)
    {
        Assert.Test(_isInitialized, "You must initialize facebook manager before calling method ShowInviteFriendDialog()");

        Dictionary<string, object> parameters = new Dictionary<string, object> { 
            { "link", link }, 
            { "name", name }, 
            { "picture", pictureUrl }, 
            { "caption", caption }, 
            { "description", description } 
        };

        _currentFacebookBinder.ShowShareDialog(parameters, (string url) => callback.SafeInvoke());
    }

	public static void PostImage (byte[] image, string message, Action<string, object> callback = null)
	{
		Assert.Test (_isInitialized, "You must initialize facebook manager before calling method PostImage()");

        // With no network the plugin is never called, and the callback gets ("networkError",
        // null).
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            callback.SafeInvoke("networkError", null);
        }
        else
        {
            Action<string, object> action = delegate(string error, object result)
            {
				callback.SafeInvoke(error, result);
            };

            Facebook.instance.postImage(image, message, action);
        }
    }

	public static void PostMessage (string message, Action<string, object> callback = null)
	{
		Assert.Test (_isInitialized, "You must initialize facebook manager before calling method PostMessage()");

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			callback.SafeInvoke ("networkError", null);
		}
		else
		{
			Action<string, object> action = delegate(string error, object result)
			{
				// Any error text containing "500" is passed on as success, with a null error.
				if ( error != null && error.Contains("500") ) error = null;
				callback.SafeInvoke (error, result);
			};

			Facebook.instance.postMessage (message, action);
		}
	}

	public static void PostMessageWithLink (string message, string link, string linkName, Action<string, object> callback = null)
	{
		Assert.Test (_isInitialized, "You must initialize facebook manager before calling method PostMessageWithLink()");

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			callback.SafeInvoke ("networkError", null);
		}
		else
		{
			Action<string, object> action = delegate(string error, object result)
			{
				callback.SafeInvoke (error, result);
			};
			
			Facebook.instance.postMessageWithLink (message, link, linkName, action);
		}
	}

	public static void PostMessageWithLinkAndLinkToImage (string message, string link, string linkName, string linkToImage, string caption, Action<string, object> callback = null)
	{
		Assert.Test (_isInitialized, "You must initialize facebook manager before calling method PostMessageWithLinkAndLinkToImage()");
	
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			callback.SafeInvoke ("networkError", null);
		}
		else
		{
			Action<string, object> action = delegate(string error, object result)
			{
				callback.SafeInvoke (error, result);
			};
			
			Facebook.instance.postMessageWithLinkAndLinkToImage (message, link, linkName, linkToImage, caption, action);
		}
	}
	
	private static void CheckNewInGameFriends ()
	{
		if ((IsNeedCheckNewInGameFriends == false) || (IsTimeDoRequestForCheckingNewInGameFriends == false))
		{
			return;
		}
		
		// Stamped before the asynchronous check, so later ticks wait a full interval and do not
		// start a second check while this one is pending.
		_lastTimeCheckingNewInGameFriends = DateTime.Now;
		
		CheckIsSessionValid( delegate(bool isValid){
			if (isValid)
			{
				RequestPlayerInfo(OnCheckedNewInGameFriends);
			}
		});
	}

	/// <summary>
	/// The first run only records a baseline count. Later runs raise the event only when the count
	/// grows.
	/// </summary>
	private static void OnCheckedNewInGameFriends (FacebookUserInfo playerInfo)
	{
		// Null when the info could not be had; the next check asks again.
		if (playerInfo == null)
		{
			return;
		}

		GameDataContainer gameDataContainer = Profile.Instance.GetContainer<GameDataContainer>();		
		
		if (gameDataContainer.IsFirstNewFacebookFriendsRequest)
		{
			gameDataContainer.IsFirstNewFacebookFriendsRequest = false;
			gameDataContainer.LastFacebookFriendsQuantity = playerInfo.FriendsInfosList.Count;
		}
		else
		{
			// With a baseline of 10 and 13 now, the event gets 3 and the baseline becomes 13. A
			// later count of 12 raises nothing and leaves the baseline at 13.
			int newFriendQuantity = playerInfo.FriendsInfosList.Count - gameDataContainer.LastFacebookFriendsQuantity;
			if (newFriendQuantity > 0)
			{
				gameDataContainer.LastFacebookFriendsQuantity = playerInfo.FriendsInfosList.Count;
				EventNewInGameFriendsFound.SafeInvoke (newFriendQuantity);
			}
		}
	}
	
	#region Work with user friends
	
	private static void RequestUserFriendsByID (string userId, Action<List<FacebookUserInfo>> callback = null, params string[] fields)
	{
		_requestUserFriendsByIDCallback = callback;
		
		// The query always asks for id, name and picture. The fields argument only decides which
		// of them are parsed.
		string graphRequestString = ConstructFacebookUserGraphRequest (userId + "/friends", new string[] { "id", "name", "picture" });
		_requestUserFriendsByIDFields = fields;

		_currentFacebookBinder.GraphRequest(graphRequestString, FacebookRequestType.GET, null, OnRequestUserFriendsByIDGraphRequest);
	}
	
	private static void  OnRequestUserFriendsByIDGraphRequest (string error, object responceData)
	{
		// A failed request keeps the previous friends list and answers null.
		if (error != null)
		{
			_requestUserFriendsByIDCallback.SafeInvoke (null);
			return;
		}

		// Replaces the previous friends list outright, so PlayerInfo must already be set.
		PlayerInfo.FriendsInfosList = new List<FacebookUserInfo> ();
		
		IDictionary data = responceData as IDictionary;
		IList dataList = data.GetList ("data");
		
		foreach (object dataObject in dataList)
		{
			FacebookUserInfo userInfo = ConstructUserInfoByResponsData (dataObject, _requestUserFriendsByIDFields);
			PlayerInfo.FriendsInfosList.Add (userInfo);
		}
		
		_requestUserFriendsByIDCallback.SafeInvoke (PlayerInfo.FriendsInfosList);
	}
	
	#endregion

	#region Work with user info
	
	private static void RequestUserInfoByID (string id, Action<FacebookUserInfo> callback = null, params string[] fields)
	{
		string graphRequestString = ConstructFacebookUserGraphRequest (id, fields);
		
		_onRequestUserInfoByIDCallback = callback;
		// Kept in a static field so that OnRequestEnd parses the same fields.
		RequestUserInfoByIDFields = fields;
        _currentFacebookBinder.GraphRequest(graphRequestString, FacebookRequestType.GET, null, OnRequestEnd);
	}
	
	private static void OnRequestEnd (string error, object responceData)
	{
		// A failed request answers null.
		FacebookUserInfo info = error == null ? ConstructUserInfoByResponsData (responceData, RequestUserInfoByIDFields) : null;
		_onRequestUserInfoByIDCallback.SafeInvoke (info);
	}
	
	#endregion

    #region Construct info objecst from json data
    
	/// <summary>
	/// A field missing from the response or holding null is skipped and keeps its default. The
	/// non-generic dictionary indexer returns null for a missing key.
	/// </summary>
	private static FacebookUserInfo ConstructUserInfoByResponsData (object data, IEnumerable<string> fields)
    {
        FacebookUserInfo result = new FacebookUserInfo();
        
        IDictionary dictionary = data as IDictionary;

        foreach (string field in fields)
        {
            object fieldData = dictionary[field];
            
            if (fieldData != null)
            {
                result.SetDataByGraphAPIFieldName(field, fieldData);
            }
        }

        return result;
    }

	
	private static FacebookUserLikeInfo ConstructUserLikesInfosByResponsData (object data, IEnumerable<string> fields)
	{
		FacebookUserLikeInfo result = new FacebookUserLikeInfo();
		
		IDictionary dictionary = data as IDictionary;
		
		foreach (string field in fields)
		{
			// Every field must be present, because its value is converted with ToString.
			result.SetDataByGraphAPIFieldName(field, dictionary[field].ToString());
		}
		
		return result;
	}

    /// <summary>
    /// ("me", "id", "name", "picture") gives "me?fields=id,name,picture.type(square)".
    /// </summary>
    private static string ConstructFacebookUserGraphRequest(string dataId, params string[] fields)
    {
        string result = dataId;

        Assert.Test(fields.Length != 0, "You try configurate facebook user graph request without field parametrs");

        if (fields.Length > 0)
        {
            result += "?fields=";
        }

        for (int i = 0; i < fields.Length; i++)
        {
            string field = fields[i];
            result += field;

            if (field == "picture")
            {
                // The enum value's name is written into the query, so renaming an IconType member
                // changes the request.
                result += ".type(" + AvatarIconType + ")";
            }

            if (i < fields.Length - 1)
            {
                result += ",";
            }
        }

        return result;
    }

	#endregion 

	/// <summary>
	/// The action receives true when the session is valid, and otherwise the result of a login
	/// attempt.
	/// </summary>
	private static void InvokeWithChekingLogin(Action<bool> action)
	{
		CheckIsSessionValid ( delegate(bool isValid) {
			if (isValid)
			{
				action.SafeInvoke(true);
			}
			else
			{
				Login(delegate(bool isSuccess) {
					action.SafeInvoke(isSuccess);
				});
			}
		});
	}

    private static IFacebookBinder CreateCurrentFacebookBinder()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
		return new FacebookAndroid();
#else
		return FacebookStandalone.Instance;
#endif
    }

	private enum IconType
	{
		square,
		small,
		normal,
		large
	}

	#region Properties

	public static List<string> GrantedPermissions
	{
		get
		{
			Assert.Test (_isInitialized, "You must initialize facebook manager before cetting granted permissions");
			return _currentFacebookBinder.CurrentPermissions;
		}
	}
	
	public static bool IsNeedCheckNewInGameFriends
	{
		get
		{
			return _isNeedCheckNewInGameFriends;
		}
		set
		{
			if (value)
			{
				_lastTimeCheckingNewInGameFriends = DateTime.Now;
			}
			
			_isNeedCheckNewInGameFriends = value;
		}
	}
	
	private static bool IsTimeDoRequestForCheckingNewInGameFriends
	{
		get
		{
			// Strictly greater: with a 5-minute period a check waits more than 5 whole minutes.
			return (DateTime.Now - _lastTimeCheckingNewInGameFriends).TotalMinutes > _checkNewInGameFriendsTimePeriodMin;
		}
	}

	private static FacebookUserInfo PlayerInfo { get; set; }
	private static FacebookUserInfo LastLoginedUserInfo {get; set;}

	/// <summary>
	/// Conditional: calls to this method exist only in editor builds.
	/// </summary>
	[System.Diagnostics.Conditional( "UNITY_EDITOR" )]
	private static void SetAccessToten()
	{
		Facebook.instance.accessToken = _currentFacebookBinder.AccessToken;
	}

	private static bool IsNeedUpdatePlayerInfo
	{
		get
        {
			// Compares the Time.time seconds passed with _updatePlayerInfoTimePeriodMin minutes, and
			// stamps the time whenever it returns true.
			float deltaTime = UnityEngine.Time.time - _lastTimeUpdatePlayerInfo;
			if ( IsFirstPlayerInfoRequest || ( deltaTime >= _updatePlayerInfoTimePeriodMin * 60) )
			{
				_lastTimeUpdatePlayerInfo = UnityEngine.Time.time;
				return true;
            }
			
			return false;
		}
	}
	
	private static bool IsNeedUpdatePlayerFriendsInfo
	{
		get
		{
			// Uses the same period as player info, with its own timestamp.
			float deltaTime = UnityEngine.Time.time - _lastTimeUpdatePlayerFriendsInfo;
			if ( IsFirstPlayerFriendsInfoRequest || ( deltaTime >= _updatePlayerInfoTimePeriodMin * 60) )
			{
				_lastTimeUpdatePlayerFriendsInfo = UnityEngine.Time.time;
				return true;
            }

            return false;
        }
    }
	private static bool IsFirstPlayerInfoRequest
	{
		get
        {
			// A zero timestamp means never stamped.
			return _lastTimeUpdatePlayerInfo == 0.0f || PlayerInfo == null;
        }
    }
	private static bool IsFirstPlayerFriendsInfoRequest
	{
		get
		{
			// IsFirstPlayerInfoRequest is checked first so that PlayerInfo is known to be non-null
			// before FriendsInfosList is read.
			return IsFirstPlayerInfoRequest || ( _lastTimeUpdatePlayerFriendsInfo == 0.0f ) || ( PlayerInfo.FriendsInfosList == null );
		}
    }

	public static bool IsLoginedNextUser
    {
        get
        {
			// True only after a logout has saved a previous user whose ID differs from the current
			// one. PlayerInfo must be set at that point.
			return ( ( LastLoginedUserInfo != null ) && ( LastLoginedUserInfo.ID != PlayerInfo.ID ) );
        }
    }

	public static bool IsFirstLoginedUser
    {
        get
        {
			return ( LastLoginedUserInfo == null );
        }
    }
	
	#endregion
}
