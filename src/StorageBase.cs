using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Typed key/value store that the data containers save to and load from. Its bytes are UTF-8
/// text, one value per line as "type key=value", for example "int VERSION=2"; the types are int,
/// float, bool and string. Blank lines and lines starting with '#' are skipped.
/// </summary>
public abstract class StorageBase
{
    private const string IntType = "int";
    private const string FloatType = "float";
    private const string BoolType = "bool";
    private const string StringType = "string";

    private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    /// <summary>
    /// True once the storage holds data that was read or written whole; false for a new storage
    /// and after a failed read.
    /// </summary>
    public bool IsAvaliable { get; protected set; }

    /// <summary>
    /// A missing key gives the default. A value stored as another type is converted, so an int
    /// stored for a float key still reads.
    /// </summary>
    public T LoadValue<T>(string key, T defaultValue)
    {
        object value;
        if (!_values.TryGetValue(key, out value))
        {
            return defaultValue;
        }
        if (value is T)
        {
            return (T)value;
        }
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    public void SetValue<T>(string key, T value)
    {
        _values[key] = value;
    }

    /// <summary>
    /// Replaces every value with those read from the bytes. On any line that does not parse the
    /// storage is left empty and false is returned.
    /// </summary>
    public bool LoadFromBytes(byte[] bytes)
    {
        Clear();
        foreach (string rawLine in Encoding.UTF8.GetString(bytes).Split('\n'))
        {
            string line = rawLine.TrimEnd('\r');
            if (line.Length == 0 || line[0] == '#')
            {
                continue;
            }

            int typeEnd = line.IndexOf(' ');
            int keyEnd = line.IndexOf('=');
            object value = typeEnd > 0 && keyEnd > typeEnd + 1
                ? ParseValue(line.Substring(0, typeEnd), line.Substring(keyEnd + 1))
                : null;
            if (value == null)
            {
                Clear();
                return false;
            }
            _values[line.Substring(typeEnd + 1, keyEnd - typeEnd - 1)] = value;
        }
        IsAvaliable = true;
        return true;
    }

    protected byte[] ToBytes()
    {
        var text = new StringBuilder();
        foreach (KeyValuePair<string, object> pair in _values)
        {
            object value = pair.Value ?? string.Empty;
            string valueText;
            string type;
            if (value is int)
            {
                type = IntType;
                valueText = ((int)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is float)
            {
                type = FloatType;
                valueText = ((float)value).ToString("R", CultureInfo.InvariantCulture);
            }
            else if (value is bool)
            {
                type = BoolType;
                valueText = (bool)value ? "true" : "false";
            }
            else
            {
                type = StringType;
                valueText = value.ToString().Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
            }
            text.Append(type).Append(' ').Append(pair.Key).Append('=').Append(valueText).Append('\n');
        }
        return Encoding.UTF8.GetBytes(text.ToString());
    }

    protected void Clear()
    {
        _values.Clear();
        IsAvaliable = false;
    }

    /// <summary>
    /// Null when the text is not a value of the named type.
    /// </summary>
    private static object ParseValue(string type, string text)
    {
        switch (type)
        {
            case IntType:
                int intValue;
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue) ? (object)intValue : null;
            case FloatType:
                float floatValue;
                return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue) ? (object)floatValue : null;
            case BoolType:
                bool boolValue;
                return bool.TryParse(text, out boolValue) ? (object)boolValue : null;
            case StringType:
                return Unescape(text);
        }
        return null;
    }

    private static string Unescape(string text)
    {
        var result = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '\\' && i + 1 < text.Length)
            {
                i++;
                c = text[i] == 'n' ? '\n' : text[i] == 'r' ? '\r' : text[i];
            }
            result.Append(c);
        }
        return result.ToString();
    }
}
