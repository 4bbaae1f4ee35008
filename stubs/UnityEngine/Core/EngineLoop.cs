// The engine loop of the Unity stand-in (Unity itself is not on this machine): the host runs the
// frames and registers the scenes and prefabs; the loop calls the scripts' messages in Unity's
// order, runs coroutines and Invoke timers, destroys at the end of the frame and loads scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const double TimeEpsilon = 1e-6;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<GameObject> s_Assets = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        private static readonly List<Object> s_ToDestroy = new List<Object>();
        private static readonly List<AsyncOperation> s_NextFrame = new List<AsyncOperation>();
        private static readonly Queue<KeyValuePair<string, AsyncOperation>> s_SceneLoads = new Queue<KeyValuePair<string, AsyncOperation>>();
        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> s_PrefabAssets = new Dictionary<string, GameObject>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly HashSet<Type> s_Filling = new HashSet<Type>();
        private static readonly Queue<Vector2[]> s_Touches = new Queue<Vector2[]>();
        // The held finger's next points.
        private static readonly Queue<Vector2> s_Path = new Queue<Vector2>();
        private static readonly Queue<KeyCode> s_Keys = new Queue<KeyCode>();
        private static bool s_MouseHeld;
        private static KeyCode? s_KeyHeld;
        private static int s_Deferred;

        internal static int s_BuildingAssets;
        internal static GameObject s_ConstructingFor;

        private sealed class PendingInvoke
        {
            public MonoBehaviour Owner;
            public MethodInfo Method;
            public double At;
            public bool Done;
        }

        // Set by Application.Quit: the host ends.
        public static bool QuitRequested { get; private set; }

        // The live game objects of the scene (active or not, DontDestroyOnLoad included; no assets).
        public static IReadOnlyList<GameObject> SceneObjects
        {
            get { return s_Objects.FindAll(go => !go.m_Destroyed); }
        }

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

        // Resources.Load builds the prefab once, as an asset outside the scene, named after the path.
        public static void RegisterPrefab(string path, Func<GameObject> build) { s_Prefabs[path] = build; }

        // The mouse (and the finger) goes down at that screen point on the next frame, up on the one after.
        public static void Touch(float x, float y) { s_Touches.Enqueue(new[] { new Vector2(x, y) }); }

        // The finger goes down at (x, y), moves by (dx, dy) over the next frames, then lifts.
        public static void Swipe(float x, float y, float dx, float dy)
        {
            const int steps = 5;
            var path = new Vector2[steps + 1];
            for (int i = 0; i <= steps; i++) path[i] = new Vector2(x + dx * i / steps, y + dy * i / steps);
            s_Touches.Enqueue(path);
        }

        // The key goes down on the next frame and up on the one after.
        public static void PressKey(KeyCode key) { s_Keys.Enqueue(key); }

        // The application goes to (or comes back from) the background: OnApplicationPause(paused).
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour script in s_Scripts.ToArray())
            {
                if (IsAwakeAndActive(script)) Call(script, "OnApplicationPause", paused);
            }
        }

        // Nothing is drawn, but a camera's image effects get their OnRenderImage, as each frame in Unity.
        private static void Render()
        {
            foreach (MonoBehaviour script in s_Scripts.ToArray())
            {
                if (!IsLive(script) || !script.m_Started || !script.enabled) continue;
                Camera camera = script.GetComponent<Camera>();
                if (camera == null || !camera.enabled) continue;
                MethodInfo method = script.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
                if (method == null) continue;
                try
                {
                    method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, new object[] { new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32), null }, null);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        public static void RunFrame()
        {
            foreach (AsyncOperation op in s_NextFrame) op.isDone = true;
            s_NextFrame.Clear();
            StepInput();
            Time.s_FrameCount++;
            // Time moves by Time.FrameStep per frame, scaled by timeScale, and no clock is
            // measured; in Unity deltaTime is the measured length of the previous frame.
            Time.s_DeltaTime = Time.FrameStep * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            Time.s_RealTime += Time.FrameStep;

            MonoBehaviour[] scripts = s_Scripts.ToArray();
            foreach (MonoBehaviour script in scripts)
            {
                if (IsLive(script) && !script.m_Started) RunStart(script);
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (!IsLive(script)) continue;
                if (!script.m_Started)
                {
                    RunStart(script);
                    if (!IsLive(script)) continue;
                }
                Call(script, "Update", null);
            }
            RunCoroutines(false);
            RunInvokes();
            foreach (MonoBehaviour script in s_Scripts.ToArray())
            {
                if (IsLive(script) && script.m_Started) Call(script, "LateUpdate", null);
            }
            Render();
            RunCoroutines(true);

            // Objects passed to Destroy go only here, after LateUpdate, OnRenderImage and the
            // end-of-frame coroutines; Unity destroys them after the Update loop but before
            // rendering.
            DestroyMarked();
            while (s_SceneLoads.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> load = s_SceneLoads.Dequeue();
                LoadScene(load.Key, load.Value);
                DestroyMarked();
            }
            Compact();
        }

        // Destroys every object (scene, DontDestroyOnLoad, assets) and forgets every registration,
        // pending load, input, time and the PlayerPrefs read from disk.
        public static void Reset()
        {
            s_Deferred = 0;
            s_BuildingAssets = 0;
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (ReferenceEquals(go.m_Transform.m_Parent, null)) DestroyNow(go);
            }
            DestroyMarked();
            foreach (GameObject go in s_Objects) MarkDestroyed(go);
            foreach (GameObject go in s_Assets) MarkDestroyed(go);
            foreach (List<Object> assets in Resources.s_Cache.Values)
            {
                foreach (Object asset in assets) asset.m_Destroyed = true;
            }
            Resources.s_Cache.Clear();
            s_Objects.Clear();
            s_Assets.Clear();
            s_Scripts.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_ToDestroy.Clear();
            s_NextFrame.Clear();
            s_SceneLoads.Clear();
            s_Scenes.Clear();
            s_Prefabs.Clear();
            s_PrefabAssets.Clear();
            s_Filling.Clear();
            s_Touches.Clear();
            s_Path.Clear();
            s_Keys.Clear();
            s_MouseHeld = false;
            s_KeyHeld = null;
            Input.s_MouseDown = Input.s_MouseUp = false;
            Input.s_KeyUp = null;
            Input.s_MousePosition = Vector3.zero;
            Time.s_Time = Time.s_RealTime = 0;
            Time.s_DeltaTime = 0f;
            Time.s_FrameCount = 0;
            Time.timeScale = 1f;
            Screen.Reset();
            PlayerPrefs.Reset();
            QuitRequested = false;
        }

        private static void StepInput()
        {
            Input.s_MouseDown = Input.s_MouseUp = false;
            if (s_MouseHeld && s_Path.Count > 0)
            {
                Vector2 point = s_Path.Dequeue();
                Input.s_MousePosition = new Vector3(point.x, point.y, 0f);
            }
            else if (s_MouseHeld)
            {
                Input.s_MouseUp = true;
                s_MouseHeld = false;
            }
            else if (s_Touches.Count > 0)
            {
                Vector2[] path = s_Touches.Dequeue();
                Input.s_MousePosition = new Vector3(path[0].x, path[0].y, 0f);
                Input.s_MouseDown = true;
                s_MouseHeld = true;
                for (int i = 1; i < path.Length; i++) s_Path.Enqueue(path[i]);
            }
            Input.s_KeyUp = s_KeyHeld;
            s_KeyHeld = Input.s_KeyUp == null && s_Keys.Count > 0 ? s_Keys.Dequeue() : (KeyCode?)null;
        }

        internal static AsyncOperation RequestScene(string name)
        {
            if (name == null || !s_Scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            s_SceneLoads.Enqueue(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        // Every root not kept by DontDestroyOnLoad goes; the builder makes the new scene, whose
        // scripts wake once all of it exists.
        private static void LoadScene(string name, AsyncOperation op)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && ReferenceEquals(go.m_Transform.m_Parent, null) && !go.m_DontDestroyOnLoad) DestroyNow(go);
            }
            s_Deferred++;
            try
            {
                s_Scenes[name]();
            }
            finally
            {
                s_Deferred--;
            }
            WakeRoots();
            op.isDone = true;
        }

        private static void WakeRoots()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (ReferenceEquals(go.m_Transform.m_Parent, null)) SyncTree(go);
            }
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (s_PrefabAssets.TryGetValue(path, out prefab) && prefab) return prefab;
            Func<GameObject> build;
            if (!s_Prefabs.TryGetValue(path, out build)) return null;
            s_BuildingAssets++;
            try
            {
                prefab = build();
            }
            finally
            {
                s_BuildingAssets--;
            }
            if (ReferenceEquals(prefab, null)) return null;
            prefab.name = Path.GetFileName(path);
            s_PrefabAssets[path] = prefab;
            return prefab;
        }

        internal static void CompleteNextFrame(AsyncOperation op) { s_NextFrame.Add(op); }

        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (MonoBehaviour script in s_Scripts.ToArray())
            {
                if (IsAwakeAndActive(script)) Call(script, "OnApplicationQuit", null);
            }
        }
    }
}
