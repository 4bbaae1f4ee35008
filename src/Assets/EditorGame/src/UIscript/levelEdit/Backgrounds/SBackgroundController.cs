/*
 * Builds a picker of background images for the level being edited and applies the chosen one.
 * Start loads every sprite listed under the "Backgrounds" resource keys, creates one clickable
 * icon per sprite under Content, and highlights the icon whose key equals the level's current
 * background name. A click on an icon calls SelectElement. It moves the yellow highlight, writes
 * the key into the level settings and asks the level controller to preview that background. Level
 * and LevelController must be assigned before Start runs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.EditorGame.src.UIscript.levelEdit.Backgrounds
{
    public class SBackgroundController : MonoBehaviour
    {
        public GameObject Content;
        public GameObject Element;
        private SBackgroundIcon m_LastSelectedIcon;
        public Level Level { get; set; }
        private SLevelController m_LevelController;
        public SLevelController LevelController
        {
            set { this.m_LevelController = value; }
            get { return this.m_LevelController; }
        }
        void Start()
        {
            // Dictionary.Add throws on a repeated key, so each name returned by GetKeys must be
            // distinct.
            Dictionary<string, Sprite> allBackgrounds = new Dictionary<string, Sprite>();
            List<string> list = ResourceManager.GetKeys("Backgrounds");
            foreach (string name in list)
            {
                allBackgrounds.Add(name, ResourceManager.GetResourceFromBinary(name, 1f));
            }
            SBackgroundIcon icon;
            string current = Level.LevelSettings.BackgroundName;
            foreach (KeyValuePair<string, Sprite> pair in allBackgrounds)
            {
                icon = this.createBackIcon(pair.Value, pair.Key);
                if (current == pair.Key)
                {
                    this.m_LastSelectedIcon = icon;
                    this.m_LastSelectedIcon.selectImg.color = Color.yellow;
                }
            }
        }
        private SBackgroundIcon createBackIcon(Sprite sprite, string key)
        {
            GameObject icon = GameObject.Instantiate(this.Element) as GameObject;
            icon.transform.SetParent(this.Content.transform);
            var backgroundIcon = icon.GetComponent<SBackgroundIcon>();
            backgroundIcon.BackgroundController = this;
            backgroundIcon.Setup(sprite, key);
            return backgroundIcon;
        }
        public void OnBackToEditor()
        {
            this.m_LevelController.gameObject.SetActive(true);
            // Destroy takes effect at the end of the frame, so the save call below still runs on
            // this object.
            Destroy(this.gameObject);
            this.LevelController.OnClickSaveLevel();
        }
        public void SelectElement(SBackgroundIcon backgroundIcon)
        {
            // No icon is highlighted yet when no key matched the level's background.
            if (this.m_LastSelectedIcon != null)
            {
                this.m_LastSelectedIcon.selectImg.color = Color.white;
            }
            backgroundIcon.selectImg.color = Color.yellow;
            this.m_LastSelectedIcon = backgroundIcon;
            this.Level.LevelSettings.BackgroundName = backgroundIcon.ID;
            this.m_LevelController.ViewBackground(backgroundIcon.ID);
        }
    }
}
