using UnityEngine;

/// <summary>
/// Singleton component. Instance creates a GameObject named after the type carrying it when none
/// exists (from the Resources prefab of that name when there is one); a component already placed
/// in a scene becomes the instance on its Awake, and any later duplicate is destroyed. The instance
/// is kept across scene loads until FreeInstance is called or its object is destroyed; the next
/// access to Instance then creates a new one.
/// </summary>
public class SingletonGameObject<T> : MonoBehaviour where T : SingletonGameObject<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            InitInstance();
            return _instance;
        }
    }

    /// <summary>
    /// True while an instance exists.
    /// </summary>
    public static bool IsInitialized
    {
        get { return _instance != null; }
    }

    /// <summary>
    /// True once an instance has been freed or destroyed and no new one has been made since, so
    /// callers tearing down can skip Instance instead of creating a new object.
    /// </summary>
    public static bool IsWasDestroyed { get; private set; }

    public static void InitInstance()
    {
        if (_instance == null)
        {
            // Adding the component runs its Awake, which registers it; while a scene is being
            // built the engine holds Awake back, so it is registered here.
            // A prefab named after the type brings the inspector's settings (a panel's prefabs).
            GameObject prefab = Resources.Load<GameObject>(typeof(T).Name);
            T instance = prefab != null
                ? ((GameObject)Instantiate(prefab)).GetComponent<T>()
                : new GameObject(typeof(T).Name).AddComponent<T>();
            if (_instance == null)
            {
                instance.Register();
            }
        }
    }

    protected virtual void Awake()
    {
        if (_instance == null)
        {
            Register();
        }
        else if (!ReferenceEquals(_instance, this))
        {
            Destroy(gameObject);
        }
    }

    protected virtual void OnDestroy()
    {
        if (ReferenceEquals(_instance, this))
        {
            Release();
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual void DeInit()
    {
    }

    /// <summary>
    /// Runs DeInit, forgets the instance at once and destroys its object.
    /// </summary>
    protected void FreeInstance()
    {
        if (ReferenceEquals(_instance, this))
        {
            Release();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Stored before Init runs, so Init may reach Instance itself.
    /// </summary>
    private void Register()
    {
        _instance = (T)this;
        IsWasDestroyed = false;
        DontDestroyOnLoad(gameObject);
        Init();
    }

    /// <summary>
    /// DeInit runs while the instance is still set, so it may reach Instance without creating a new
    /// one.
    /// </summary>
    private void Release()
    {
        DeInit();
        _instance = null;
        IsWasDestroyed = true;
    }
}
