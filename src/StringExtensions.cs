using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text helpers. Translate looks a key up in the localization table, Resources/Localization, which
/// holds one "key=text" entry a line. A text that is no key there comes back unchanged, so labels
/// that already hold their final text can pass through it as well.
/// </summary>
public static class StringExtensions
{
    private const string LocalizationTablePath = "Localization";

    private static Dictionary<string, string> _localizationTable;

    public static string Translate(this string key)
    {
        string text;
        if (key != null && LocalizationTable.TryGetValue(key, out text))
        {
            return text;
        }

        return key;
    }

    public static bool IsEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }

    /// <summary>
    /// Read once, on the first translation.
    /// </summary>
    private static Dictionary<string, string> LocalizationTable
    {
        get
        {
            if (_localizationTable == null)
            {
                _localizationTable = LoadLocalizationTable();
            }

            return _localizationTable;
        }
    }

    private static Dictionary<string, string> LoadLocalizationTable()
    {
        var table = new Dictionary<string, string>();

        TextAsset tableAsset = Resources.Load<TextAsset>(LocalizationTablePath);
        if (tableAsset == null)
        {
            Debug.LogError("StringExtensions: the localization table " + LocalizationTablePath + " is missing");
            return table;
        }

        foreach (string line in tableAsset.text.Split('\n'))
        {
            int separatorIndex = line.IndexOf('=');
            if (separatorIndex > 0)
            {
                table[line.Substring(0, separatorIndex).Trim()] = line.Substring(separatorIndex + 1).Trim();
            }
        }

        return table;
    }
}
