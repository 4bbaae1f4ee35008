// Stand-in for Unity's UnityEngine.Input, Touch, KeyCode and Screen (the engine is not on this
// machine). EngineLoop.Touch and EngineLoop.PressKey drive the input: down on one frame, up on
// the next. The screen is a phone's, upright.
using System;

namespace UnityEngine
{
    public static class Input
    {
        internal static bool s_MouseDown, s_MouseUp;
        internal static Vector3 s_MousePosition;
        internal static KeyCode? s_KeyUp;

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }
        public static bool GetKeyUp(KeyCode key) { return s_KeyUp == key; }
        public static float GetAxis(string axisName) { return 0f; }

        // The finger is the mouse: one touch on the frames it goes down and up.
        public static int touchCount { get { return s_MouseDown || s_MouseUp ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = s_MousePosition };
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Screen
    {
        internal const int DefaultWidth = 1280, DefaultHeight = 720;

        public static int width { get; private set; } = DefaultWidth;
        public static int height { get; private set; } = DefaultHeight;

        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset() { width = DefaultWidth; height = DefaultHeight; }
    }
}
