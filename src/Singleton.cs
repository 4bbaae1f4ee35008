/// <summary>
/// Plain (non-component) singleton. The instance is created on first access, or earlier by
/// InitInstance, and Init runs once right after it is constructed.
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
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
    /// The instance is stored before Init runs, so Init may reach Instance itself.
    /// </summary>
    public static void InitInstance()
    {
        if (_instance == null)
        {
            _instance = new T();
            _instance.Init();
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual void DeInit()
    {
    }
}
