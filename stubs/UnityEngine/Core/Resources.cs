// Stand-in for Unity's UnityEngine.Resources and TextAsset (the engine is not on this machine).
// A path names a prefab registered with EngineLoop.RegisterPrefab, or a file under the program's
// Resources folder (any extension), read as a TextAsset; any other asset is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        // The assets loaded so far, by path.
        internal static readonly Dictionary<string, List<Object>> s_Cache = new Dictionary<string, List<Object>>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var request = new ResourceRequest { asset = Load<T>(path) };
            EngineLoop.CompleteNextFrame(request);
            return request;
        }

        // Nothing is kept that could be freed.
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        internal static Object Load(string path, Type type)
        {
            List<Object> loaded;
            if (!s_Cache.TryGetValue(path, out loaded)) s_Cache[path] = loaded = new List<Object>();
            foreach (Object cached in loaded)
            {
                if (cached && type.IsInstanceOfType(cached)) return cached;
            }
            Object asset = LoadUncached(path, type);
            if (!ReferenceEquals(asset, null)) loaded.Add(asset);
            return asset;
        }

        private static Object LoadUncached(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = EngineLoop.LoadPrefab(path);
                if (prefab != null) return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
                if (type != typeof(Object)) return null;
            }
            if (type == typeof(TextAsset) || type == typeof(Object)) return LoadText(path);
            try
            {
                // A missing asset of any other type gives a new blank object named after the path,
                // unlike Unity, which returns null.
                var placeholder = (Object)Activator.CreateInstance(type);
                placeholder.name = Path.GetFileName(path);
                return placeholder;
            }
            catch (MemberAccessException)
            {
                return null;
            }
        }

        private static TextAsset LoadText(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file), name = Path.GetFileName(file);
            if (!Directory.Exists(dir)) return null;
            foreach (string candidate in Directory.GetFiles(dir))
            {
                if (candidate.EndsWith(".meta", StringComparison.Ordinal)) continue;
                if (Path.GetFileNameWithoutExtension(candidate) == name || Path.GetFileName(candidate) == name)
                {
                    return new TextAsset(File.ReadAllBytes(candidate)) { name = name };
                }
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }

        // UTF-8, without a byte order mark.
        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }

        public override string ToString() { return text; }
    }
}
