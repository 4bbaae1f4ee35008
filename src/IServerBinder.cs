using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sends the requests the game server helpers build; each method is a coroutine that hands the
/// answer to its callback.
/// </summary>
public interface IServerBinder
{
    IEnumerator UpdateDataInDatabase(Hashtable infoHashTable, string version, Action<bool, bool, DateTime?> callback);

    IEnumerator GetDataFromDatabase(Hashtable infoHashTable, Action<bool, Hashtable, string> callback);

    IEnumerator GetAllTableData(Hashtable infoHashTable, Action<bool, Hashtable> callback, int skipRecords = 0);

    IEnumerator SendRequest(WWW www, Action<string> callBack = null);
}
