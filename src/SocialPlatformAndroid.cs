/// <summary>
/// Uses every SocialPlatformBase default unchanged and overrides nothing.
/// </summary>
public class SocialPlatformAndroid : SocialPlatformBase
{
}
