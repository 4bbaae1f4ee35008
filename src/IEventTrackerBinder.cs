/*
 * Common contract for event trackers: plain events, events with string parameters, and the
 * tracker's own type.
 */
using System;
using System.Collections.Generic;

public interface IEventTrackerBinder
{
	void TrackEvent(string eventName);

	void TrackEventWithParameters(string eventName, Dictionary<string, string> parametersDictionary);
	
	EventTrackerType Type { get; }
}
