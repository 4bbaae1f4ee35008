/*
 * Abstract ISocialPlatform in which every member is a virtual default. The void methods do nothing
 * and never call their callbacks, the Create methods return null and GetLoading returns false.
 * Init and DeInit are extra hooks that SocialManager calls.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.SocialPlatforms;

public abstract class SocialPlatformBase : ISocialPlatform
{
	#region FUNCTIONS
	[Conditional("DEBUG_SOCIAL_MANAGER")]
	void Log(string message)
	{
		// GetType().Name puts the concrete subclass name first, and calls are dropped unless
		// DEBUG_SOCIAL_MANAGER is defined.
		Debug.Log(GetType().Name + " " + message);
	}
	#endregion

	#region ISOCIALPLATFORM
	public virtual void Init()
	{
	}

	public virtual void DeInit()
	{
	}

	public virtual void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback = null)
	{
	}


	public virtual void ReportProgress(string achievementID, double progress, Action<bool> callback = null)
	{
	}

	public virtual void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback = null)
	{
	}

	public virtual void LoadAchievements(Action<IAchievement[]> callback = null)
	{
	}

	public virtual IAchievement CreateAchievement()
	{
		return null;
	}

	public virtual void ReportScore(long score, string board, Action<bool> callback = null)
	{
	}

	public virtual void LoadScores(string leaderboardID, Action<IScore[]> callback = null)
	{
	}

	public virtual ILeaderboard CreateLeaderboard()
	{
		return null;
	}

	public virtual void ShowAchievementsUI()
	{
	}

	public virtual void ShowLeaderboardUI()
	{
	}

	public virtual void Authenticate(ILocalUser user, Action<bool> callback = null)
	{
	}

	public virtual void LoadFriends(ILocalUser user, Action<bool> callback = null)
	{
	}

	public virtual void LoadScores(ILeaderboard board, Action<bool> callback = null)
	{
	}

	public virtual bool GetLoading(ILeaderboard board)
	{
		return false;
	}

	public virtual ILocalUser localUser
	{
		get;
		// The setter is private to this class, so subclasses cannot assign it, and the value stays
		// null unless they override the property.
		private set;
	}
	#endregion
}
