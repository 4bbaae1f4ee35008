/*
 * Balance holds the game's balance settings as a set of storage data containers. They are read
 * from a binary storage under Assets/Resources/Binary and from a locations XML, and can be
 * refreshed from the server. Init registers the containers with the options container first, then
 * reads only that container so that ReadVersion is set before the others load, since several of
 * them branch on it. A server refresh runs as a callback chain: actual version, then binary bytes,
 * then locations XML, then Save. Every waiting callback receives the one result. In play mode,
 * Save redirects output to the persistent data folder and also writes the locations XML there.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using UnityEngine;
using Debug = UnityEngine.Debug;

public class Balance : StorageHandler<Balance>
{
	/// <summary>
	/// A parsed locations XML is accepted only when its version text, read as a double and
	/// truncated to int, equals this value; for example "2" and "2.5" both pass as 2, while "3"
	/// sends loading to the fallback source.
	/// </summary>
	private const int XmlVersion = 2;
	
	private const string LocationsDataFileName = "LocationsBalance";
	
    private LocationsDataContainer _locationsDataContainer;

    private BinaryStorage _binaryStorage;
    private DatabaseBinaryStorage _dataBaseBinaryStorage;
    /// <summary>
    /// The version reported by the server during a refresh; -1 from the server means there is no
    /// version to fetch. Save copies it into the options container while playing.
    /// </summary>
    private int _actualVersion;
    private BalanceOptionsDataContainer _balanceOptionsDataContainer;
    private string _locationsBalanceXMLForlderPath;

    private string _locationsDataFilePath = string.Empty;

    /// <summary>
    /// These callbacks wait on one server refresh. All of them are invoked with the same result.
    /// </summary>
    private List<Action<bool>> _loadingDataFromDatabaseCallbacksList  = new List<Action<bool>>();

	/// <summary>
	/// Chooses where GetLocationsXMLText reads: true reads the TextAsset from Resources, false
	/// reads the XML file in the persistent data folder that Save writes.
	/// </summary>
	private bool _isNeedLoadLoationXMLFroResourse = true;
	
    public Balance()
    {
    }

	
    [Conditional("DEBUG_BALANCE")]	
    protected void Log(string message)
    {
		Debug.Log("Balance " + message);
    }
	
    protected override void Init()
    {
        base.Init();
        // LoadStorage and Save work through _binaryStorage, so they need this branch to have run.
        if (_storageType == StorageType.Binary)
        {
            _binaryStorage = _storage as BinaryStorage;
            _binaryStorage.FolderPath = GetCurrentBalanceFilePath();
        }

        _locationsBalanceXMLForlderPath = GetCurrentLocationsXMLFilePath();
            
        // The database storage depends on the ServerDataManager singleton and is created only in
        // play mode; the server refresh chain reads bytes through it.
        if (Application.isPlaying)
        {
            _dataBaseBinaryStorage = new DatabaseBinaryStorage(
                    SingletonGameObject<ServerDataManager>.Instance.GameServerHelper.ServerBinder,
                    this
                );
        }
        // Order matters: LoadBalanceFileVersion takes the first registered container and casts it
        // to BalanceOptionsDataContainer, so the options container must be added before any other.
        _balanceOptionsDataContainer = new BalanceOptionsDataContainer();
        AddDataContainer(_balanceOptionsDataContainer);
        AddDataContainer(new IAPDataBalanceContainer());
        AddDataContainer(new BonusGameDataBalanceContainer());
        AddDataContainer(new BonusPriceDataBalanceContainer());	
        AddDataContainer(new FacebookDataBalanceContainer());
		AddDataContainer(new ScoreBalanceSettingsEditorDataContainer());
		AddDataContainer(new LifeSettingsEditorDataContainer());

        _locationsDataContainer = new LocationsDataContainer();
        AddDataContainer(_locationsDataContainer);

        // Reading the version here sets ReadVersion before a full Load runs the containers that
        // check it.
        LoadBalanceFileVersion();
    }

     /// <summary>
     /// Loads the binary storage but loads only the first container, to obtain the version. A
     /// storage without the VERSION key yields 1, so every section guarded by ReadVersion &gt;= 2
     /// is then skipped.
     /// </summary>
     private void LoadBalanceFileVersion()
    {
        LoadStorage();
        _storageDataContainersList.First().Load(_storage);
        ReadVersion = (_storageDataContainersList.First() as BalanceOptionsDataContainer).Version;
    }


    private string GetCurrentLocationsXMLFilePath()
    {
        return "Binary";
    }

    private string GetCurrentBalanceFilePath()
    {
        return Application.dataPath + "/Resources/Binary";
    }

    /// <summary>
    /// Every caller is queued, but only the first call while a refresh is in flight starts the
    /// server request; later callers just join the list and get the same result.
    /// </summary>
    public void LoadFromDatabase(Action<bool> callback)
    {
        _loadingDataFromDatabaseCallbacksList.Add(callback);
        if (IsLoadingDataStarted)
        {
            return;
        }
        IsLoadingDataStarted = true;
        SingletonGameObject<ServerDataManager>.Instance.GetActualBalanceVerion(OnActualBalanceVersionGeted);
    }

    private void OnActualBalanceVersionGeted(bool isSuccess, int actualVersion)
    {
        _actualVersion = actualVersion;

        // A failed request or a version of -1 ends the refresh with false without requesting any
        // bytes.
        if (isSuccess && actualVersion != -1)
        {
            // The version is passed as text, so version 7 is requested as "7"; the result arrives
            // in OnLoadBytesFromDatabase.
            _dataBaseBinaryStorage.LoadBytesFromDatabase("dataVersion", _actualVersion.ToString(), "ActualBalance", "Data", OnLoadBytesFromDatabase);
        }
        else
        {
            OnLoadingDataFromServerComplited(false);    
        }


    }

    /// <summary>
    /// The locations XML is requested only after the bytes load; a failed request or a false from
    /// TryLoadFromBytes ends the refresh with false.
    /// </summary>
    private void OnLoadBytesFromDatabase(bool isSuccess, byte[] bytes, string dataVersion)
    {
        if (isSuccess)
        {
            bool isLoadSucceed = TryLoadFromBytes(bytes);
            if (isLoadSucceed)
            {
                SingletonGameObject<ServerDataManager>.Instance.GetLocationsBalanceFileFromServer(_actualVersion.ToString(), OnLocationsBalanceDataGeted);
                return;
            }
        }
        OnLoadingDataFromServerComplited(false);
    }

    private void OnLocationsBalanceDataGeted(bool isSuccess, string data)
    {
        // Null data counts as failure. A parse exception is caught and also turned into false, so
        // the queued callbacks still run.
        bool isLoadSuccess = isSuccess && data != null;
        try
        {
            if (isLoadSuccess)
            {
                LoadLocationsDataFromXMLDataString(data);
            }
        }
        catch (Exception)
        {
            isLoadSuccess = false;
        }

        if (isLoadSuccess)
        {
            // On success, Save persists the refreshed data together with the server version.
            Save();
        }
        OnLoadingDataFromServerComplited(isLoadSuccess);
    }

    /// <summary>
    /// The list and IsLoadingDataStarted are reset before the callbacks run, so a LoadFromDatabase
    /// called from inside a callback starts a new refresh.
    /// </summary>
    private void OnLoadingDataFromServerComplited(bool isSuccess)
    {
        // The list is swapped out before the callbacks run, so the callbacks iterate a list that
        // nothing else appends to.
        List<Action<bool>> callbacks = _loadingDataFromDatabaseCallbacksList;
        _loadingDataFromDatabaseCallbacksList = new List<Action<bool>>();
        IsLoadingDataStarted = false;
        callbacks.ForEach(callback => callback.SafeInvoke(isSuccess));
    }

    protected override bool LoadStorage()
    {
        return _binaryStorage.Load(true);
    }

    public override bool Load()
    {
        // The locations come from XML before base.Load runs for the storage containers.
        LoadLocationsDataContainersFromXML();
       return base.Load();
    }
	
	protected override bool LoadFromStorage(StorageBase storage)
	{
        // Every registered container loads from the same storage in registration order, and the
        // method reports true regardless of what the containers find.
        _storageDataContainersList.ForEach(container => container.Load(storage));
		
		return true;
	}

    public override bool Save()
    {
        // In play mode both outputs are repointed to Application.persistentDataPath before
        // base.Save writes. Outside play mode the binary folder stays under
        // Assets/Resources/Binary and no locations XML is written here.
        if (Application.isPlaying)
        {
            _binaryStorage.FolderPath = Application.persistentDataPath;
            // This is the same path GetLocationsXMLText reads when the Resources source is off.
            _locationsDataFilePath = Application.persistentDataPath + "/" + LocationsDataFileName + ".xml";
            SaveLocationsDataContainersToXML();

            var balanceOptionsDataContainer = GetContainer<BalanceOptionsDataContainer>();

            // The options container then carries the server's version into the saved storage.
            balanceOptionsDataContainer.Version = _actualVersion;
        }


        return base.Save();
    }

    private void LoadLocationsDataContainersFromXML()
    {
        string locationsDataStrByXML = GetLocationsXMLText();

        LoadLocationsDataFromXMLDataString(locationsDataStrByXML);

    }

	public string GetLocationsXMLText()
	{
        string locationsDataStrByXML = string.Empty;
        if (_isNeedLoadLoationXMLFroResourse)
        {
            // Resources paths have no extension, so this loads the asset Binary/LocationsBalance
            // as text.
            locationsDataStrByXML = (Resources.Load(_locationsBalanceXMLForlderPath + "/" + LocationsDataFileName) as TextAsset).text;
        }
        else
        {
            locationsDataStrByXML = File.ReadAllText(Application.persistentDataPath + "/" + LocationsDataFileName + ".xml");            
        }
		return locationsDataStrByXML;
	}

    /// <summary>
    /// If the parsed XML is null, has no version, or has a version other than XmlVersion, this
    /// falls back to re-reading the XML from its source and takes its version and locations.
    /// </summary>
    private void LoadLocationsDataFromXMLDataString(string xmlDataStr)
    {
        LocationsDataContainer locContainer = MainSerializator.Deserialize<LocationsDataContainer>(xmlDataStr);

        if (locContainer != null && locContainer.version != null && !locContainer.version.IsEmpty() && (int)Convert.ToDouble(locContainer.version) == XmlVersion)
        {
            _locationsDataContainer.version = locContainer.version;
            _locationsDataContainer.Locations = locContainer.Locations;
        }
        else
        {
			// The fallback copy from the configured source is taken without any version check.
			xmlDataStr = GetLocationsXMLText();
            locContainer = MainSerializator.Deserialize<LocationsDataContainer>(xmlDataStr);
            _locationsDataContainer.version = locContainer.version;
            _locationsDataContainer.Locations = locContainer.Locations;
        }
    }

    private void SaveLocationsDataContainersToXML()
    {
        string xmlDataStr = MainSerializator.Serialize(_locationsDataContainer);
        // File.CreateText creates the file or overwrites an existing one, so each Save replaces
        // the whole locations XML.
        StreamWriter writer = File.CreateText(_locationsDataFilePath);
        writer.Write(xmlDataStr);
        writer.Close();
    }

    /// <summary>
    /// Set from storage in Init. Other containers read it through the Balance singleton to decide
    /// whether to load and save their version-2 fields.
    /// </summary>
    public int ReadVersion { get; set; }

    public LocationsDataContainer LocationsDataContainer
    {
        get
        {
            return _locationsDataContainer;
        }
    }


    /// <summary>
    /// True from the first queued LoadFromDatabase until OnLoadingDataFromServerComplited resets
    /// it.
    /// </summary>
    public bool IsLoadingDataStarted { get; private set; }
}
