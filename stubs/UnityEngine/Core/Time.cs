// Stand-in for Unity's UnityEngine.Time (the engine is not on this machine). EngineLoop advances
// it by a fixed step of 1/60 s per frame; real time is that same frame time, unscaled.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 60f;
        internal static double s_Time;
        internal static double s_RealTime;
        internal static float s_DeltaTime;
        internal static int s_FrameCount;

        public static float deltaTime { get { return s_DeltaTime; } }
        public static float time { get { return (float)s_Time; } }
        public static float realtimeSinceStartup { get { return (float)s_RealTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return s_FrameCount; } }
    }
}
