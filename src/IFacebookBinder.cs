/*
 * Facebook contract covering Init with an app ID, login with read permissions, Graph requests,
 * dialogs, session checks, and the current token and permissions.
 */
using System;
using System.Collections.Generic;

public interface IFacebookBinder
{
	void Init(string appID);
	void DeInit();

	/// <summary>
	/// callback defaults to null, so callers may leave out the login-result notification.
	/// </summary>
	void LoginWithReadPermissions(string[] permissions, Action<bool> callback = null);
	void Logout();

	void GraphRequest(string path, 
		FacebookRequestType requestType, 
		Dictionary<string, object> parameters, 
		Action<string, object> callback = null);

	void ShowDialog(string dialogType, 
		Dictionary<string, object> options, 
		Action<string> callback = null);

	void ShowShareDialog(Dictionary<string, object> options, 
		Action<string> callback = null);

	void CheckIsSessionValid(Action<bool> callback);

	string AccessToken
	{
		get;
	}

	List<string> CurrentPermissions
	{
		get;
	}
}
