/*
 * Ends a test play of a level and returns to the editor. DontDestroyOnLoad keeps this object alive
 * across the game scene load, so it can reactivate the editor's level controller afterwards.
 * OnBackToEditor shuts down the game logic, shows the controller again, destroys itself, loads the
 * clearing scene and stops the music.
 */
using UnityEngine;
using Assets.Scripts.GameLogic;
using Assets.EditorGame.src.TestLevel;

namespace Assets.EditorGame.src.UIscript.levelEdit
{
    public class SReturnToEditor : MonoBehaviour
    {
        private SLevelController m_LevelController;

        public SLevelController LevelController
        {
            get { return m_LevelController; }
            set { m_LevelController = value; }
        }

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void OnBackToEditor()
        {
            Singleton<GameLogicManager>.Instance.DeInit();
            m_LevelController.gameObject.SetActive(true);
            Destroy(gameObject);

            Application.LoadLevel("ClearScene");

            //Нужно для звука
            Singleton<AudioControllerDalrivio>.Instance.StopMusic();
        }

        /// <summary>
        /// Restarts the current level without leaving the game scene.
        /// </summary>
        public void OnRestartLevel()
        {
            Singleton<GameLogicManager>.Instance.Restart();
        }

    }
}
