// Stand-in for the Localytics SDK (not on this machine): records the events it is given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Localytics
{
    /// <summary>Every report the game made, in order, as "Method arg arg...". Tests read it.</summary>
    public static readonly List<string> Events = new List<string>();

    public static void init(string appKey) { Record("init", appKey); }

    public static void startSession() { Record("startSession"); }

    public static void setCustomDimension(int dimension, string value) { Record("setCustomDimension", dimension, value); }

    public static void setCustomerId(string customerId) { Record("setCustomerId", customerId); }

    public static void setValueForIdentifier(string identifier, string value) { Record("setValueForIdentifier", identifier, value); }

    public static void tagEvent(string eventName) { Record("tagEvent", eventName); }

    public static void tagEventWithAttributes(string eventName, Dictionary<string, string> attributes)
    {
        Record("tagEventWithAttributes", eventName, Format(attributes));
    }

    public static void tagEventWithAttributesAndCustomerValue(string eventName, Dictionary<string, string> attributes, long customerValueIncrease)
    {
        Record("tagEventWithAttributesAndCustomerValue", eventName, Format(attributes), customerValueIncrease);
    }

    public static void tagScreen(string screenName) { Record("tagScreen", screenName); }

    static string Format(Dictionary<string, string> attributes)
    {
        return "{" + string.Join(",", attributes.Select(pair => pair.Key + "=" + pair.Value)) + "}";
    }

    /// <summary>
    /// Unlike the Localytics SDK, which sends sessions and events to its servers, this stub only
    /// appends the call as text to Events and logs it; nothing is uploaded.
    /// </summary>
    static void Record(string method, params object[] args)
    {
        string entry = string.Join(" ", new[] { method }.Concat(args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))));
        Events.Add(entry);
        Debug.Log("Localytics: " + entry);
    }
}
