using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Storage whose bytes live in one database row, reached through the server binder: the row where
/// keyColumnName equals keyValue in tableName, whose dataColumnName holds the bytes as a JSON list
/// of numbers. The requests run as coroutines on the given MonoBehaviour.
/// </summary>
public class DatabaseBinaryStorage : StorageBase
{
    private readonly IServerBinder _serverBinder;
    private readonly MonoBehaviour _coroutinesOwner;

    public DatabaseBinaryStorage(IServerBinder serverBinder, MonoBehaviour coroutinesOwner)
    {
        _serverBinder = serverBinder;
        _coroutinesOwner = coroutinesOwner;
    }

    /// <summary>
    /// The callback gets false and null bytes when the request fails or finds no row.
    /// </summary>
    public void LoadBytesFromDatabase(string keyColumnName, string keyValue, string tableName, string dataColumnName, Action<bool, byte[], string> callback)
    {
        Action<bool, System.Collections.Hashtable, string> onDataGeted = (isSuccess, dataHashTable, dataVersion) =>
        {
            byte[] bytes = null;
            if (isSuccess && dataHashTable != null)
            {
                // The reply maps each found key to its data column.
                var data = dataHashTable["data"].ToString().DictionaryFromJson().ToDictionary();
                foreach (var key in data.Keys)
                {
                    bytes = data[key].ToString().ListFromJson().ToByteArray();
                }
            }
            callback.SafeInvoke(bytes != null, bytes, dataVersion);
        };

        var requestData = ParseCloudServerBinder.ConstructDataHashTableForParseServerRequest(keyColumnName, keyValue, string.Empty, tableName, dataColumnName, false, string.Empty);
        _coroutinesOwner.StartCoroutine(_serverBinder.GetDataFromDatabase(requestData, onDataGeted));
    }

    /// <summary>
    /// Sends the values set on this storage; the third request field carries the data written.
    /// </summary>
    public void SaveBytesToDatabase(string keyColumnName, string keyValue, string tableName, string dataColumnName, int version, Action<bool, bool, DateTime?> callback)
    {
        string bytesJson = "[" + string.Join(",", ToBytes().Select(item => item.ToString()).ToArray()) + "]";

        var requestData = ParseCloudServerBinder.ConstructDataHashTableForParseServerRequest(keyColumnName, keyValue, bytesJson, tableName, dataColumnName, false, string.Empty);
        _coroutinesOwner.StartCoroutine(_serverBinder.UpdateDataInDatabase(requestData, version.ToString(), callback));
    }
}
