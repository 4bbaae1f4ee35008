/// <summary>
/// Mail, alerts and the rate-us page through the Etcetera binder of the platform the game is built
/// for: the Android one on Android devices, the standalone one (logging only) everywhere else.
/// </summary>
public class DRALAVELEtceteraManager : Singleton<DRALAVELEtceteraManager>
{
    private IEtceteraBinder _currentBinder;

    protected override void Init()
    {
        base.Init();
        _currentBinder = CreateCurrentBinder();
        _currentBinder.Init();
    }

    private static IEtceteraBinder CreateCurrentBinder()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        return new DRALAVELEtceteraAndroid();
#else
        return new EtceteraStandalone();
#endif
    }

    public void ShowMailComposer(string toAddress, string subject, string body, bool isHTML)
    {
        _currentBinder.ShowMailComposer(toAddress, subject, body, isHTML);
    }

    public void ShowAlertOneButton(string title, string text, string button)
    {
        _currentBinder.ShowAlertOneButton(title, text, button);
    }

    /// <summary>
    /// Opens the game's review page in the app store.
    /// </summary>
    public void ShowRateUs(string appID)
    {
        _currentBinder.OpenAppStoreReviewPage(appID);
    }

    public bool IsEmailAvaliable
    {
        get { return _currentBinder.IsEmailAvaliable; }
    }
}
