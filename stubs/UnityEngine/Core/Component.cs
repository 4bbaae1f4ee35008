// Stand-in for Unity's UnityEngine.Component and Behaviour (the engine is not on this machine).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        // The engine creates components for a game object; their constructors already see it.
        public Component()
        {
            m_GameObject = EngineLoop.s_ConstructingFor;
            EngineLoop.s_ConstructingFor = null;
        }

        /// <summary>
        /// This still returns the game object after the component is destroyed, so transform and
        /// GetComponent keep working; Unity throws a MissingReferenceException instead.
        /// </summary>
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else base.SetName(value);
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        // Unity 4 shortcuts.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour script = this as MonoBehaviour;
                if (script != null) EngineLoop.SyncBehaviour(script);
            }
        }
    }
}
