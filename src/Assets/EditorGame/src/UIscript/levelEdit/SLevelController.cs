/*
 * Drives the level editor screen: it sizes a 4:3 game field to the screen height, shows the
 * background, lays out a level's paths and the Dalrivio and Sam markers, and writes edits back
 * into the Level. LoadLevel and SaveLevel convert between field pixels and 1024 by 768 game
 * coordinates, and OnScreenChanged saves, clears and reloads whenever Update sees the screen
 * height change. Button callbacks toggle windows, or hide this screen and spawn a dialog that
 * receives this controller. Awake must create PathManager before any level is loaded.
 */
#region

using Assets.EditorGame.src.UIscript.levelEdit.Backgrounds;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData;
using UnityEngine;
using UnityEngine.UI;
#endregion

namespace Assets.EditorGame.src.UIscript.levelEdit
{
    public class SLevelController : MonoBehaviour
    {
        public const float GAME_WIDTH = 1024;

        public const float GAME_HEIGHT = 768;

        public GameObject BackgroundImg;

        public MonoBehaviour BackgroundSelectCanvas;
        public GameObject DalrivioPrefab;


        public MonoBehaviour FileWindow;
        public GameObject GameField43;

        /// <summary>
        /// Set by OnScreenChanged to the screen height; GameFieldWidth follows as (height / 3) * 4.
        /// </summary>
        [HideInInspector] public int GameFieldHeight;

        [HideInInspector] public int GameFieldWidth;

        public GameObject LineLayer;

        public GameObject LinePrefab;

        public MonoBehaviour LineWindow;

        public GameObject NodeLayer;

        public GameObject NodePrefab;

        public Text NumLevelTxt;

        [HideInInspector] public PathsManager PathManager;

        public MonoBehaviour
            PathWindow;

        /// <summary>
        /// Cached in Awake for PathsManager.AddNodes, which turns click positions into points on
        /// the line layer.
        /// </summary>
        [HideInInspector] public RectTransform RectTransLineLayer;

        public MonoBehaviour ReturnToEditorCanvas;

        public MonoBehaviour SettingsWindow;

        public MonoBehaviour StarSettingCanvas;

        private Image m_BackgroundImg;
        private RectTransform m_BackgroundRect;
        private GameObject m_DalrivioImg;

        private Level m_LevelEdit;
        private SLineWindow m_LineWindow;
        private GameObject m_SamImg;

        public SRootMainGameEditor RootMainGameEditor { get; set; }

        public SLineWindow SLineWindow
        {
            get
            {
                // Looked up on first use and cached after that.
                if (m_LineWindow == null)
                {
                    m_LineWindow = LineWindow.gameObject.GetComponent<SLineWindow>();
                }
                return m_LineWindow;
            }
        }

        private void Awake()
        {
            // Lets the editor survive the scene load in OnClickTestBtn and stay reachable through
            // the return dialog.
            DontDestroyOnLoad(gameObject);

            RectTransLineLayer = LineLayer.GetComponent<RectTransform>();

            FileWindow.gameObject.SetActive(false);
            PathWindow.gameObject.SetActive(false);
            SettingsWindow.gameObject.SetActive(false);

            // Runs before PathManager exists; m_DalrivioImg is still null here, so no save or
            // clear is attempted.
            OnScreenChanged();

            PathManager = new PathsManager(this);
        }

        public void LoadLevel(Level level, string nameLevel)
        {
            m_LevelEdit = level;

            NumLevelTxt.text = nameLevel;

            ViewBackground(m_LevelEdit.LevelSettings.BackgroundName);

            //Создание Edit путей
            PathManager.ReconstructPaths(m_LevelEdit.Paths);

            //Создание точки старта для Эммы
            var levelInfo = m_LevelEdit.LevelSettings;
            // Saved positions are in 1024 by 768 units; with a 1440 by 1080 field, X = 512 becomes
            // 512 / 1024 * 1440 = 720.
            Node node = levelInfo.DalrivioPosition;
            var x = node.X/GAME_WIDTH*GameFieldWidth;
            var y = node.Y/GAME_HEIGHT*GameFieldHeight;
            AddDalrivio(x, y);

            node = levelInfo.SemPosition;
			// A level without a Sam position puts Sam at the field's anchored origin.
			if (node == null)
			{
				x = 0;
				y = 0;
			}
	        else
	        {
				x = node.X/GAME_WIDTH*GameFieldWidth;
				y = node.Y/GAME_HEIGHT*GameFieldHeight;
	        }
			AddSam(x, y);
        }

