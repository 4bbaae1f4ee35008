/*
 * Satisfies IFacebookBinder without a working backend: Init and DeInit return at once, and every
 * other operation throws NotImplementedException.
 */
using System;
using System.Collections.Generic;

public class FacebookAndroid : IFacebookBinder
{
	#region CONSTRUCTION
	public FacebookAndroid()
	{
	}
	#endregion

	#region IFACEBOOKBINDER
	public void Init(string appID)
	{
	}

	public void DeInit()
	{
	}

	public void LoginWithReadPermissions(string[] permissions, Action<bool> callback)
	{
		throw new NotImplementedException();
	}

	public void Logout()
	{
		throw new NotImplementedException();
	}

	public void GraphRequest(string path, FacebookRequestType requestType, Dictionary<string, object> parameters, Action<string, object> callback)
	{
		throw new NotImplementedException();
	}

	public void ShowDialog(string dialogType, Dictionary<string, object> options, Action<string> callback)
	{
		throw new NotImplementedException();
	}

	public void ShowShareDialog(Dictionary<string, object> options, Action<string> callback = null)
	{
		throw new NotImplementedException();
	}

	public void CheckIsSessionValid(Action<bool> callback)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Nothing in this class assigns AccessToken or CurrentPermissions, so both stay null; callers
	/// must not expect an empty string or list.
	/// </summary>
	public string AccessToken
	{
		get;
		private set;
	}

	public List<string> CurrentPermissions
	{
		get;
		private set;
	}
	#endregion
}
