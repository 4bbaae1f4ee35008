/*
 * Owns the player's saved profile: three storage containers loaded and saved in list order through
 * the StorageHandler base. It can also upload and download the same data to a server database
 * keyed by player ID. Database loads and saves each keep a callback queue and a started flag, so
 * overlapping requests join the one in flight and all receive its single result. A database save
 * waits for any running local file save, then gets the player ID, serializes every container into
 * the database storage and uploads it tagged with the profile version.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Profile : StorageHandler<Profile>
{
    /// <summary>
    /// Every successful storage load raises _actualProfileVersion to this value, and it is sent
    /// with database uploads.
    /// </summary>
    private const int currentProfileVersion = 2;

    private const string playerIDColumnName = "playerId";

    /// <summary>
    /// Serialized switch that decides in Init whether the database storage is created.
    /// </summary>
    [SerializeField]
    private bool _isSavesDataToDatabase;

    private GameSessionDataContainer _gameSessionDataContainer;
    private GameDataContainer _gameDataContainer;
    private ProfileSecondVersionContainer _profileSecondVersionContainer;

    private DatabaseBinaryStorage _dataBaseBinaryStorage;

    private int _actualProfileVersion;

    /// <summary>
    /// Callbacks waiting on the database load or save in flight. Each list is answered with one
    /// result and cleared when its request ends.
    /// </summary>
    private List<Action<bool>> _loadingDataFromDatabaseCallbacksList = new List<Action<bool>>();
    private List<Action<bool, bool, DateTime?>> _onDataSavedToDatabaseComplitedCallbacksList = new List<Action<bool, bool, DateTime?>>();

    [System.Diagnostics.Conditional("DEBUG_PROFILE")]
    protected void Log(string message)
    {
        Debug.Log("Profile " + message);
    }

    protected override void Init()
    {
        base.Init();
        (_storage as BinaryStorage).IsNeedSaveToBackUpFile = true;
        // The order added here is the order LoadFromStorage loads the containers.
        AddContainers();

        _actualProfileVersion = 1;

        IsSavingToDataBaseStarted = false;
        IsLoadingDataStarted = false;

        if (_isSavesDataToDatabase)
        {
            _dataBaseBinaryStorage = new DatabaseBinaryStorage(ServerDataManager.Instance.GameServerHelper.ServerBinder, this);
        }
        Vungle.onAdEndedEvent += onAdEnd;
    }

    protected override void DeInit()
    {
        (_storage as BinaryStorage).IsNeedSaveToBackUpFile = false;
        Save();
        base.DeInit();
    }

    public void ClearBeforFacebookLogout()
    {
        // Gold and a copy of the bonus counts are captured before Reset and written back after it,
        // so they carry over. The copy is a new dictionary, not the session's own.
        int gold = SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold;
        Dictionary<Assets.Scripts.GameLogic.Utils.BonusType, int> bonusesList = new Dictionary<Assets.Scripts.GameLogic.Utils.BonusType, int>();

        foreach (Assets.Scripts.GameLogic.Utils.BonusType key in GameSessionContainer.BonusesList.Keys)
        {
            bonusesList.Add(key, GameSessionContainer.BonusesList[key]);
        }

        Reset();
        GameSessionContainer.Gold = gold;
        GameSessionContainer.BonusesList = bonusesList;

        // Clears the last server save time, then saves the reset profile locally.
        GameDataContainer.LastSaveDataToServerTime = DateTime.MinValue;
        Save();
    }

    public void LoadFromDatabase(Action<bool> callback)
    {
        // The callback is queued even when a load is already running; that load then answers it
        // instead of starting another.
        _loadingDataFromDatabaseCallbacksList.Add(callback);
        if (IsLoadingDataStarted)
        {
            return;
        }
        IsLoadingDataStarted = true;
        ServerDataManager.Instance.RequestPlayerID(OnGetedPayerIDForLoadingDataCallback);
    }

    public void SaveToDatabase(Action<bool, bool, DateTime?> callback = null)
    {
        _onDataSavedToDatabaseComplitedCallbacksList.Add(callback);
        if (IsSavingToDataBaseStarted)
        {
            return;
        }
        IsSavingToDataBaseStarted = true;

        // A local file save in progress finishes first. OnDataSavedToFile continues the upload
        // once EventDataSavedToFile fires.
        if (_isSavingToFileStarted)
        {
            EventDataSavedToFile += OnDataSavedToFile;
            return;
        }

        ServerDataManager.Instance.RequestPlayerID(OnGetedPlayerForSavingDataCallback);
    }

    private void OnGetedPayerIDForLoadingDataCallback(bool isSuccess, string id)
    {
        // Failure goes through the normal completion path, so queued callbacks are still answered
        // and the started flag is cleared.
        if (!isSuccess || id == null)
        {
            OnLoadBytesFromDatabase(false, null, string.Empty);
            return;
        }

        _dataBaseBinaryStorage.LoadBytesFromDatabase(playerIDColumnName, id, "Profile", "playerSaveData", OnLoadBytesFromDatabase);
    }

    protected override bool LoadFromStorage(StorageBase storage)
    {
        // An unavailable storage is replaced by a default profile, which is saved right away, and
        // the caller gets false.
        if (!storage.IsAvaliable)
        {
            Reset();
            Save();
            return false;
        }

        foreach (IStorageDataContainer storageDataContainer in _storageDataContainersList)
        {
            storageDataContainer.Load(storage);
        }
        // An older version is marked current and stored in ProfileSecondVersionContainer, so the
        // next save writes it.
        if (_actualProfileVersion < currentProfileVersion)
        {
            _actualProfileVersion = currentProfileVersion;
        }

        ProfileSecondVersionContainer.ProfileVersion = _actualProfileVersion;

        return true;
    }

    private void OnLoadBytesFromDatabase(bool isSuccess, byte[] bytes, string dataVersion)
    {
        bool _isSuccessfullRestoringData = false;
        if (isSuccess && bytes != null)
        {
            _isSuccessfullRestoringData = TryLoadFromBytes(bytes);
        }
        // Every waiting caller gets the same result. It is false when the request failed, returned
        // no bytes, or TryLoadFromBytes did not succeed.
        _loadingDataFromDatabaseCallbacksList.ForEach(callback => callback.SafeInvoke(_isSuccessfullRestoringData));
        _loadingDataFromDatabaseCallbacksList.Clear();
        IsLoadingDataStarted = false;
    }

    private void OnDataSavedToDatabaseComplited(bool isSuceess, bool isNewEntry, DateTime? updateDate)
    {
        _onDataSavedToDatabaseComplitedCallbacksList.ForEach(callback => callback.SafeInvoke(isSuceess, isNewEntry, updateDate));
        _onDataSavedToDatabaseComplitedCallbacksList.Clear();
        IsSavingToDataBaseStarted = false;
    }

    private void OnDataSavedToFile()
    {
        // Unsubscribes first, so this handler continues the upload only once per wait.
        EventDataSavedToFile -= OnDataSavedToFile;
        ServerDataManager.Instance.RequestPlayerID(OnGetedPlayerForSavingDataCallback);
    }

    private void OnGetedPlayerForSavingDataCallback(bool isSuccess, string id)
    {
        if (!isSuccess || id == null)
        {
            // Without an ID, the save ends with (false, false, null) for every waiting callback.
            OnDataSavedToDatabaseComplited(false, false, null);
            return;
        }

        // The containers are serialized into the database storage before its bytes are uploaded.
        Save(_dataBaseBinaryStorage);
        _dataBaseBinaryStorage.SaveBytesToDatabase(playerIDColumnName, id, "Profile", "playerSaveData", _actualProfileVersion, OnDataSavedToDatabaseComplited);
    }

    public List<IStorageDataContainer> GetContainersListStructure()
    {
        List<IStorageDataContainer> newContainersList = new List<IStorageDataContainer>();
        _storageDataContainersList.ForEach(item =>
        {
            // Builds empty containers of each type except ProfileSecondVersionContainer, in list
            // order.
            if (!(item is ProfileSecondVersionContainer))
            {
                newContainersList.Add(CreateProfileContainerByContainerType(item));
            }
        });

        return newContainersList;
    }

    private void AddContainers()
    {
        _gameSessionDataContainer = new GameSessionDataContainer();
        _storageDataContainersList.Add(_gameSessionDataContainer);

        _gameDataContainer = new GameDataContainer();
        _storageDataContainersList.Add(_gameDataContainer);

        _profileSecondVersionContainer = new ProfileSecondVersionContainer();
        _storageDataContainersList.Add(_profileSecondVersionContainer);
    }

    private void OnDestroy()
    {
        // A first launch records its date, and the game-finished event reports current and lost
        // lives before the base cleanup.
        var gamedata = GetContainer<GameDataContainer>();
        if (gamedata.IsFirstGameLaunch)
        {
            gamedata.FirstGameLaunchDate = DateTime.Now;
        }

        var lifes = GameSessionContainer.CurrentLifesCountDataContainer;
        Singleton<EventsTrackersManager>.Instance.CallGameFinishedEvent(lifes.CurrentLifesCount, lifes.LosedLifes);
        base.OnDestroy();

    }

    private IStorageDataContainer CreateProfileContainerByContainerType(IStorageDataContainer container)
    {
        if (container is GameSessionDataContainer)
        {
            return new GameSessionDataContainer();
        }
        else if (container is GameDataContainer)
        {
            return new GameDataContainer();
        }
        else if (container is ProfileSecondVersionContainer)
        { 
            return new ProfileSecondVersionContainer();
        }

        // Any other type logs an assertion and yields null.
        Assert.Log("Undefined container type! ");
        return null;
    }

    public GameSessionDataContainer GameSessionContainer
    {
        get
        {
            return _gameSessionDataContainer;
        }
    }

    public GameDataContainer GameDataContainer
    {
        get { return _gameDataContainer; }
        set { _gameDataContainer = value; }
    }

    public ProfileSecondVersionContainer ProfileSecondVersionContainer
    {
        get { return _profileSecondVersionContainer; }
        set { _profileSecondVersionContainer = value; }
    }

    public bool IsSavingToDataBaseStarted
    {
        get; private set;
    }

    public bool IsLoadingDataStarted
    {
        get; private set;
    }

    public void onAdEnd()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so without a stored 1 the ad end goes to
        // SKGamehelp.
        if (PlayerPrefs.GetInt("RewardVideo") == 1)
        {
            Singleton<ExtraRewardManager>.Instance.ShowRewardFinishVideo();
        }
        else
        {
            SKGamehelp.endAd();
        }
    }

}
