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
            new GameObject("UmengManager").AddComponent<UmengManager>();
        });
        EngineLoop.RegisterScene(ScenesHelper.MainMenuSceneName, () =>
        {
            MainCamera();
            new GameObject("MainMenuSceneLauncher").AddComponent<MainMenuSceneLauncher>();
            new GameObject("backKeyCode").AddComponent<backKeyCode>();
        });
        EngineLoop.RegisterScene(ScenesHelper.GameSceneName, () =>
        {
            Camera camera = MainCamera().GetComponent<Camera>();
            // The level's world is in pixels, 1024 x 768 around the centre: all of it is in view.
            camera.orthographicSize = Mathf.Max(384f, 512f / camera.aspect);
            camera.gameObject.AddComponent<RadialBlurEffect>().PixelOrNothingMaterial = new Material();
            new GameObject("GameSceneLauncher").AddComponent<GameSceneLauncher>();
            new GameObject("backKeyCode").AddComponent<backKeyCode>();
        });
        EngineLoop.RegisterScene(ScenesHelper.ComicsSceneName, () =>
        {
            MainCamera();
            Prefabs.Comics();
        });
        EngineLoop.RegisterScene(ScenesHelper.IntroSceneName, () =>
        {
            MainCamera();
            var intro = new GameObject("Intro").AddComponent<StartVideoIntro>();
            Prefabs.Wire(intro.BtnSkip, intro.OnSkipVideoButtonCliked);
        });
        EngineLoop.RegisterScene(ScenesHelper.CreditsSceneName, () =>
        {
            Prefabs.Credits(MainCamera().GetComponent<Camera>());
        });
        EngineLoop.RegisterScene(EditorSceneName, () =>
        {
            Prefabs.EditorRoot(MainCamera().GetComponent<Camera>());
        });
        EngineLoop.RegisterScene("GameTest", () =>
        {
            // The Game scene's camera, with SGameTest in place of its launcher.
            Camera camera = MainCamera().GetComponent<Camera>();
            camera.orthographicSize = Mathf.Max(384f, 512f / camera.aspect);
            camera.gameObject.AddComponent<RadialBlurEffect>().PixelOrNothingMaterial = new Material();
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
