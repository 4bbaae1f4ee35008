/*
 * Root of the editor. Only one instance is kept across scenes; it creates both canvases and
 * switches between the location manager and the level editor by changing which canvas is active.
 */
using Assets.EditorGame.src.UIscript.levelEdit;
using UnityEngine;


public class SRootMainGameEditor : MonoBehaviour {
    static GameObject m_Instance = null;
	public MonoBehaviour LocationManagerCanvas;
	public MonoBehaviour LevelEditCanvas;
	public Camera MainCamera;
	public GameObject EventSystem;

    private GameObject m_locationManagerCanvas;
    private GameObject m_LevelEditCanvas;
	private SLocationController m_LocationController;
	private SLevelController m_LevelController;

	
    private void Awake() 
	{
        // A later copy is destroyed before its Start, so the kept root stays the only one.
        if (m_Instance != null)
        {   
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

		
		// The camera and event system are kept across scene loads together with the root.
		DontDestroyOnLoad(MainCamera);
		DontDestroyOnLoad(EventSystem);

        m_Instance = gameObject;

        // On mobile, the screen is set to 1024x768 full screen.
        if (Application.isMobilePlatform )
        {
			Screen.SetResolution(1024, 768, true);
        } 
    }
    
    
	/// <summary>
	/// Инициализация и запуск менеджера локаций
	/// </summary>
	private void Start() {
        MonoBehaviour canvas = Instantiate(LocationManagerCanvas) as MonoBehaviour;
        m_locationManagerCanvas = canvas.gameObject;
		m_LocationController = m_locationManagerCanvas.GetComponent<SLocationController>();
		// This back-reference is how FilesEditorManager reaches OpenEditLevel.
		m_LocationController.RootMainGameEditor = this;
		
        canvas = Instantiate(LevelEditCanvas) as MonoBehaviour;
        m_LevelEditCanvas = canvas.gameObject;
		m_LevelController = m_LevelEditCanvas.GetComponent<SLevelController>();
		m_LevelController.RootMainGameEditor = this;

		// The balance is loaded before the location manager is shown.
		SingletonGameObject<Balance>.Instance.Load();

		
        m_locationManagerCanvas.SetActive(true);
		m_LevelEditCanvas.SetActive(false);
    }
    
    
    /// <summary>
    /// Открыть редактирование уровня
    /// </summary>
    /// <param name="level"></param>
    /// <param name="name"></param>
	public void OpenEditLevel(Level level, string name) {
		m_locationManagerCanvas.SetActive(false);
		m_LevelEditCanvas.SetActive(true);

		m_LevelController.LoadLevel(level,name);
	}
    

    /// <summary>
    /// Открыть менеджер локаций
    /// </summary>
	public void OpenLocationManager() {
		m_LevelEditCanvas.SetActive(false);
		m_locationManagerCanvas.SetActive(true);
		m_LocationController.ReorientView();
	}
}
