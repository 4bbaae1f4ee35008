using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The scenes: each builder makes the root objects the scene holds, with their project components.
/// </summary>
public static class Scenes
{
    /// <summary>The editor's own root scene has no name in the code; the host calls it so.</summary>
    public const string EditorSceneName = "Editor";

    public static void Register()
    {
        EngineLoop.RegisterScene(ScenesHelper.LauncherSceneName, () =>
        {
            MainCamera();
            new GameObject("GameLauncher").AddComponent<GameLauncher>();
            new GameObject("nativeJNI").AddComponent<nativeJNI>();
        });
        EngineLoop.RegisterScene(ScenesHelper.MainMenuSceneName, () =>
        {
            MainCamera();
            new GameObject("MainMenuSceneLauncher").AddComponent<MainMenuSceneLauncher>();
            new GameObject("backKeyCode").AddComponent<backKeyCode>();
        });
        EngineLoop.RegisterScene(ScenesHelper.GameSceneName, () =>
        {
            MainCamera();
            new GameObject("GameSceneLauncher").AddComponent<GameSceneLauncher>();
            new GameObject("backKeyCode").AddComponent<backKeyCode>();
        });
        EngineLoop.RegisterScene(ScenesHelper.ComicsSceneName, () =>
        {
            MainCamera();
            new GameObject("Comics").AddComponent<DragComics>();
        });
        EngineLoop.RegisterScene(ScenesHelper.IntroSceneName, () =>
        {
            MainCamera();
            new GameObject("Intro").AddComponent<StartVideoIntro>();
        });
        EngineLoop.RegisterScene(ScenesHelper.CreditsSceneName, () =>
        {
            MainCamera();
            new GameObject("Credits").AddComponent<CreditsLauncher>();
        });
        EngineLoop.RegisterScene(EditorSceneName, () =>
        {
            new GameObject("Editor").AddComponent<SRootMainGameEditor>();
        });
        EngineLoop.RegisterScene("GameTest", () =>
        {
            MainCamera();
            new GameObject("GameTest").AddComponent<SGameTest>();
        });
        EngineLoop.RegisterScene("ClearScene", () => { });
    }

    /// <summary>The main camera, with the blur the popups drive.</summary>
    static GameObject MainCamera()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<BlurCamera>();
        camera.AddComponent<BlurAnimation>();
        return camera;
    }

    /// <summary>
    /// What the installed app holds on the phone: Global.json in the persistent data folder.
    /// </summary>
    public static void InstallDeviceFiles()
    {
        string target = Path.Combine(Application.persistentDataPath, "Global.json");
        if (!File.Exists(target))
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Global.json"), target);
        }
    }
}
