/*
 * A lazily created singleton for the locations balance XML in persistent data. On first access it
 * loads that file, or writes it from an empty container if it is missing. saveFiles rebuilds the
 * file as one location that holds clones of the editor's levels. save either writes the loaded
 * data back or, when a level file is open for editing, saves that level through
 * FilesEditorManager.
 */
using System.Collections.Generic;
using System.IO;

using Assets.EditorGame.prefab.ListScroll;
using Assets.EditorGame.src.UIscript.locationManager;


public class LocationModel {
	private static LocationModel m_Instance;
	private LocationsDataContainer m_LocationsData;
	private readonly string m_LocationsBalanceFilePath;


	private LocationModel() {
		m_LocationsBalanceFilePath = string.Format("{0}/LocationsBalance.xml", UnityEngine.Application.persistentDataPath);

		if (!File.Exists(m_LocationsBalanceFilePath)) {
			m_LocationsData = new LocationsDataContainer();

			string xml = MainSerializator.Serialize(m_LocationsData);
			StreamWriter writer = File.CreateText(m_LocationsBalanceFilePath);
			writer.Write(xml);
			writer.Close();
		} else {
			StreamReader reader = File.OpenText(m_LocationsBalanceFilePath);
			string xml = reader.ReadToEnd();
			reader.Close();

			m_LocationsData = MainSerializator.Deserialize<LocationsDataContainer>(xml);
		}
	}


	public static LocationModel Instance {
		get {
			if (m_Instance == null)
				m_Instance = new LocationModel();

			return m_Instance;
		}
	}

	/// <summary>
	/// Сохранить файлы
	/// </summary>
	public void saveFiles(Dictionary<string, LevelFileInfo> levelFileInfos) {
		LocationsDataContainer lc = new LocationsDataContainer();
		Location location = new Location();
		location.Number = 1;
		int i = 1;
		foreach (LevelFileInfo levelFileInfo in levelFileInfos.Values) {
			Level l= levelFileInfo.Level.Clone();
			// Numbers follow the order of iteration starting at 1, so three files get 1, 2 and 3.
			l.LevelSettings.Number = i;
			location.Levels.Add(l);
			i++;
		}
		lc.Locations.Add(location);

		string xml = MainSerializator.Serialize(lc);
		StreamWriter writer = File.CreateText(m_LocationsBalanceFilePath);
		writer.Write(xml);
		writer.Close();
	}

	public void save() {
		if (FilesEditorManager.Instance.isSaveToFile) {
			FilesEditorManager.Instance.SaveCurrentLevel();
			return;
		}
		// Writes m_LocationsData as it was loaded or created, not the data from saveFiles.
		string xml = MainSerializator.Serialize(m_LocationsData);
		StreamWriter writer = File.CreateText(m_LocationsBalanceFilePath);
		writer.Write(xml);
		writer.Close();
	}
}
