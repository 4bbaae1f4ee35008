// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces (the engine is not on this machine).
namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
    }

    public interface ILocalUser : IUserProfile
    {
    }

    public interface IAchievement
    {
    }

    public interface IAchievementDescription
    {
    }

    public interface IScore
    {
    }

    public interface ILeaderboard
    {
    }

    // Only the name is needed: the game calls its platform through its own SocialPlatformBase.
    public interface ISocialPlatform
    {
    }
}
