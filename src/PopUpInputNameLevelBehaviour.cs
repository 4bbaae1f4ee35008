/*
 * A popup that asks for a name for a new level file. Cancel closes it. OK builds a path from the
 * name and, if a file already exists there, writes a warning into the input so the user must pick
 * another name. Otherwise it tells FilesEditorManager to end the popup, adds the new level and
 * destroys itself.
 */
using Assets.EditorGame.src.UIscript.locationManager;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PopUpInputNameLevelBehaviour : MonoBehaviour {
    /// <summary>
    /// The warning shown in the input when the name is taken. onOk also treats it as no name.
    /// </summary>
    private const string OtherNameText = "Введите другое имя файла";

    public Text InputTxt;

	void Start () {
	
	}

    /// <summary>
    /// The popup closes without creating anything.
    /// </summary>
    public void OnCancel()
    {
        Destroy(gameObject);
        FilesEditorManager.Instance.EndPopUp();
    }

    public void onOk()
    {
        // An empty name, or the warning itself, is ignored and the popup stays open.
        if(InputTxt.text.Count() < 1 || InputTxt.text == OtherNameText)
        {
            return;
        }

        string path = FilesEditorManager.Instance.FilePath(InputTxt.text);
        if(FilesEditorManager.Instance.IsExistsFile(path))
        {
            InputTxt.text = OtherNameText;
            return;
        }

        FilesEditorManager.Instance.EndPopUp();
        FilesEditorManager.Instance.AddNewLevel(path);
        Destroy(gameObject);
    }
}