        public void ViewBackground(string backgroundId)
        {
            m_BackgroundImg.sprite = ResourceManager.GetResourceFromBinary(backgroundId, 1f);
        }

        private void clearEditor()
        {
            // Only Dalrivio's reference is cleared. Sam's object is removed along with the node
            // layer's children.
            DisplayUtil.RemoveChildrens(NodeLayer);
            DisplayUtil.RemoveChildrens(LineLayer);
            m_DalrivioImg = null;
            PathManager.Clear();
        }

        #region callback

        public void OnClickFileBtn()
        {
            FileWindow.gameObject.SetActive(!FileWindow.gameObject.activeSelf);
        }

        public void OnClickPathBtn()
        {
            PathWindow.gameObject.SetActive(!PathWindow.gameObject.activeSelf);
        }

        public void OnClickTestBtn()
        {
            //Сохранение уровня
            SaveLevel();

			// Nothing is tested without paths, and all paths must have equal wave counts;
			// otherwise the editor hides and a pop-up says so and brings the editor back when its
			// button is pressed.
			if (m_LevelEdit.Paths.Count <= 0)
				return;

			var countWaves = m_LevelEdit.Paths.Count;
			var currWaves = m_LevelEdit.Paths[0].WaveRules.Count;
			for (int i = 1; i < countWaves; i++)
			{
				if (currWaves != m_LevelEdit.Paths[i].WaveRules.Count)
				{
					PopUpManager manager = SingletonGameObject<PopUpManager>.Instance;
					this.gameObject.SetActive(false);
					manager.SetActiveOneButtonPopUp("Количество волн у всеx путей должно быть одинаковым", () =>
					{
						manager.HideCurrentIfActive(true);
						this.gameObject.SetActive(true);
					});
					return;
				}
			}
			
            //Передача данных
            TestLevel.TestLevelInfo.IsEditorGame = true;
            // Hands the saved level to the test scene through static fields.
            TestLevel.TestLevelInfo.LevelInfo = m_LevelEdit;

            // Loads the scene by name, then hides the editor and creates the return dialog wired
            // to this controller.
            Application.LoadLevel("GameTest");
            gameObject.SetActive(false);

            var window = Instantiate(ReturnToEditorCanvas) as MonoBehaviour;
            GameObject cDialog = window.gameObject;
            var Content = cDialog.GetComponent<SReturnToEditor>();
            Content.LevelController = this;
        }

        /// <summary>
        /// Converts Dalrivio and Sam back to 1024x768 game coordinates. Both images must exist, so a
        /// level must be loaded first.
        /// </summary>
        private void SaveLevel()
        {
            // Rebuilds the saved paths from the editors each time, replacing the previous list.
            m_LevelEdit.Paths = PathManager.constructPathsInfo();

            RectTransform rec = m_DalrivioImg.GetComponent<RectTransform>();
            m_LevelEdit.LevelSettings.DalrivioPosition = new Node(rec.anchoredPosition.x / GameFieldWidth * GAME_WIDTH, rec.anchoredPosition.y / GameFieldHeight * GAME_HEIGHT, 0);

            rec = m_SamImg.GetComponent<RectTransform>();
            m_LevelEdit.LevelSettings.SemPosition = new Node(rec.anchoredPosition.x / GameFieldWidth * GAME_WIDTH, rec.anchoredPosition.y / GameFieldHeight * GAME_HEIGHT, 0);
        }

