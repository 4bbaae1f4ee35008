/*
 * Shows the waves of one path as a list of icons and lets the user add, select, edit and remove
 * them. Awake caches the list's rect and the balance panel's controller, then hides that panel;
 * the path window then sets Path and calls Setup to build the list. Selecting an icon saves the
 * previously selected wave through the balance panel, highlights the new icon and loads its wave
 * into the panel. Leaving saves the selected wave, shows the path window again and saves the
 * level.
 */
using UnityEngine;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData;
using UnityEngine.UI;

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll.Waves
{
    public class SWaveSelectController : MonoBehaviour
    {
        //-----properties-----
        [HideInInspector]
        public PathEditor Path;
        public GameObject WavesContent;
        public GameObject WavesElement;
        public GameObject WaveBalance;
        public Text WaveLength;
        public SPathSelectController PathSelectController { set; get; }

        //-----private properties-----
        private RectTransform m_WavesRectTrans;
        private SWaveIcon m_SelectedField;
        private SWaveBalanceController _pathWaveBalanceController;
        /// <summary>
        /// False until the first Update, which reapplies the list layout once after Setup.
        /// </summary>
        private bool _isUpdate;

        public void Setup()
        {
            this.ViewWaves();
            this.ReorientView();
        }

        void Awake()
        {
            _isUpdate = false;
            m_WavesRectTrans = WavesContent.GetComponent<RectTransform>();
            // Awake runs during Instantiate, so these references exist before the path window
            // calls Setup.
            _pathWaveBalanceController = this.WaveBalance.GetComponent<SWaveBalanceController>();
            this.WaveBalance.SetActive(false);
        }

        void Update()
        {
            if (_isUpdate) return;
            this.ReorientView();
            _isUpdate = true;
        }

        /// <summary>
        /// сохраняет состояние волны.
        /// </summary>
        private void Save()
        {
            // Only a selected wave has been loaded into the balance panel, so otherwise there is
            // nothing to write.
            if (this.m_SelectedField != null)
            {
                this._pathWaveBalanceController.Save();
            }
        }

        public void OnBackBtn()
        {
            this.Save();
            Destroy(this.gameObject);
            this.PathSelectController.gameObject.SetActive(true);
            this.PathSelectController.LevelController.OnClickSaveLevel();
        }

        public void OnClickWaveEdit()
        {
            if (this.m_SelectedField == null)
            {
                return;
            }
            // The panel starts hidden by Awake and is shown on the first edit.
            if (!this.WaveBalance.activeSelf)
            {
                this.WaveBalance.SetActive(true);
            }
            this._pathWaveBalanceController.WaveInfo = this.m_SelectedField.WaveData;
            this._pathWaveBalanceController.WaveSelectController = this;
            this._pathWaveBalanceController.View();
        }

        public void NewWave()
        {
            // Saves the current wave first so its edits are kept before the list grows.
            this.Save();
            WaveRules newWaveRules;
            int count = this.Path.Waves.Count;
            if (count < 1)
            {
                newWaveRules = new WaveRules();
            }
            else
            {
                // The new wave copies the last wave's settings; an empty path gets a default
                // WaveRules.
                newWaveRules = this.Path.Waves[count - 1].Clone();
            }
            this.Path.Waves.Add(newWaveRules);
            count = this.Path.Waves.Count;
            this.ResetSizeWaveContent(count);
            // With two waves already, the new one is labelled "Wave 3" and the list height becomes
            // 3 * 50 = 150.
            this.CreateWave(count, newWaveRules);
        }

        public void SelectWave(SWaveIcon sWaveIcon)
        {
            // Clicking the selected icon again does nothing, so its wave is not saved and
            // reloaded.
            if (sWaveIcon == this.m_SelectedField)
            {
                return;
            }
            if (this.m_SelectedField != null)
            {
                this.m_SelectedField.Select(false);
                // The panel still holds the old wave here, so this stores its edits before the
                // panel is switched to the new one.
                this._pathWaveBalanceController.Save();
            }
            sWaveIcon.Select(true);
            this.m_SelectedField = sWaveIcon;
            this.OnClickWaveEdit();
        }

        public void RemoveSelectedWave()
        {
            if (this.m_SelectedField == null) return;
            this.Path.Waves.Remove(m_SelectedField.WaveData);
            // Rebuilding the list also clears the selection, and the labels are renumbered from 1
            // in list order.
            this.ViewWaves();
        }

        public void ReorientView()
        {
            this.m_WavesRectTrans.pivot = new Vector2(0, 1);
            this.m_WavesRectTrans.anchoredPosition = new Vector2(5, -5);
        }

        // отображает иконку волны на панели.
        private void CreateWave(int count, WaveRules waveData)
        {
            GameObject icon;
            icon = Instantiate(this.WavesElement) as GameObject;
            icon.transform.SetParent(this.WavesContent.transform);
            Text childText = icon.GetComponentInChildren<Text>();
            childText.text = string.Format("Wave {0}", count);
            var swaveIcon = icon.GetComponent<SWaveIcon>();
            swaveIcon.WaveSelectControll = this;
            swaveIcon.WaveData = waveData;
        }

        // -------------
        // приватные методы
        // -------------

        /// <summary>
        /// переопределяет размер панели.
        /// </summary>
        /// <param name="count">задает на основе количества волн.</param>
        private void ResetSizeWaveContent(int count)
        {
            this.m_WavesRectTrans.pivot = new Vector2(0, 1);
            this.m_WavesRectTrans.anchoredPosition = new Vector2(5, -5);
            // Each wave icon takes 50 units of height in a list 290 wide.
            this.m_WavesRectTrans.sizeDelta = new Vector2(290, count * 50);
        }

        /// <summary>
        ///  отображает список волн
        /// </summary>
        private void ViewWaves()
        {
            this.clearWaves();
            int count = this.Path.Waves.Count;
            this.ResetSizeWaveContent(count);
            count = 0;
            foreach (var wave in this.Path.Waves)
            {
                count++;
                this.CreateWave(count, wave);
            }
            this.ResetSizeWaveContent(count);
        }

        private void clearWaves()
        {
            m_SelectedField = null;
            this.destroyChildren(this.WavesContent.transform);
        }

        private void destroyChildren(Transform root)
        {
            // Destroy is deferred to the end of the frame, so the child count and indexes stay
            // valid inside this loop.
            int childCount = root.childCount;
            for (int i = 0; i < childCount; i++)
            {
                var child = root.GetChild(i).gameObject;
                Destroy(child);
            }
        }
    }
}
