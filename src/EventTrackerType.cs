/// <summary>
/// Says which tracking service an IEventTrackerBinder implementation reports to, through its Type
/// property.
/// </summary>
public enum EventTrackerType
{
	MobileAppTracker,
	ChartBoost,
	Localitics
}