        public void OnClickSettingsBtn()
        {
            SettingsWindow.gameObject.SetActive(!SettingsWindow.gameObject.activeSelf);
        }

        /// <summary>
        /// The background dialog gets this controller and the current Level; the editor stays
        /// hidden until something reactivates it, as SStarSettingController.OnBackBtn does for its
        /// own dialog.
        /// </summary>
        public void OnClickBackground()
        {
            gameObject.SetActive(false);
            var window = Instantiate(BackgroundSelectCanvas) as MonoBehaviour;
            GameObject cDialog = window.gameObject;
            SBackgroundController Content = cDialog.GetComponent<SBackgroundController>();
            Content.LevelController = this;
            Content.Level = m_LevelEdit;
        }

        public void OnClickStarSetting()
        {
            gameObject.SetActive(false);
            var window = Instantiate(StarSettingCanvas) as MonoBehaviour;
            GameObject cDialog = window.gameObject;
            SStarSettingController Content = cDialog.GetComponent<SStarSettingController>();
            Content.LevelController = this;
            Content.Level = m_LevelEdit;
        }

        private void AddDalrivio(float x, float y)
        {
            m_DalrivioImg = Instantiate(DalrivioPrefab) as GameObject;
            m_DalrivioImg.transform.SetParent(NodeLayer.transform);
            RectTransform rectTransform = m_DalrivioImg.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(x, y);
        }
        private void AddSam(float x, float y)
        {
            // Sam reuses the Dalrivio prefab and is told apart only by its label text.
            m_SamImg = Instantiate(DalrivioPrefab) as GameObject;
            m_SamImg.transform.SetParent(NodeLayer.transform);
            var text = m_SamImg.GetComponentInChildren<Text>();
            text.text = "Sam";

            RectTransform rectTransform = m_SamImg.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(x, y);
        }

        public void OnClickSaveLevel()
        {
            // Copies editor state into the Level before LocationModel.Instance.save runs.
            SaveLevel();
	        LocationModel.Instance.save();
        }

        public void OnClickLocationManager()
        {
            // Destroys the markers and lines before handing over, so a later LoadLevel starts from
            // empty layers.
            clearEditor();
            RootMainGameEditor.OpenLocationManager();
        }

        #endregion

        private void Update()
        {
            // Polls every frame; a change in width alone does not trigger a relayout.
            if (Screen.height != GameFieldHeight)
            {
                OnScreenChanged();
            }
        }

        private void OnScreenChanged()
        {
            // The markers of a loaded level sit in pixels of the old field, so the level is taken
            // back to game coordinates and laid out again on the new field.
            bool isLevelLoaded = m_DalrivioImg != null;
            if (isLevelLoaded)
            {
                SaveLevel();
                clearEditor();
            }

            RectTransform rec = GameField43.GetComponent<RectTransform>();
            GameFieldHeight = Screen.height;
            // Integer division keeps the width a multiple of four: 1080 gives 360 * 4 = 1440, and
            // 1000 gives 333 * 4 = 1332.
            GameFieldWidth = (GameFieldHeight/3) * 4;
            rec.sizeDelta = new Vector2(GameFieldWidth, GameFieldHeight);

            m_BackgroundImg = BackgroundImg.GetComponent<Image>();
            m_BackgroundRect = BackgroundImg.GetComponent<RectTransform>();

            var w = 2726.0f;
            var h = 1536.0f;
            var screenHeight = (float)Screen.height;
            // Keeps the background at a 2726:1536 aspect ratio at full screen height; at 1080 the
            // width is 1080 / 1536 * 2726, about 1916.7.
            var wProportionate = (screenHeight/h*w);
            m_BackgroundRect.SetWidth(wProportionate);
            m_BackgroundRect.SetHeight(screenHeight);

            if (isLevelLoaded)
            {
                // Reloads from the game coordinates SaveLevel just wrote, so markers keep their
                // place relative to the resized field.
                LoadLevel(m_LevelEdit, NumLevelTxt.text);
            }

        }
    }
}
