// Stand-in for Unity's UnityEngine.Application, NetworkReachability and SystemLanguage (the engine
// is not on this machine). The device is a desktop without network; scenes are the builders
// registered with EngineLoop.RegisterScene.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

        // The user's language, from the system's culture.
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.ChineseSimplified;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        // The folder holding the Resources folder (the program's own).
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        // GAME_DATA_PATH, else a folder in the user's home; made when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "pathgame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // At the end of the frame; an unknown scene only logs an error.
        public static void LoadLevel(string name) { EngineLoop.RequestScene(name); }

        public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.RequestScene(name); }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit() { EngineLoop.Quit(); }
    }

    public enum NetworkReachability
    {
        NotReachable = 0
    }

    public enum SystemLanguage
    {
        English = 10,
        ChineseSimplified = 40,
        Unknown = 42
    }
}
