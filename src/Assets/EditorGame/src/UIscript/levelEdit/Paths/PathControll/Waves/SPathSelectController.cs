/*
 * Lists every path of the edited level as a row with its color and rounded length, and opens the
 * wave window for a chosen path. LevelController is assigned by the code that instantiates this
 * window, before Start builds the rows. Choosing a path hides this window and creates the wave
 * window wired back to it, and that window's back button shows this one again. Removing or cloning
 * a path goes through the level controller's path manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData;
using UnityEngine.UI;

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll.Waves
{
    public class SPathSelectController : MonoBehaviour
    {
        #region
        //-----properties-----

        public GameObject ContentPathIcon;
        public GameObject ElementPathIcon;
        public MonoBehaviour WaveSelectCanvas;

        [HideInInspector]
        public SLevelController LevelController;
        private RectTransform _contentRect;
        #endregion

        public void OnBackBtn()
        {
            // Destroy is deferred to the end of the frame, so the lines below still run.
            Destroy(this.gameObject);
            this.LevelController.gameObject.SetActive(true);
            LevelController.OnClickSaveLevel();
        }

        void Start()
        {
            _contentRect = ContentPathIcon.GetComponent<RectTransform>();
            List<PathEditor> paths = this.LevelController.PathManager.AllPathsEditor;
            int count = paths.Count;
            ResetSizeContent(count);
            foreach (var pathEditor in paths)
            {
                createIcon(pathEditor);
            }
        }

        private void createIcon(PathEditor path)
        {
            GameObject icon = Instantiate(ElementPathIcon) as GameObject;
            icon.transform.SetParent(ContentPathIcon.transform);

            Image childImage = icon.GetComponentInChildren<Image>();
            childImage.color = path.Color;

            SpathIcon currPath = icon.GetComponent<SpathIcon>();
            currPath.Text = string.Format("Length - {0}", System.Math.Round(path.Lengt));
            currPath.Path = path;
            currPath.PathSelectController = this;
        }

        private void ResetSizeContent(int count)
        {
            // Each row takes 60 units. With 5 paths the content is 500 by 300 and its anchored y
            // is -90 - 150 = -240.
            int height = count * 60;
            _contentRect.anchoredPosition = new Vector2(0, -90 - height / 2);
            _contentRect.sizeDelta = new Vector2(500, height);
        }

        public void OnClickPathSelect(PathEditor path)
        {
            var instance = Instantiate(this.WaveSelectCanvas) as MonoBehaviour;
            var waveSelect = instance.gameObject;
            var wController = waveSelect.GetComponent<SWaveSelectController>();
            wController.Path = path;
            wController.PathSelectController = this;
            // Setup builds the wave rows from Path, so Path and the back link are set first.
            wController.Setup();
            wController.WaveLength.text = string.Format("Path Length(pix) = {0}", System.Math.Round(path.Lengt));
            this.gameObject.SetActive(false);
        }

        public void OnClickPathRemove(PathEditor path)
        {
            this.LevelController.PathManager.RemovePath(path);
            List<PathEditor> paths = this.LevelController.PathManager.AllPathsEditor;
            int count = paths.Count;
            // Only the content size is recomputed here; the removed row destroys itself.
            ResetSizeContent(count);
        }

        public void OnClickPathClone(PathEditor path)
        {
            this.LevelController.PathManager.CloneToOther(path);
        }
    }
}
