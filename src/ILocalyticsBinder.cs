/*
 * Localytics contract: lifecycle, session start, customer identity and custom dimensions, and
 * tagging of events and screens with attribute dictionaries and a customer-value increase.
 */
using System.Collections.Generic;

public interface ILocalyticsBinder
{
	void Init();

	void DeInit();

    void StartSession();

    void SetCustomDimension(int dimension, string value);

    void SetCustomerName(string name);

    void SetCustomerId(string customerId);

    void SetCustomerEmail(string email);

    void SetValueForIdentifier(string identifier, string value);
    
	void TagEvent(string eventName);

    void TagEventWithAttributes(string eventName, Dictionary<string, object> attributes);

    /// <summary>
    /// customerValueIncrease is a double here but a long in TagEventWithAttributesAndCustomerValue.
    /// </summary>
    void TagEventWithAttributesAndReportAttributes(string eventName, Dictionary<string, object> attributes, Dictionary<string, object> reportAttributes, double customerValueIncrease);

	void TagScreen(string screenName);

    void TagEventWithAttributesAndCustomerValue(string eventName, Dictionary<string, object> attributes, long customerValueIncrease);
}
