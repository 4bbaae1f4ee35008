/*
 * Implements ILocalyticsBinder by passing each call straight to the static Localytics API.
 * Attribute dictionaries are first converted with ValuesToStrings. Three members, SetCustomerName,
 * SetCustomerEmail and TagEventWithAttributesAndReportAttributes, send nothing and only log
 * through Assert.Log. DeInit is empty. Callers get no return value or exception from any of these,
 * so they cannot tell a forwarded call from a dropped one.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalyticsAndroid : ILocalyticsBinder
{
    public void Init()
    {
        // Init hands null to Localytics.init and starts no session; StartSession has to be called
        // separately.
        Localytics.init(null);
    }

    public void DeInit()
    {
    }

    public void StartSession()
    {
        Localytics.startSession();
    }
		
    public void SetCustomDimension(int dimension, string value)
    {
        Localytics.setCustomDimension(dimension, value);
    }

    public void SetCustomerName(string name)
    {
        // The name argument is dropped and only a log line is produced.
        Assert.Log("Can't be implemented!");
    }

    public void SetCustomerId(string customerId)
    {
        Localytics.setCustomerId(customerId);
    }

    public void SetCustomerEmail(string email)
    {
        Assert.Log("Can't be implemented!");
    }

    public void SetValueForIdentifier(string identifier, string value)
    {
        Localytics.setValueForIdentifier(identifier, value);
    }

    public void TagEvent(string eventName)
    {
        Localytics.tagEvent(eventName);
    }

    public void TagEventWithAttributes(string eventName, Dictionary<string, object> attributes)
    {
        // The caller's dictionary is converted with ValuesToStrings before forwarding. The
        // Localytics call receives the converted result, not the original object values.
        Localytics.tagEventWithAttributes(eventName, attributes.ValuesToStrings());
    }

    public void TagEventWithAttributesAndReportAttributes(string eventName, Dictionary<string, object> attributes, Dictionary<string, object> reportAttributes, double customerValueIncrease)
    {
        // All four arguments, including customerValueIncrease, are dropped.
        Assert.Log("Can't be implemented!");
    }
	
	public void TagScreen (string screenName)
	{
		Localytics.tagScreen(screenName);
	}

    public void TagEventWithAttributesAndCustomerValue(string eventName, Dictionary<string, object> attributes, long customerValueIncrease)
    {
        // Unlike the report-attributes variant above, this customer value is a long and is
        // forwarded unchanged.
        Localytics.tagEventWithAttributesAndCustomerValue(eventName, attributes.ValuesToStrings(), customerValueIncrease);
    }
}
