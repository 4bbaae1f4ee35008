/*
 * Two ITapjoyBinder implementations, TapjoyAndroid and TapjoyIOS, expose the same calls for setup,
 * tap-point balance changes, display and video ads, offers, pause state and event sending. Every
 * method in both classes has an empty body. A call through either binder therefore returns at
 * once, with no side effects and no callbacks. TapjoyIOS also declares connection option strings,
 * a direct-play event name, a handler field and private callback methods, grouped in a region.
 */
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Every ITapjoyBinder call made through this binder returns immediately without effect.
/// </summary>
public class TapjoyAndroid : ITapjoyBinder
{
	public TapjoyAndroid()
	{
	}

	public void Init()
	{
	}

	public void DeInit()
	{
	}

	public void AwardTapPoints(int points)
	{
	}

	public void GetDisplayAd()
	{
	}

	public void GetTapPoints()
	{
	}

	public void HideDisplayAd()
	{
	}

	public void SendEvent(string eventName)
	{
	}

	public void ShowDirectPlayVideoAd()
	{
	}

	public void ShowOffers()
	{
	}

	public void SpendTapPoints(int points)
	{
	}

	public void ToggleDisplayAdAutoRefresh(bool isEnable)
	{
	}

	public void ToogleTapjoyPauseState(bool isEnable)
	{
	}
}

/// <summary>
/// The public members match TapjoyAndroid one for one, so either class can sit behind the same
/// ITapjoyBinder reference.
/// </summary>
public class TapjoyIOS: ITapjoyBinder
{
	private const string IOSTapjoyAppId = "YOUR_TAPJOY_APP_ID";
	private const string IOSTapjoySecretKey = "YOUR_TAPJOY_SECRET_KEY";
	private const string IOSEnbleLoginFlag = "TJC_OPTION_ENABLE_LOGGING";
	private const string MacAddressOptionOffWithVersionCheckFlag = "TJC_OPTION_COLLECT_MAC_ADDRESS";
	
	/// <summary>
	/// This is a public const, so any code that uses it has the string compiled directly into it.
	/// </summary>
	public const string DirectPlayerEventName = "video_unit";
	
	private TapjoyEvent _directPlayEvent;
	
	
	/// <summary>
	/// The field is typed as the concrete handler rather than ITapjoyEvent. Only the concrete type
	/// carries the EventTapjoyEventSended and EventTapjoyEventDissapeared delegates.
	/// </summary>
	private DRALAVELTapjoyEventCallbacksHandler _tapjoyEventCallbacksHandler;
	
	public TapjoyIOS()
	{
		
	}

	/// <summary>
	/// Calls to Log are removed at compile time unless DEBUG_TAPJOY_IOS is defined. Their argument
	/// expressions are then not evaluated either.
	/// </summary>
	[Conditional("DEBUG_TAPJOY_IOS")]
	private void Log(string message)
	{
		UnityEngine.Debug.Log("TapjoyIOS " + message);
	}

	public void Init()
	{
	}

	public void DeInit()
	{
	}

	public void AwardTapPoints(int points)
	{
	}

	public void GetDisplayAd()
	{
	}

	public void GetTapPoints()
	{
	}

	public void HideDisplayAd()
	{
	}

	public void SendEvent(string eventName) {
	}

	public void ShowDirectPlayVideoAd()
	{
	}

	public void ShowOffers()
	{
	}

	public void SpendTapPoints(int points)
	{
	}

	public void ToggleDisplayAdAutoRefresh(bool isEnable)
	{
	}

	public void ToogleTapjoyPauseState(bool isEnable)
	{
	}
	
	#region Tapjoy Callbacks
	private void SubscribeToTapjoyEvents()
	{
	}
	
	private void UnsubscribeFromTapjoyEvents()
	{
	}
	
	private void OnTapjoyConnectSuccess()
	{
	}
	
	private void OnTapjoyConnectFailed()
	{
	}
	
	private void OnGetTapPointsSucceeded(int points)
	{
	}
	
	private void OnGetTapPointsFailed()
	{
	}
	
	
	private void OnSpendTapPointsSucceeded(int points)
	{
	}
	
	private void OnSpendTapPointsFailed()
	{
	}
	
	private void OnAwardTapPointsSucceeded()
	{
	}
	
	private void OnAwardTapPointsFailed()
	{
	}
	
	private void OnTapPointsEarned(int points)
	{
	}
	
	private void OnGetFullScreenAdSucceeded()
	{
	}
	
	private void OnGetFullScreenAdFailed()
	{
	}
	
	private void OnGetDisplayAdSucceeded()
	{
	}
	
	private void OnGetDisplayAdFailed()
	{
	}
	
	private void OnVideoAdStarted()
	{
	}
	
	private void OnVideoAdFailed()
	{
	}
	
	private void OnVideoAdCompleted()
	{
	}
	
	private void OnViewOpened(TapjoyViewType viewType)
	{
	}
	
	private void OnViewClosed(TapjoyViewType viewType)
	{
	}

	private void OnShowOffersFailed()
	{
	}

	private bool IsShoodTransaction { get; set; }

	private bool IsUseDirectPlayContent { get; set; }
	
	/// <summary>
	/// Matches the signature of DRALAVELTapjoyEventCallbacksHandler.EventTapjoyEventSended so it can be
	/// attached to it.
	/// </summary>
	private void OnTapjoyEventSended(bool isSuccessfull, TapjoyEvent tapjoyEvent, bool isContentAvaliable)
	{
	}
	
	/// <summary>
	/// Its Action&lt;TapjoyEvent&gt; shape matches EventTapjoyEventDissapeared, so it could be
	/// attached to that delegate.
	/// </summary>
	private void OnTapjoyEventDissapeared(TapjoyEvent tapjoyEvent)
	{
	}
#endregion
}
