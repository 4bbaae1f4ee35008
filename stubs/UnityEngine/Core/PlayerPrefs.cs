// Stand-in for Unity's UnityEngine.PlayerPrefs (the engine is not on this machine). The values
// live in PlayerPrefs.json under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is kept with its kind: "i:12" or "s:text".
        private static Dictionary<string, string> s_Values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        public static int GetInt(string key)
        {
            string value;
            int result;
            return Values.TryGetValue(key, out value) && value.StartsWith("i:") && int.TryParse(value.Substring(2), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) && value.StartsWith("s:") ? value.Substring(2) : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, "s:" + value); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Each change is written to the file at once, while Unity keeps changes in memory
            // until Save is called or the application quits.
            Save();
        }

        internal static void Reset() { s_Values = null; }
    }
}
