using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Binder of the game's cloud database. Each request table is posted as JSON to the server whose
/// address is in the GAME_CLOUD_SERVER_URL environment variable: "get" (rows where keyColumnName
/// matches keyValue, one value or a list), "getAll" (every row, paged by skip and limit) and
/// "update" (writes data into dataColumnName of the row of keyValue). "get" and "getAll" answer
/// {"rows": [{column: value, ...}, ...]}; "update" answers {"isNewEntry": bool, "updateAt": date}.
/// With no server set, every request fails at once.
/// </summary>
public class ParseCloudServerBinder : IServerBinder
{
    private const string ServerUrlVariable = "GAME_CLOUD_SERVER_URL";
    private const int PageSize = 1000;

    public static Hashtable ConstructDataHashTableForParseServerRequest(string keyColumnName, object keyValue, string data, string tableName, string dataColumnName, bool isFile, string fileName)
    {
        return new Hashtable
        {
            { "keyColumnName", keyColumnName },
            { "keyValue", keyValue },
            { "data", data },
            { "tableName", tableName },
            { "dataColumnName", dataColumnName },
            { "isFile", isFile },
            { "fileName", fileName }
        };
    }

    /// <summary>
    /// The callback gets whether the row was written, whether it was new, and its update time.
    /// </summary>
    public IEnumerator UpdateDataInDatabase(Hashtable infoHashTable, string version, Action<bool, bool, DateTime?> callback)
    {
        var request = new Hashtable(infoHashTable);
        request["version"] = version;
        WWW www = Post("update", request);
        yield return www;

        JsonData answer = ReadAnswer(www);
        if (answer == null || !answer.ContainsKey("isNewEntry") || !answer.ContainsKey("updateAt"))
        {
            callback.SafeInvoke(false, false, null);
            yield break;
        }
        callback.SafeInvoke(true, (bool)answer["isNewEntry"], Convert.ToDateTime(answer["updateAt"].ToString()));
    }

    /// <summary>
    /// The callback gets the found rows as {"data": JSON text of keyValue to data column} (null when
    /// no row is found) and the version the last row was written with. For a file column (isFile)
    /// the server answers the file's text.
    /// </summary>
    public IEnumerator GetDataFromDatabase(Hashtable infoHashTable, Action<bool, Hashtable, string> callback)
    {
        WWW www = Post("get", infoHashTable);
        yield return www;

        JsonData rows = ReadRows(ReadAnswer(www));
        if (rows == null)
        {
            callback.SafeInvoke(false, null, null);
            yield break;
        }

        string dataVersion = null;
        foreach (JsonData row in rows)
        {
            dataVersion = row.ContainsKey("version") ? row["version"].ToString() : dataVersion;
        }
        callback.SafeInvoke(true, ToDataHashTable(rows, infoHashTable), dataVersion);
    }

    /// <summary>
    /// One page of PageSize rows from skipRecords on, as GetDataFromDatabase hands them.
    /// </summary>
    public IEnumerator GetAllTableData(Hashtable infoHashTable, Action<bool, Hashtable> callback, int skipRecords = 0)
    {
        var request = new Hashtable(infoHashTable);
        request["skip"] = skipRecords;
        request["limit"] = PageSize;
        WWW www = Post("getAll", request);
        yield return www;

        JsonData rows = ReadRows(ReadAnswer(www));
        if (rows == null)
        {
            callback.SafeInvoke(false, null);
            yield break;
        }
        callback.SafeInvoke(true, ToDataHashTable(rows, infoHashTable));
    }

    /// <summary>
    /// Hands on the answer's text, or null when the request failed.
    /// </summary>
    public IEnumerator SendRequest(WWW www, Action<string> callBack = null)
    {
        yield return www;

        callBack.SafeInvoke(www.error == null ? www.text : null);
    }

    /// <summary>
    /// Null when no server is set.
    /// </summary>
    private static WWW Post(string action, Hashtable request)
    {
        string serverUrl = Environment.GetEnvironmentVariable(ServerUrlVariable);
        if (string.IsNullOrEmpty(serverUrl))
        {
            return null;
        }

        var headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
        return new WWW(serverUrl.TrimEnd('/') + "/" + action, Encoding.UTF8.GetBytes(JsonMapper.ToJson(request)), headers);
    }

    /// <summary>
    /// The answer's JSON object, or null when there was no request, it failed or the answer is no
    /// JSON object.
    /// </summary>
    private static JsonData ReadAnswer(WWW www)
    {
        if (www == null)
        {
            return null;
        }

        string text = www.error == null ? www.text : null;
        www.Dispose();
        try
        {
            JsonData answer = text != null ? JsonMapper.ToObject(text) : null;
            return answer != null && answer.IsObject ? answer : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static JsonData ReadRows(JsonData answer)
    {
        return answer != null && answer.ContainsKey("rows") && answer["rows"] != null && answer["rows"].IsArray ? answer["rows"] : null;
    }

    /// <summary>
    /// Rows lacking the key or the data column are left out; null when none is left.
    /// </summary>
    private static Hashtable ToDataHashTable(JsonData rows, Hashtable infoHashTable)
    {
        string keyColumnName = infoHashTable["keyColumnName"].ToString();
        string dataColumnName = infoHashTable["dataColumnName"].ToString();
        var data = new JsonData();
        data.SetJsonType(JsonType.Object);
        foreach (JsonData row in rows)
        {
            if (row.ContainsKey(keyColumnName) && row.ContainsKey(dataColumnName))
            {
                data[row[keyColumnName].ToString()] = row[dataColumnName];
            }
        }

        return data.Count > 0 ? new Hashtable { { "data", data.ToJson() } } : null;
    }
}
