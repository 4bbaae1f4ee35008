using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Readers for dictionaries parsed from JSON (see JsonExtensions), and for LitJson's JsonData, which
/// is a dictionary too.
/// </summary>
public static class IDictionaryExtensions
{
    /// <summary>
    /// Copies the entries with their keys as strings; the values are kept as they are.
    /// </summary>
    public static Dictionary<string, object> ToDictionary(this IDictionary dictionary)
    {
        var result = new Dictionary<string, object>();
        foreach (object key in dictionary.Keys)
        {
            result[key.ToString()] = dictionary[key];
        }

        return result;
    }

    /// <summary>
    /// Null when the key is missing or holds no list.
    /// </summary>
    public static IList GetList(this IDictionary dictionary, string key)
    {
        return dictionary[key] as IList;
    }

    /// <summary>
    /// Null when the key is missing or holds no dictionary.
    /// </summary>
    public static IDictionary GetDictionary(this IDictionary dictionary, string key)
    {
        return dictionary[key] as IDictionary;
    }

    /// <summary>
    /// False when the key is missing.
    /// </summary>
    public static bool GetBool(this IDictionary dictionary, string key)
    {
        return Convert.ToBoolean(dictionary[key]);
    }

    /// <summary>
    /// Null values become null strings.
    /// </summary>
    public static Dictionary<string, string> ValuesToStrings(this Dictionary<string, object> dictionary)
    {
        var result = new Dictionary<string, string>();
        foreach (KeyValuePair<string, object> pair in dictionary)
        {
            result[pair.Key] = pair.Value != null ? pair.Value.ToString() : null;
        }

        return result;
    }
}
