/*
 * Implements IFacebookBinder on desktop by opening the Facebook OAuth and dialog pages in a
 * browser and calling the Graph API through WWW requests run as coroutines. Init(appID) stores the
 * app id and schedules CheckToken, which sends debug_token for a held token. OnTokenChecked then
 * either clears the token or stores the seconds left before expiry and the granted scopes.
 * CheckIsSessionValid compares that expiry with the time elapsed since _startTime, and Logout
 * clears token, expiry and permissions together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class FacebookStandalone : SingletonGameObject<FacebookStandalone>, IFacebookBinder
{
	private const string FacebookGraphAPIPath = "https://graph.facebook.com/";
	private const string FacebookURI = "https://www.facebook.com";

	private const int ButtonWTokenWidth = 100;
	private const int ButtonWTokenHeight = 60;
	private const int TextFieldWTolenWidth = 400;
	private const int TextFieldWTolenHeight = 60;

	private string _accessToken = string.Empty;
	private bool _isWaitToken = false;
	private string _appID = string.Empty;

	private float _startTime = Time.realtimeSinceStartup;
	/// <summary>
	/// A value of -1 means no known expiry; Logout and an invalid-token reply both reset to it.
	/// Since elapsed time is never negative, CheckIsSessionValid then gives false.
	/// </summary>
	private long _expiresInTime = -1;

	private string _userAccessURL = string.Empty;

	private List<string> _currentPermissions = new List<string>();

	Action<bool> _loginComplitedCallback;

	private GUILayoutOption[] _buttonWTokenGUIOptions;
	private GUILayoutOption[] _textFieldWTolenGUIOptions;

	#region FUNCTIONS
	[Conditional("DEBUG_FACEBOOK_STANDALONE")]
	private void Log(string message)
	{
		Debug.Log("FacebookStandalone " + message);
	}
	#endregion

	#region MONOBEHAVIORS
	protected override void Init()
	{
		base.Init();
		SetWTokenGUILayoutOptions();
	}

	public void OnGUI()
	{
	}
	#endregion

	#region IFACEBOOKBINDER
	public void Init(string appID)
	{
		_appID = appID;
		DelaysManager.Instance.ScheduleAction(CheckToken, 0.5f, true);
	}

	public void DeInit()
	{
	}

	public void Logout()
	{
		_accessToken = string.Empty;
		_expiresInTime = -1;
		_currentPermissions.Clear();
	}
	
	public void LoginWithReadPermissions(string[] permissions, Action<bool> callback)
	{
		_loginComplitedCallback = callback;

		string strPer = string.Empty;
		// Joins the permissions with commas and no trailing comma, so {"email", "user_likes"}
		// becomes "email,user_likes"; an empty array gives an empty scope.
		for (int i = 0; i < permissions.Length; ++i)
		{
			strPer += permissions[i];
			if (i < permissions.Length - 1)
			{
				strPer += ",";
			}
		}
		_isWaitToken = true;
		Application.OpenURL("https://www.facebook.com/dialog/oauth?client_id=" + _appID + "&redirect_uri=https://www.facebook.com/connect/login_success.html&scope=" + strPer + "&response_type=token");
	}

	public void ShowDialog(string dialogType, Dictionary<string, object> options, Action<string> callback)
	{
		string url = "https://www.facebook.com/dialog/" + dialogType + "?";
		// Each option is appended as &key=value using its ToString(), so one option href=x gives
		// dialog/share?&href=x; a null option value throws.
		url = options.Aggregate(url, (current, pair) => current + ("&" + pair.Key + "=" + pair.Value.ToString()));

		Application.OpenURL(url);

		// The callback receives this fixed string as soon as the URL is opened, not a reply from
		// the dialog.
		callback.SafeInvoke("fbconnect://success?request=");
	}

	public void ShowShareDialog(Dictionary<string, object> options, Action<string> callback = null)
	{
		ShowDialog("share", options, callback);
	}

	public void CheckIsSessionValid(Action<bool> callback)
	{
		if (_accessToken.Length == 0)
		{
			callback.SafeInvoke(false);
			return;
		}

		// Example: with _expiresInTime at 3600, the session counts as valid while fewer than 3600
		// seconds have passed since _startTime, which was captured when the object was created.
		callback.SafeInvoke((Time.realtimeSinceStartup - _startTime) < _expiresInTime);
	}
	#endregion

	#region GRAPH
	public void GraphRequestWithoutParametrs(string path, Action<string, object> completionHandler)
	{
		StartCoroutine(GraphRequestAsync(path, completionHandler));
	}

	public void GraphRequest(string path, FacebookRequestType requestType, Dictionary<string, object> parameters, Action<string, object> callback)
	{
		// requestType is written by its enum name, as in method=GET, and the token is always
		// appended; the path must already contain a '?' for these '&' pairs to form a query
		// string.
		string request = FacebookGraphAPIPath + path + "&method=" + requestType + "&format=json" + "&access_token=" + _accessToken;
		StartCoroutine(GraphRequestAsync(request, callback));
	}

	private IEnumerator GraphRequestAsync(string request, Action<string, object> callback)
	{
		WWW facebookWWW = new WWW(request);

		// Polls once per frame until the download finishes. The callback then gets either (null,
		// parsed JSON dictionary) or (error text, null), never both.
		while (!facebookWWW.isDone)
		{
			yield return 0;
		}

		if (facebookWWW.error == null)
		{
			callback.SafeInvoke(null, facebookWWW.text.DictionaryFromJson());
		}
		else
		{
			callback.SafeInvoke(facebookWWW.error, null);
		}
	}
	#endregion

	#region METHODS
	private void CheckToken()
	{
		if (_accessToken.Length == 0)
		{
			return;
		}

		GraphRequest("debug_token?input_token=" + _accessToken, FacebookRequestType.GET, null, OnTokenChecked);
	}

	//если токен неверен удаляем его
	private void OnTokenChecked(string error, object obj)
	{
		// A missing or null field ends the check and leaves token, expiry and permissions as they
		// were. Only an is_valid value whose text lacks "true" clears the token.
		if (error != null)
		{
			return;
		}

		IDictionary dic = obj as IDictionary;
		if (dic == null)
		{
			return;
		}

		object data = dic["data"];
		if (data == null)
		{
			return;
		}

		IDictionary dataDic = data as IDictionary;
		object isValid = dataDic["is_valid"];
		if (isValid == null)
		{
			return;
		}

		if (!isValid.ToString().ToLower().Contains("true"))
		{
			_accessToken = string.Empty;
			_expiresInTime = -1;
			return;
		}

		object expiresAt = dataDic["expires_at"];
		if (expiresAt == null)
		{
			return;
		}

		// int.Parse throws on non-integer text. Example: expires_at set 5400 seconds ahead of the
		// current Unix time gives _expiresInTime 5400.
		var expiresAtInSeconds = int.Parse(expiresAt.ToString());
		_expiresInTime = expiresAtInSeconds - GetCurrentTimeInSeconds();

		object scopes = dataDic["scopes"];
		if (scopes == null)
		{
			return;
		}

		IList scopesList = scopes as IList;

		// The reply's scopes replace the list, so a repeated check adds no duplicates.
		_currentPermissions.Clear();
		foreach (string str in scopesList)
		{
			_currentPermissions.Add(str);
		}
	}

	private void SetWTokenGUILayoutOptions()
	{
		_buttonWTokenGUIOptions = new[] { GUILayout.Width(ButtonWTokenWidth), GUILayout.Height(ButtonWTokenHeight) };
		_textFieldWTolenGUIOptions = new[] { GUILayout.Width(TextFieldWTolenWidth), GUILayout.Height(TextFieldWTolenHeight) };
	}

	private long GetCurrentTimeInSeconds()
	{
		// Gives seconds since the Unix epoch in UTC, rounded to a whole second by Convert.ToInt64,
		// so it can be compared with the epoch-based expires_at.
		TimeSpan t = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
		return Convert.ToInt64(t.TotalSeconds);
	}
	#endregion

	#region GETTERS/SETTERS
	public string AccessToken
	{
		get { return _accessToken; }
	}

	public List<string> CurrentPermissions
	{
		get { return _currentPermissions; }
	}
	#endregion
}
