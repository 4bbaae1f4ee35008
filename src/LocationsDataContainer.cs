/*
 * Holds the location list for XML serialization and, separately, a list of integers saved to and
 * loaded from a StorageBase. Save and Load handle only that integer list, and only when the
 * Balance singleton's ReadVersion is 2 or more; Locations and version are used only by XML
 * serialization and ToString.
 */
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Container for locations data
/// </summary>
public class LocationsDataContainer : IStorageDataContainer
{
  /// <summary>
  /// Constructor
  /// </summary>
  public LocationsDataContainer() : this(new List<Location>()) { }

  /// <summary>
  /// This list stays null until Reset or Load runs, since neither constructor sets it.
  /// </summary>
  public List<int> UnlockLocationsStarsSettingsList { get; set; }

  private string unlockLocationsStarsSettingsCountKey = "UNLOCK_LOCATION_STARS_SETTINGS_COUNT";
  private string unlockLocationStarsSettingKey = "UNLOCK_LOCATION_STARS_SETTING";

  /// <summary>
  /// Constructor
  /// </summary>
  public LocationsDataContainer(List<Location> locations)
  {
    this.Locations = locations;
  }

  [XmlAttribute("version")]
  public string version = "1";

  [XmlArray("Locations"), XmlArrayItem("Location")]
  public List<Location> Locations;

  /// <summary>
  /// Save data to storage
  /// </summary>
  /// <param name="storage"></param>
  /// <param name="prefix"></param>
  public void Save(StorageBase storage, string prefix = "")
  {
      if (SingletonGameObject<Balance>.Instance.ReadVersion >= 2)
      {
          // The count key is used as it is, while item keys are prefixed with this type's name,
          // giving "LocationsDataContainerUNLOCK_LOCATION_STARS_SETTING".
          DRALAVELUtils.SaveToStorageSimpleDataList(UnlockLocationsStarsSettingsList, storage,
              unlockLocationsStarsSettingsCountKey, string.Format("{0}{1}", this.GetType(), unlockLocationStarsSettingKey));
      }
  }

  /// <summary>
  /// Load data from storage
  /// </summary>
  /// <param name="storage"></param>
  /// <param name="prefix"></param>
  public void Load(StorageBase storage, string prefix = "")
  {
    // Reset gives the loader a fresh empty list, so nothing from an earlier load remains, and with
    // ReadVersion below 2 the list stays empty.
    this.Reset();

    if (SingletonGameObject<Balance>.Instance.ReadVersion >= 2)
    {
        DRALAVELUtils.LoadFromStorageSimpleDataList(UnlockLocationsStarsSettingsList, storage,
            unlockLocationsStarsSettingsCountKey, string.Format("{0}{1}", this.GetType(), unlockLocationStarsSettingKey));
    }
  }

  public void Reset()
  {
      UnlockLocationsStarsSettingsList = new List<int>();
  }

  public override string ToString()
  {
    var sb = new StringBuilder();
    sb.Append(string.Format("Game with Locations: \n"));
    foreach (var location in this.Locations)
    {
      sb.Append(" \n" + location);
    }
    return sb.ToString();
  }
}
