/*
 * Forwards the game's analytics calls to a Localytics binder. Init builds the Android binder on
 * every platform, initialises it and starts a session before any event or screen is tagged, so the
 * other methods need Init to have run first.
 */
using System.Collections.Generic;

/// <summary>
/// The Localytics analytics tracker: starts a Localytics session and passes the game's events and
/// screens on to it.
/// </summary>
public class DRALAVELLocalyticsManager : Singleton<DRALAVELLocalyticsManager>, IEventTrackerBinder
{
    private ILocalyticsBinder _currentBinder;

    protected override void Init()
    {
        base.Init();
        _currentBinder = new LocalyticsAndroid();
        _currentBinder.Init();
        _currentBinder.StartSession();
    }

    public void TrackEvent(string eventName)
    {
        _currentBinder.TagEvent(eventName);
    }

    public void TrackEventWithParameters(string eventName, Dictionary<string, string> parametersDictionary)
    {
        // String parameter values are copied into the object-valued attributes the binder takes; a
        // null parametersDictionary throws in the loop.
        var attributes = new Dictionary<string, object>();
        foreach (KeyValuePair<string, string> parameter in parametersDictionary)
        {
            attributes[parameter.Key] = parameter.Value;
        }

        _currentBinder.TagEventWithAttributes(eventName, attributes);
    }

    public void TagScreen(string screenName)
    {
        _currentBinder.TagScreen(screenName);
    }

    public EventTrackerType Type
    {
        get { return EventTrackerType.Localitics; }
    }
}
