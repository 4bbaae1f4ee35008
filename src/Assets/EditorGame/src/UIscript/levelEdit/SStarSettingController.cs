/*
 * Edits the three star values of a level in a dialog opened by
 * SLevelController.OnClickStarSetting. Update fills the fields once Level has been assigned, and
 * OnBackBtn writes the parsed values back, destroys the dialog, reactivates the editor and saves
 * the level.
 */
#region

using System;
using Assets.EditorGame.src.UIscript.levelEdit.Backgrounds;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Assets.EditorGame.src.UIscript.levelEdit
{
    public class SStarSettingController : MonoBehaviour
    {
        public InputField Star1;

        public InputField Star2;

        public InputField Star3;

        private bool _isView;

        public SLevelController LevelController { get; set; }

        public Level Level { get; set; }

        public void OnBackBtn()
        {
            if (Level != null)
            {
                Level.LevelSettings.Star1 = StringToInt(Star1.text);
                Level.LevelSettings.Star2 = StringToInt(Star2.text);
                Level.LevelSettings.Star3 = StringToInt(Star3.text);
            }

            // Unity's Destroy takes effect at the end of the frame, so the lines after it still
            // run.
            Destroy(gameObject);
            LevelController.gameObject.SetActive(true);
            LevelController.OnClickSaveLevel();
        }

        private int StringToInt(string value)
        {
            // Empty or unparsable text becomes 0: "12" gives 12, "abc" gives 0.
            if (string.IsNullOrEmpty(value))
                return 0;

            int result;
            if (!Int32.TryParse(value, out result))
            {
                result = 0;
            }
            return result;
        }

        // Use this for initialization
        private void Start()
        {
            // Only arms View; Update waits for Level because the opener assigns it after
            // Instantiate.
            _isView = true;
        }

        // Update is called once per frame
        private void Update()
        {
            if (_isView && Level != null)
            {
                _isView = false;
                View();
            }
        }

        private void View()
        {
            Star1.text = Level.LevelSettings.Star1.ToString();
            Star2.text = Level.LevelSettings.Star2.ToString();
            Star3.text = Level.LevelSettings.Star3.ToString();

            // The visible text component is set as well as the field value.
            Star1.textComponent.text = Level.LevelSettings.Star1.ToString();
            Star2.textComponent.text = Level.LevelSettings.Star2.ToString();
            Star3.textComponent.text = Level.LevelSettings.Star3.ToString();
        }
    }
}
