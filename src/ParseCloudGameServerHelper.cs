/*
 * Implements the game-server helper on top of ParseCloudServerBinder. Each public call builds a
 * request hashtable with ConstructDataHashTableForParseServerRequest, starts the binder's
 * coroutine on the MonoBehaviour given to the constructor, and wraps the caller's callback in a
 * lambda that turns the binder's result into typed values. Replies carry JSON text under the
 * "data" key, which is parsed into a dictionary of row values. Most methods report (true, null) or
 * (true, -1) when no hashtable comes back. GetAllUsersIDs keeps paging state in fields shared
 * across its calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public class ParseCloudGameServerHelper : IGameServerHelper
{
    private const string playerIDColumnName = "playerId";

    /// <summary>
    /// Paging offset shared across GetAllUsersIDs calls. It is reset to 0 whenever a scan ends (a
    /// short page, no data or a failure), so two overlapping GetAllUsersIDs runs would disturb each
    /// other's offsets.
    /// </summary>
    private int _skipRecords = 0;
    /// <summary>
    /// Rows gathered across the pages of one GetAllUsersIDs scan; a new dictionary is created only
    /// when a page at offset 0 arrives, and callers receive this same instance.
    /// </summary>
    private Dictionary<string, string> _resultDictionary;

    /// <summary>
    /// Coroutines stop if this MonoBehaviour is destroyed or its GameObject is deactivated, and the
    /// wrapped callbacks are then never called.
    /// </summary>
    private MonoBehaviour _monobehavior;

    public ParseCloudGameServerHelper(MonoBehaviour monobehavior)
    {
        _monobehavior = monobehavior;
        ServerBinder = new ParseCloudServerBinder();
    }

    /// <summary>
    /// The Conditional attribute removes calls to Log from builds where
    /// DEBUG_PARSE_CLOUD_GAME_SERVER is not defined.
    /// </summary>
    [Conditional("DEBUG_PARSE_CLOUD_GAME_SERVER")]
    private void Log(string message)
    {
        UnityEngine.Debug.Log("ParseCloudGameServer " + message);
    }

    #region IGameServerHelper
    
    public IServerBinder ServerBinder { get; private set; }

    public void CheckeExistenceProfileData(string playerID, Action<bool, DateTime?> callback)
    {
        Action<bool, Hashtable, string> callbackWrapper = (isSuccess, dataHashTable, dataVersion) =>
        {
            // Both a failure and an empty reply report false, unlike the other methods, which
            // report true when no hashtable comes back.
            if (!isSuccess || dataHashTable == null)
            {
                callback.SafeInvoke(false, null);
            }
            else
            {
                // The parsed data must hold a key equal to playerID or the indexer throws; its
                // text is then parsed by Convert.ToDateTime using the current culture.
                var serverData = dataHashTable["data"].ToString();
                var resultData = serverData.DictionaryFromJson().ToDictionary();
                var lastTimeUpdate = Convert.ToDateTime(resultData[playerID].ToString());

                callback.SafeInvoke(true, lastTimeUpdate);
            }
        };

        var requestData = ParseCloudServerBinder.ConstructDataHashTableForParseServerRequest(playerIDColumnName, playerID, string.Empty, "Profile", "updateAt", false, string.Empty);
        _monobehavior.StartCoroutine(ServerBinder.GetDataFromDatabase(requestData, callbackWrapper));
    }

    public void GetUsersIDsByFacebookIDsAsync(List<string> facebookIDs, Action<bool, Dictionary<string, string>> callback = null)
    {
        Action<bool, Hashtable, string> callbackWrapper = (isSuccess, dataHashTable, dataVersion) =>
        {
            // Both id lookups share OnGetedIdsCallback, and the data version argument is ignored.
            OnGetedIdsCallback(isSuccess, dataHashTable, callback);
        };

        var requestData = ParseCloudServerBinder.ConstructDataHashTableForParseServerRequest("facebookId", facebookIDs, string.Empty, "Player", "objectId", false, string.Empty);
        _monobehavior.StartCoroutine(ServerBinder.GetDataFromDatabase(requestData, callbackWrapper));
    }

    public void GetAllUsersIDs(Action<bool, Dictionary<string, string>> callback = null)
    {
        // A failed request gives (false, null). A success with no data gives (true, null) on the
        // first page and the pages before it on a later one. Either ends the scan, so the offset
        // is cleared first and the next scan starts again from row 0.
        Action<bool, Hashtable> callbackWrapper = (isSuccess, dataHashTable) =>
        {
            if (isSuccess == false)
            {
                _skipRecords = 0;
                callback.SafeInvoke(false, null);
                return;
            }

            if (dataHashTable == null)
            {
                bool isLaterPage = _skipRecords != 0;
                _skipRecords = 0;
                callback.SafeInvoke(true, isLaterPage ? _resultDictionary : null);
                return;
            }

            var dataString = dataHashTable["data"].ToString();
            var data = dataString.DictionaryFromJson().ToDictionary();

            if (_skipRecords == 0)
            {
                _resultDictionary = new Dictionary<string, string>();
            }

            // Assigning through the indexer lets a key seen on an earlier page be overwritten
            // instead of throwing.
            foreach (var key in data.Keys)
            {
                _resultDictionary[key] = data[key].ToString();
            }

            // A page of exactly 1000 rows means more may follow, so the offset moves on and
            // GetAllUsersIDs sends the next request. If the binder returns pages of 1000, then
            // 2350 rows come back as pages of 1000, 1000 and 350 at offsets 0, 1000 and 2000, and
            // the third page ends the scan with 2350 entries.
            if (data.Keys.Count == 1000)
            {
                _skipRecords+=1000;
                GetAllUsersIDs(callback);
            }
            else
            {
                _skipRecords = 0;
                callback.SafeInvoke(true, _resultDictionary);
            }
        };

        var requestData = ParseCloudServerBinder.ConstructDataHashTableForParseServerRequest("facebookId", string.Empty, string.Empty, "Player", "objectId", false, string.Empty);
        // The current offset is passed in, so the recursive call above reads the offset that was
        // already raised.
        _monobehavior.StartCoroutine(ServerBinder.GetAllTableData(requestData, callbackWrapper, _skipRecords));
    }

    public void GetFacebookIDsByUsersIDsAsync(List<string> usersIDs, Action<bool, Dictionary<string, string>> callback = null)
    {
        Action<bool, Hashtable, string> callbackWrapper = (isSuccess, dataHashTable, dataVersion) =>
        {
            OnGetedIdsCallback(isSuccess, dataHashTable, callback);
        };

        var requestData = ParseCloudServerBinder.ConstructDataHashTableForParseServerRequest("objectId", usersIDs, string.Empty, "Player", "facebookId", false, string.Empty);
        _monobehavior.StartCoroutine(ServerBinder.GetDataFromDatabase(requestData, callbackWrapper));
    }

    public void GetUsersProfilesBytes(List<string> usersIDs, Action<bool, Dictionary<string, byte[]>> callback = null)
    {
        Action<bool, Hashtable, string> callbackWrapper = (isSuccess, dataHashTable, dataVersion) =>
        {
            if (isSuccess == false)
            {
                callback.SafeInvoke(false, null);
                return;
            }

            if (dataHashTable == null)
            {
                callback.SafeInvoke(true, null);
                return;
            }

            var dataString = dataHashTable["data"].ToString();
            var data = dataString.DictionaryFromJson().ToDictionary();

            var result = new Dictionary<string, byte[]>();
            foreach (var key in data.Keys)
            {
                // Each value's text goes through ListFromJson and ToByteArray to give the bytes
                // stored under that key.
                result[key] = data[key].ToString().ListFromJson().ToByteArray();
            }

            callback.SafeInvoke(true, result);
        };

        var requestData = ParseCloudServerBinder.ConstructDataHashTableForParseServerRequest(playerIDColumnName, usersIDs, string.Empty, "Profile", "playerSaveData", false, string.Empty);
        _monobehavior.StartCoroutine(ServerBinder.GetDataFromDatabase(requestData, callbackWrapper));
    }

    public void GetActualBalanceVersion(Action<bool, int> callback = null)
    {
        Action<bool, Hashtable> callbackWrapper = (isSuccess, dataHashTable) =>
        {

            if (isSuccess == false)
            {
                // Failure also reports -1, so callers must check the flag to tell a failure apart
                // from no data.
                callback.SafeInvoke(false, -1);
                return;
            }

            if (dataHashTable == null)
            {
                callback.SafeInvoke(true, -1);
                return;
            }

            var dataString = dataHashTable["data"].ToString();
            var data = dataString.DictionaryFromJson().ToDictionary();

            // Stays -1 when the reply has no rows; with several rows the last key enumerated wins.
            // Convert.ToInt32 throws on text that is not an integer, and "7" gives 7.
            int version = -1;
            foreach (var key in data.Keys)
            {
                version = Convert.ToInt32(data[key].ToString());
            }

            callback.SafeInvoke(true, version);
        };

        var requestData = ParseCloudServerBinder.ConstructDataHashTableForParseServerRequest("objectId", string.Empty, string.Empty, "BalanceSettings", "ActualVersion", false, string.Empty);
        _monobehavior.StartCoroutine(ServerBinder.GetAllTableData(requestData, callbackWrapper, 0));
    }

    public void GetLocationsDataBalanceData(string actualVersion, Action<bool, string> callback = null)
    {
        Action<bool, Hashtable, string> callbackWrapper = (isSuccess, dataHashTable, dataVersion) =>
        {
            if (isSuccess == false)
            {
                callback.SafeInvoke(false, null);
                return;
            }

            if (dataHashTable == null)
            {
                callback.SafeInvoke(true, null);
                return;
            }

            var dataString = dataHashTable["data"].ToString();
            var data = dataString.DictionaryFromJson().ToDictionary();

            // Same last-row rule as GetActualBalanceVersion, giving null when the reply holds no
            // rows.
            string result = null;
            foreach (var key in data.Keys)
            {
                result = data[key].ToString();
            }

            callback.SafeInvoke(true, result);
        };

        var requestData = ParseCloudServerBinder.ConstructDataHashTableForParseServerRequest("dataVersion", actualVersion, string.Empty, "ActualBalance", "LocationsData", true, "LocationsBalance");
        _monobehavior.StartCoroutine(ServerBinder.GetDataFromDatabase(requestData, callbackWrapper));
    }

    #endregion

    /// <summary>
    /// Turns an id lookup reply into a string-to-string map by calling ToString on each value; a
    /// failure gives (false, null) and a missing hashtable gives (true, null).
    /// </summary>
    private void OnGetedIdsCallback(bool isSuccess, Hashtable dataHashTable, Action<bool, Dictionary<string, string>> callback = null)
    {
        if (isSuccess == false)
        {
            callback.SafeInvoke(false, null);
            return;
        }

        if (dataHashTable == null)
        {
            callback.SafeInvoke(true, null);
            return;
        }

        var dataString = dataHashTable["data"].ToString();
        var parsedData = dataString.DictionaryFromJson().ToDictionary();

        var result = new Dictionary<string, string>();
        foreach (var key in parsedData.Keys)
        {
            result[key] = parsedData[key].ToString();
        }

        callback.SafeInvoke(true, result);
    }
    
    public void GetShopData(Action<string, string> callBack = null)
    {
    }
}
