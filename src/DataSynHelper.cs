/*
 * Synchronises the user Profile with server storage through a chain of callbacks, where each
 * step's result picks the next call. After the session check, the ServerDataManager is asked
 * whether saved data exists. If the server copy is newer than the profile's
 * LastSaveDataToServerTime, it is loaded behind a waiting screen; otherwise the local profile is
 * saved. Callers queue callbacks through TryUpdateUserData, and OnUpdatingDataComplited invokes
 * all of them with the success flag and whether new data was loaded, then clears the queue and the
 * in-progress flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

public class DataSynHelper
{
    private bool _isUpdatingDataStarted = false;
    private ServerDataManager  _serverDataManager;
    private List<Action<bool, bool>> _updatingUserDataCallbackList = new List<Action<bool, bool>>();
    private Profile _userProfile;
    private DateTime _lastDataSavingToServerTime = DateTime.MinValue;

    public DataSynHelper(Profile profile, ServerDataManager serverDataManager)
    {
        _userProfile = profile;
        _serverDataManager = serverDataManager;
    }

    [Conditional("DEBUG_DATA_SYNC_MANAGER")]
    private void Log(string message)
    {
        UnityEngine.Debug.Log("DataSyncManager " + message);
    }

    public void TryUpdateUserData(Action<bool, bool> _callback = null)
    {
        // The profile is saved locally before the callback is queued.
        SingletonGameObject<Profile>.Instance.Save();
        _updatingUserDataCallbackList.Add(_callback);
        if (_isUpdatingDataStarted)
            return;
    }

    private void OnCheckInternetForUpdateUserData(bool isValid)
    {
        if (isValid)
            _isUpdatingDataStarted = true;
        else
        {
            // On failure only the most recently queued callback gets (false, false) and is
            // removed; earlier callbacks stay in the queue.
            _updatingUserDataCallbackList.Last().SafeInvoke(false, false);
            _updatingUserDataCallbackList.Remove(_updatingUserDataCallbackList.Last());
        }
    }

    private void OnFacebookSessionCheckedForReducing(bool isValid)
    {
        // The session result is recorded on the profile before branching on it.
        SingletonGameObject<Profile>.Instance.GameDataContainer.IsFacebookSessionWasActivated = isValid;

        if (isValid)
            _serverDataManager.CheckeExistenceProfileData(OnCheckExistingSavedDataOnServer);
        else
            OnUpdatingDataComplited(false, false);
    }

    private void OnCheckExistingSavedDataOnServer(bool isSuccessfull, DateTime? lastUpdateDataTime)
    {
        if (!isSuccessfull)
        {
            OnUpdatingDataComplited(false, false);
            return;
        }

        // Only a strictly newer server time triggers loading, and a null time leads to saving; for
        // example, server 12:05 against local 12:00 loads, while equal times save.
        if (lastUpdateDataTime.HasValue && lastUpdateDataTime.Value > _userProfile.GameDataContainer.LastSaveDataToServerTime)
        {
            // Kept so OnLoadFromDataBase can store it as the last save time once loading succeeds.
            _lastDataSavingToServerTime = lastUpdateDataTime.HasValue ? lastUpdateDataTime.Value : DateTime.MinValue;
            // Loading is deferred to the waiting screen's activation callback, and
            // OnLoadFromDataBase later reports ItemLoaded to the same screen.
            SingletonGameObject<WaitingScreenController>.Instance.Activate( () => { _userProfile.LoadFromDatabase(OnLoadFromDataBase); }, 1);
        }
        else
            _userProfile.SaveToDatabase(OnDataSaved);
    }

    private void OnDataSaved(bool isSuccessfull, bool isNewEntry,DateTime? lastUptdateDate)
    {
        if (isSuccessfull)
        {
            // A null date is stored as DateTime.MinValue, which any later server time exceeds.
            _userProfile.GameDataContainer.LastSaveDataToServerTime = lastUptdateDate.HasValue ? lastUptdateDate.Value : DateTime.MinValue;
            _userProfile.Save();
        }

        OnUpdatingDataComplited(isSuccessfull, false);
    }

    private void OnLoadFromDataBase(bool isSuccessfull)
    {
        if (isSuccessfull)
        {
            _userProfile.GameDataContainer.LastSaveDataToServerTime = _lastDataSavingToServerTime;
            _userProfile.GameDataContainer.IsFacebookSessionWasActivated = true;
        }
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();
        // isLoadedNewData is passed as true even when loading failed, so callers can tell that a
        // load was attempted.
        OnUpdatingDataComplited(isSuccessfull, true);
    }

    private void OnUpdatingDataComplited(bool isSuccess, bool isLoadedNewData)
    {
        _updatingUserDataCallbackList.ForEach(callback =>
        {
            callback.SafeInvoke(isSuccess, isLoadedNewData);
        });

        _updatingUserDataCallbackList.Clear();
        // The flag is cleared only after every queued callback has run.
        _isUpdatingDataStarted = false;
    }
}
