using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// JSON through LitJson. Parsed objects come as Dictionary&lt;string, object&gt;, arrays as object[],
/// whole numbers as int (long when too big), other numbers as double, then bool, string or null, so
/// callers can cast the values straight away.
/// </summary>
public static class JsonExtensions
{
    /// <summary>
    /// Null when the text holds no JSON object.
    /// </summary>
    public static IDictionary DictionaryFromJson(this string json)
    {
        return ToPlainValue(JsonMapper.ToObject(json)) as IDictionary;
    }

    /// <summary>
    /// Null when the text holds no JSON array.
    /// </summary>
    public static IList ListFromJson(this string json)
    {
        return ToPlainValue(JsonMapper.ToObject(json)) as IList;
    }

    /// <summary>
    /// For a list of numbers from 0 to 255, such as bytes stored as a JSON array.
    /// </summary>
    public static byte[] ToByteArray(this IList list)
    {
        var bytes = new byte[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            bytes[i] = Convert.ToByte(list[i]);
        }

        return bytes;
    }

    /// <summary>
    /// Writes every public property and field of the items, by their actual types.
    /// </summary>
    public static string ToJson<T>(this List<T> list)
    {
        return JsonMapper.ToJson(list);
    }

    private static object ToPlainValue(JsonData data)
    {
        if (data == null)
        {
            return null;
        }

        switch (data.GetJsonType())
        {
            case JsonType.Object:
                var dictionary = new Dictionary<string, object>();
                foreach (string key in data.Keys)
                {
                    dictionary[key] = ToPlainValue(data[key]);
                }
                return dictionary;
            case JsonType.Array:
                var array = new object[data.Count];
                for (int i = 0; i < data.Count; i++)
                {
                    array[i] = ToPlainValue(data[i]);
                }
                return array;
            case JsonType.Int:
                return (int)data;
            case JsonType.Long:
                return (long)data;
            case JsonType.Double:
                return (double)data;
            case JsonType.Boolean:
                return (bool)data;
            case JsonType.String:
                return (string)data;
        }

        return null;
    }
}
