/// <summary>
/// Tapjoy view kinds: a full-screen ad or a video ad.
/// </summary>
public enum TapjoyViewType
{
	FULL_SCREEN_AD,
	VIDEO_AD
}
