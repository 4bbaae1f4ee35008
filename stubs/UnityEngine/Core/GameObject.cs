// Stand-in for Unity's UnityEngine.GameObject (the engine is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly RectTransform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_IsAsset = EngineLoop.s_BuildingAssets > 0;
            // Every object, scene or asset, gets a RectTransform here, whereas Unity gives a new
            // GameObject a plain Transform.
            m_Transform = (RectTransform)EngineLoop.CreateComponent(this, typeof(RectTransform));
            EngineLoop.Register(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is kept as the tag here; Unity throws when the tag is not defined in the tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.SyncTree(this);
        }

        public static GameObject Find(string name)
        {
            // Only whole names match here, so a name containing '/' is compared as it stands;
            // Unity walks such a name as a path down the hierarchy.
            foreach (GameObject go in EngineLoop.s_Objects)
            {
                if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
            }
            Component component = EngineLoop.CreateComponent(this, componentType);
            EngineLoop.FillSerializedFields(component);
            MonoBehaviour script = component as MonoBehaviour;
            if (!ReferenceEquals(script, null)) EngineLoop.SyncBehaviour(script);
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T) found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        // Depth first, itself first; only active objects unless asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
            {
                if (c is T) found.Add((T)(object)c);
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectInChildren(child.m_GameObject, includeInactive, found);
            }
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // Unity 4 shortcut.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }
}
