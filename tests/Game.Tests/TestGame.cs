namespace Game.Tests
{
    using System;
    using System.IO;
    using System.Reflection;
    using Assets.Scripts.GameLogic;
    using UnityEngine;

    /// <summary>
    /// The engine's state is global: each test starts from a fresh engine, a fresh data folder and
    /// no plain singletons.
    /// </summary>
    public static class TestGame
    {
        /// <summary>A new empty device; returns its persistent data folder.</summary>
        public static string Fresh()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Restart(folder);
            return folder;
        }

        /// <summary>The game ends and starts again on the same data folder.</summary>
        public static void Restart(string folder)
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
            // The same draws every run, so a test does not pass or fail by chance.
            UnityEngine.Random.InitState(1);
            // The editor's test-run flag lasts the process.
            Assets.EditorGame.src.TestLevel.TestLevelInfo.IsEditorGame = false;
            foreach (Type type in typeof(Profile).Assembly.GetTypes())
            {
                Type baseType = type.BaseType;
                if (baseType != null && baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                {
                    baseType.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                }
            }
        }

        /// <summary>What the host's `screen` prints.</summary>
        public static string Screen()
        {
            var output = new StringWriter();
            GameHost.PrintScreen(output);
            return output.ToString();
        }

        /// <summary>A player's command, whatever the host answers.</summary>
        public static void Do(string command)
        {
            GameHost.Execute(command, TextWriter.Null);
        }

        /// <summary>Taps the object so named, which must be there to tap.</summary>
        public static void Tap(string name)
        {
            var output = new StringWriter();
            GameHost.Execute("tap " + name, output);
            Xunit.Assert.Equal(string.Empty, output.ToString());
        }

        /// <summary>Runs frames until the condition holds, at most `frames`; whether it holds.</summary>
        public static bool RunUntil(Func<bool> condition, int frames)
        {
            for (int i = 0; i < frames && !condition(); i++)
            {
                EngineLoop.RunFrame();
            }
            return condition();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.RunFrame();
            }
        }

        /// <summary>What the game logs (Debug.Log goes to standard output) while the action runs.</summary>
        public static string Logged(Action action)
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        public static bool Shown(PopUpManager.PopUpType popUp)
        {
            return PopUpManager.Instance.GetPopUpRendererByType(popUp).gameObject.activeInHierarchy;
        }

        public static GameSessionDataContainer Session
        {
            get { return Profile.Instance.GameSessionContainer; }
        }

        public static LevelController Level
        {
            get { return Singleton<GameLogicManager>.Instance.LevelController; }
        }

        /// <summary>The level's first path.</summary>
        public static PathController Path
        {
            get { return Level.pathController[0]; }
        }
    }
}
