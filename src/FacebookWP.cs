/*
 * Satisfies IFacebookBinder with no working backend: every method, Init and DeInit included,
 * throws NotImplementedException. Even initialising through this binder fails, unlike
 * FacebookAndroid, where Init and DeInit do nothing.
 */
using System;
using System.Collections.Generic;

public class FacebookWP : IFacebookBinder
{
	#region IFACEBOOKBINDER
	/// <summary>
	/// Nothing assigns AccessToken or CurrentPermissions, so reading either returns null instead of
	/// throwing.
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

	public void Init(string appID)
	{
		throw new System.NotImplementedException();
	}

	public void DeInit()
	{
		throw new System.NotImplementedException();
	}

	public void LoginWithReadPermissions(string[] permissions, Action<bool> callback)
	{
		throw new System.NotImplementedException();
	}

	public void Logout()
	{
		throw new System.NotImplementedException();
	}

	public void GraphRequest(string path, FacebookRequestType requestType, Dictionary<string, object> parameters, Action<string, object> callback)
	{
		throw new System.NotImplementedException();
	}

	public void ShowDialog(string dialogType, Dictionary<string, object> options, Action<string> callback)
	{
		throw new System.NotImplementedException();
	}

	public void ShowShareDialog(Dictionary<string, object> options, Action<string> callback = null)
	{
		throw new System.NotImplementedException();
	}

	public void CheckIsSessionValid(Action<bool> callback)
	{
		throw new System.NotImplementedException();
	}
	#endregion
}
