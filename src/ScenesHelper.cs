/*
 * Loads one scene at a time asynchronously, keeping the pending name and a single completion
 * callback in static fields. LoadSceneAsync records the name and wraps the caller's callback,
 * adding a location refresh for the main menu. It then starts a coroutine on the GameManager
 * singleton, which polls until the load is done, sets CurrentSceneName, then fires and clears the
 * callback. LoadSceneWithWaitingScreenAsync activates the waiting screen first, starts the load
 * only from the screen's activation callback, and reports ItemLoaded to the screen when the scene
 * arrives.
 */
using System;
using UnityEngine;

public static class ScenesHelper
{
    public const string GameSceneName = "Game";
    public const string MainMenuSceneName = "MainMenu";
    public const string ComicsSceneName = "Comics";
    public const string LauncherSceneName = "Launcher";
    public const string IntroSceneName = "Intro";
    public const string CreditsSceneName = "Credits";

    private static Action<string> _onLoadedSceneCallback;
    private static string _loadingSceneName = string.Empty;

    /// <summary>
    /// The Conditional attribute removes every call, including its string argument, unless
    /// DEBUG_SCENES_HELPER is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_SCENES_HELPER")]
    private static void Log(String message)
    {
        Debug.Log("ScenesHelper " + message);
    }

    /// <summary>
    /// waiForCallbacks goes to the waiting screen's Activate. This method reports exactly one
    /// ItemLoaded per load.
    /// </summary>
    public static void LoadSceneWithWaitingScreenAsync(string sceneName, Action<string> callback = null, int waiForCallbacks = 1)
    {
        Action<string> onSceneLoadedCallback = LoadedSceneName =>
        {
            WaitingScreenController waitingScreenController = SingletonGameObject<WaitingScreenController>.Instance;
            waitingScreenController.ItemLoaded();

            callback.SafeInvoke(LoadedSceneName);
        };

        Action OnActivatedCallback = () =>
        {
            LoadSceneAsync(sceneName, onSceneLoadedCallback);
        };

        SingletonGameObject<WaitingScreenController>.Instance.Activate(OnActivatedCallback, waiForCallbacks);
    }

    public static void LoadSceneAsync(string sceneName, Action<string> callback = null)
    {
        // A load started while another is pending goes through the setter's Assert.Log. The setter
        // then overwrites the pending name, and the new wrapper replaces the earlier callback.
        LoadingSceneName = sceneName;
        _onLoadedSceneCallback = name =>
        {
            if (name.Equals(MainMenuSceneName))
            {
                SingletonGameObject<LocationsController>.Instance.RefreshInfo(false);
            }

            callback.SafeInvoke(name);
        };

        // A static class cannot run coroutines, so one is hosted on the GameManager MonoBehaviour.
        SingletonGameObject<GameManager>.Instance.StartCoroutine(LoadSceneCorotine(sceneName));
    }

    private static System.Collections.IEnumerator LoadSceneCorotine(string sceneName)
    {
        AsyncOperation async = Application.LoadLevelAsync(sceneName);

        while (!async.isDone)
        {
            // Yields one frame per poll until the async operation reports done.
            yield return 0;
        }

        // Set before the callback runs, so the callback already sees the new scene as current.
        CurrentSceneName = sceneName;

        ExecuteSceneLoadedCallback();
    }

    private static void ExecuteSceneLoadedCallback()
    {
        // The callback and pending name are cleared before invoking, so a new load may start from
        // inside the callback without tripping the assert, and keeps its own callback.
        Action<string> onLoadedSceneCallback = _onLoadedSceneCallback;
        string loadedSceneName = _loadingSceneName;
        _onLoadedSceneCallback = null;
        _loadingSceneName = string.Empty;
        onLoadedSceneCallback.SafeInvoke(loadedSceneName);
    }

    public static string LoadingSceneName
    {
        get { return _loadingSceneName; }
        private set
        {
            // An empty name means no load is pending. ExecuteSceneLoadedCallback resets it to
            // empty after each load.
            if (_loadingSceneName != string.Empty)
            {
                Assert.Log(String.Format("Try load two scenes simultaneously (scenes: {0}, {1})! You must load only one scene!",
                    _loadingSceneName, value));
            }

            _loadingSceneName = value;
        }
    }

    public static string CurrentSceneName { get; private set; }
}
