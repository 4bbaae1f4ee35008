/*
 * Path panel buttons: one adds a path through the level controller's path manager, the other hides
 * the level editor and opens the path selection window. The three string constants name edit
 * states that SDragNode compares against PathsManager.StateEdit.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll.Waves;

/// <summary>
/// Модель панели путей и волн.
/// </summary>
namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll
{
	public class SPathWindow : MonoBehaviour
    {
        public const string RemoveNode = "Remove Node";
        public const string AddNode = "Add Node";
        public const string EditProperties = "Edit Properties";

        public SLevelController LevelController;
        public MonoBehaviour PathSelectCanvas;

        public void OnClickAddPath()
        {
            this.LevelController.PathManager.AddPath();
        }

        public void OnClickPathEdit()
        {
            this.LevelController.gameObject.SetActive(false);
            var instance = Instantiate(this.PathSelectCanvas) as MonoBehaviour;
            var pathSelect = instance.gameObject;
            SPathSelectController selectController = pathSelect.GetComponent<SPathSelectController>();
            // This assignment happens before the new window's Start, which reads LevelController
            // to list the paths.
            selectController.LevelController = this.LevelController;
        }
    }
}
