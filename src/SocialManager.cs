/*
 * Singleton facade over Unity's social platform interfaces. Init builds the platform object,
 * always a SocialPlatformAndroid, and initialises it, DeInit shuts it down, and every public call
 * forwards unchanged to that object. Because SocialPlatformAndroid adds no members, each call here
 * reaches a SocialPlatformBase default.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.SocialPlatforms;

public class SocialManager : Singleton<SocialManager>
{
	private SocialPlatformBase _currentSocialPlatfrom;

	#region FUNCTIONS
	[Conditional("DEBUG_SOCIAL_MANAGER")]
	void Log(string message)
	{
		Debug.Log("SocialManager " + message);
	}
	#endregion

	#region ISINGLETON
	protected override void Init()
	{
		base.Init();
		// Every forwarding method dereferences _currentSocialPlatfrom, so all of them depend on
		// Init having run first.
		_currentSocialPlatfrom = CreateCurrentSocialPlatform();
		_currentSocialPlatfrom.Init();
	}

	protected override void DeInit()
	{
		// The platform is shut down before the base teardown, the reverse of the order in Init.
		_currentSocialPlatfrom.DeInit();
		base.DeInit();
	}
	#endregion

	#region LOAD
	public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback = null)
	{
		_currentSocialPlatfrom.LoadUsers(userIDs, callback);
	}
	#endregion

	#region ACHIEVEMENTS
	public void ReportProgress(string achievementID, double progress, Action<bool> callback = null)
	{
		_currentSocialPlatfrom.ReportProgress(achievementID, progress, callback);
	}

	public void LoadAchievements(Action<IAchievement[]> callback = null)
	{
		_currentSocialPlatfrom.LoadAchievements(callback);
	}
	#endregion

	#region LEADERBOARDS
	public void ReportScore(long score, string board, Action<bool> callback = null)
	{
		_currentSocialPlatfrom.ReportScore(score, board, callback);
	}

	/// <summary>
	/// There are two LoadScores overloads. This one takes a leaderboard id and delivers an IScore
	/// array, while the one below fills an ILeaderboard and reports a bool.
	/// </summary>
	public void LoadScores(string leaderboardID, Action<IScore[]> callback = null)
	{
		_currentSocialPlatfrom.LoadScores(leaderboardID, callback);
	}

	public void ShowAchievementsUI()
	{
		_currentSocialPlatfrom.ShowAchievementsUI();
	}

	public void ShowLeaderboardUI()
	{
		_currentSocialPlatfrom.ShowLeaderboardUI();
	}
	#endregion

	#region OTHER
	public void Authenticate(ILocalUser user, Action<bool> callback = null)
	{
		_currentSocialPlatfrom.Authenticate(user, callback);
	}

	public void LoadFriends(ILocalUser user, Action<bool> callback = null)
	{
		_currentSocialPlatfrom.LoadFriends(user, callback);
	}

	public void LoadScores(ILeaderboard board, Action<bool> callback = null)
	{
		_currentSocialPlatfrom.LoadScores(board, callback);
	}

	public bool GetLoading(ILeaderboard board)
	{
		return _currentSocialPlatfrom.GetLoading(board);
	}
	#endregion

	#region GETTERS/SETTERS
	/// <summary>
	/// Forwards to the platform's localUser, which SocialPlatformBase never assigns.
	/// </summary>
	public ILocalUser localUser
	{
		get { return _currentSocialPlatfrom.localUser; }
	}
	#endregion

	#region PRIVATE AND PROTECTED METHODS
	private SocialPlatformBase CreateCurrentSocialPlatform()
	{
		return new SocialPlatformAndroid();
	}
	#endregion
}
