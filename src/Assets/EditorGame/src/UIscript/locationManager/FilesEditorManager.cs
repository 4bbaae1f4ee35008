/*
 * Keeps the editor's list of level files, which are XML files in a Levels folder under Unity's
 * persistent data path. The constructor creates that folder, hooks the list's New and Edit events
 * and loads every file. RefreshFiles rebuilds the on-screen list and the name-to-LevelFileInfo
 * dictionary from disk. Edit opens the chosen level in the root editor and routes later saves to
 * its file. New hides the location view behind a name popup, and EndPopUp shows the view again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.EditorGame.prefab.ListScroll;

namespace Assets.EditorGame.src.UIscript.locationManager {
    public class FilesEditorManager {
		private readonly string _LevelsFilePath;
		public bool isSaveToFile;//этот параметр влияет на способ обработки кнопки save
		public LevelFileInfo levelFileInfo = null;
		private Dictionary<string, LevelFileInfo> _elementsWithPathFile;
		private readonly ListScrollBehaivour _filesList;
		private SLocationController _locationController;

		public FilesEditorManager(SLocationController locationController) {
			_locationController = locationController;
			// Set before loading so that LocationModel.save can reach this manager; a later
			// construction replaces it.
			Instance = this;
			_filesList = locationController.FilesList;
			_filesList.EventClickNew += InputNameLevelFile;
			_filesList.EventClickEdit += OpenLevelFile;
			_LevelsFilePath = string.Format("{0}/Levels/", UnityEngine.Application.persistentDataPath);
			if (!Directory.Exists(_LevelsFilePath)) {
				Directory.CreateDirectory(_LevelsFilePath);
			}
			RefreshFiles();
        }

		public Dictionary<string, LevelFileInfo> FilesInfos {
			get { return _elementsWithPathFile; }
		}
		

		public void RefreshFiles() {
			_filesList.ClearContent();

			// The returned paths start with _LevelsFilePath, and AddElement relies on that prefix
			// to cut out the file name.
			string[] paths = Directory.GetFiles(_LevelsFilePath, "*.xml");
			var list = new List<string>(paths);
			paths = list.OrderBy(q => q).ToArray();
			// A new dictionary is made on each refresh, so entries for deleted files do not
			// remain.
			_elementsWithPathFile = new Dictionary<string, LevelFileInfo>();
			foreach (string path in paths) {
				Level level = LoadLevel(path);
				AddElement(level, path);
			}
		}

		private void AddLevelFromFile()
		{
			if (_filesList.SelectedElement == null) return;
			string key = _filesList.SelectedElement.gameObject.name;

			var levelFileInfo = _elementsWithPathFile[key];

			if (levelFileInfo == null) return;

			
		}

		private void OpenLevelFile() {
			if (_filesList.SelectedElement == null) return;
			string key = _filesList.SelectedElement.gameObject.name;

			LevelFileInfo levelFileInfo = _elementsWithPathFile[key];
			if (levelFileInfo == null) return;
			// With this flag set, LocationModel.save writes the edited level back to its own file
			// instead of the balance file.
			isSaveToFile = true;
			this.levelFileInfo = levelFileInfo;//Сохраняем, потом будем и в файл сохранять
			_locationController.RootMainGameEditor.OpenEditLevel(levelFileInfo.Level, key);
		}
        
		private void AddElement(Level level, string path) {
			// Strips the folder prefix by its length. With the prefix "/data/Levels/" (13 chars),
			// "/data/Levels/a.xml" becomes "a.xml", which is both the list label and the
			// dictionary key.
			string name = path.Substring(_LevelsFilePath.Count());
            
			_filesList.AddElement(name);
			// Dictionary.Add throws if the name is already present.
			_elementsWithPathFile.Add(name, new LevelFileInfo(level, path));
		}
        
		public void InputNameLevelFile() {
			_locationController.gameObject.SetActive(false);
			UnityEngine.Object.Instantiate(_locationController.PopupNameFile);
		}

		/// <summary>
		/// RefreshFiles reloads everything from disk, so the entry added here is replaced by the
		/// reloaded one. A name that is already listed makes AddElement throw, which IsExistsFile
		/// lets callers check first.
		/// </summary>
		public void AddNewLevel(string filePath) {
			Level level = new Level();
			AddElement(level, filePath);
			SaveLevel(level, filePath);
			RefreshFiles();
		}

		private Level LoadLevel(string path) {
			StreamReader reader = File.OpenText(path);
			string xml = reader.ReadToEnd();
			reader.Close();

			return MainSerializator.Deserialize<Level>(xml);
		}


		public void SaveLevel(Level level, string path) {
            
			string xml = MainSerializator.Serialize(level);
			StreamWriter writer = File.CreateText(path);
			writer.Write(xml);
			writer.Close();
        }

        
		public static FilesEditorManager Instance { get; set; }

		public bool IsExistsFile(string filePath) {
			return File.Exists(filePath);
		}

		public string FilePath(string fileName) {
			return string.Format("{0}{1}.xml", _LevelsFilePath, fileName);
		}

		public void EndPopUp() {
			_locationController.gameObject.SetActive(true);
			_locationController.ReorientView();
			_filesList.ReorientView();
		}

		/// <summary>
		/// Relies on levelFileInfo, which OpenLevelFile sets.
		/// </summary>
		public void SaveCurrentLevel() {
			SaveLevel(levelFileInfo.Level, levelFileInfo.Path);
		}

		public void ReorientView() {
			_filesList.ReorientView();
		}
    }
}
