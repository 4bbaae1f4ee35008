/*
 * Component of the location manager canvas. On Start it persists across scene loads and creates
 * the FilesEditorManager, which hooks itself to FilesList; the other methods forward to that
 * manager.
 */
using Assets.EditorGame.src.UIscript.locationManager;
using UnityEngine;

public class SLocationController : MonoBehaviour {
	public SRootMainGameEditor RootMainGameEditor { get; set; }
	public ListScrollBehaivour FilesList;
	public MonoBehaviour PopupNameFile;
	private FilesEditorManager _filesEditorManager;

	private void Start() {
		DontDestroyOnLoad(gameObject);
		_filesEditorManager = new FilesEditorManager(this);
		ReorientView();
	}

	public void ReorientView() {
		_filesEditorManager.ReorientView();
	}

	/// <summary>
	/// Reloads the files from disk before building the balance file, so only what is saved to disk
	/// is included.
	/// </summary>
	public void OnCommit() {
		_filesEditorManager.RefreshFiles();
		LocationModel.Instance.saveFiles(_filesEditorManager.FilesInfos);
	}

	public void RefreshFiles() {
		_filesEditorManager.RefreshFiles();
	}
}
