using System;
using System.Collections;
using UnityEngine;

public class ParseCloudServerBinder : IServerBinder
{
    public static Hashtable ConstructDataHashTableForParseServerRequest(string keyColumnName, object keyValue, string data, string tableName, string dataColumnName, bool isFile, string fileName) { return new Hashtable(); }
    public IEnumerator UpdateDataInDatabase(Hashtable infoHashTable, string version, Action<bool, bool, DateTime?> callback) { yield break; }
    public IEnumerator GetDataFromDatabase(Hashtable infoHashTable, Action<bool, Hashtable, string> callback) { yield break; }
    public IEnumerator GetAllTableData(Hashtable infoHashTable, Action<bool, Hashtable> callback, int skipRecords = 0) { yield break; }
    public IEnumerator SendRequest(WWW www, Action<string> callBack = null) { yield break; }
}
