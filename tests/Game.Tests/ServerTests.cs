/*
 * Each test starts a loopback HTTP server whose answers come from a callback, points the game at
 * it through GAME_UPDATE_SERVER_URL or GAME_CLOUD_SERVER_URL, starts the update loader or the
 * cloud helper, and pumps game frames until a condition holds. The server records every path it is
 * asked for, so tests can check which requests were made and in what order. Temporary served
 * folders are kept in a shared list, and Dispose deletes them and clears both environment
 * variables after each test. Each environment variable has to be set before the loader or helper
 * call that is meant to use it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Game.Tests;
using UnityEngine;
using Xunit;

/// <summary>
/// The update download (ZumaLoadManager) and the cloud binder, against servers the tests run on
/// loopback.
/// </summary>
public class ServerTests : IDisposable
{
    /// <summary>
    /// Every folder made by NewFolder is listed here so that Dispose can delete it recursively.
    /// </summary>
    readonly List<string> _folders = new List<string>();

    public void Dispose()
    {
        // Clearing both URLs matters because the binder test expects no cloud server to be set
        // when it starts.
        Environment.SetEnvironmentVariable("GAME_UPDATE_SERVER_URL", null);
        Environment.SetEnvironmentVariable("GAME_CLOUD_SERVER_URL", null);
        _folders.ForEach(folder => Directory.Delete(folder, true));
    }

    [Fact]
    public void DownloadWritesTheListedFilesThenFetchesOnlyChangedOnes()
    {
        string dataPath = TestGame.Fresh();
        string served = ServedAAndB();
        using (var server = new LoopbackServer((path, body) => ServeFile(served, path)))
        {
            Environment.SetEnvironmentVariable("GAME_UPDATE_SERVER_URL", server.Url);
            LaunchedLoader().DownLoadData();
            // The downloads run in real time rather than in frames, so each frame of the wait
            // sleeps for a moment first; ReadLocal returns null until the file exists, and until
            // then the comparison stays false.
            Xunit.Assert.True(TestGame.RunUntil(InRealTime(() => ReadLocal(dataPath, "a.txt") == "a1" && ReadLocal(dataPath, "b.txt") == "b1"), 3000));
            // The version list is fetched first, then each listed file in the list's order.
            Xunit.Assert.Equal(new[] { "/version.txt", "/a.txt", "/b.txt" }, server.Paths());

            // The next launch: only the entry whose version changed is fetched again.
            File.WriteAllText(Path.Combine(served, "version.txt"), "{\"a\":{\"Filename\":\"a.txt\",\"Version\":2},\"b\":{\"Filename\":\"b.txt\",\"Version\":1}}");
            File.WriteAllText(Path.Combine(served, "a.txt"), "a2");
            File.WriteAllText(Path.Combine(served, "b.txt"), "b2");
            server.Clear();
            EngineLoop.Reset();
            LaunchedLoader().DownLoadData();
            Xunit.Assert.True(TestGame.RunUntil(InRealTime(() => ReadLocal(dataPath, "a.txt") == "a2"), 3000));
            // The condition is never true: this just lets about 30 frames of real time pass, so
            // that a late request for b.txt would be recorded before the paths are checked.
            TestGame.RunUntil(InRealTime(() => false), 30);
            Xunit.Assert.Equal(new[] { "/version.txt", "/a.txt" }, server.Paths());
            Xunit.Assert.Equal("b1", ReadLocal(dataPath, "b.txt"));
        }
    }

    [Fact]
    public void FailedDownloadStopsTheQueueAndGoesOnWithoutIt()
    {
        string dataPath = TestGame.Fresh();
        string served = NewFolder();
        // The server has no missing.txt, so the first listed file gets a 404 response.
        File.WriteAllText(Path.Combine(served, "version.txt"), "{\"a\":{\"Filename\":\"missing.txt\",\"Version\":1},\"b\":{\"Filename\":\"b.txt\",\"Version\":1}}");
        File.WriteAllText(Path.Combine(served, "b.txt"), "b1");
        using (var server = new LoopbackServer((path, body) => ServeFile(served, path)))
        {
            Environment.SetEnvironmentVariable("GAME_UPDATE_SERVER_URL", server.Url);
            ZumaLoadManager loader = LaunchedLoader();
            loader.DownLoadData();
            Xunit.Assert.True(TestGame.RunUntil(InRealTime(() => loader.currentLoadFileNum == 1), 3000));
            TestGame.RunUntil(InRealTime(() => false), 30);

            // processData(true): the failed file counts as handled and nothing after it is fetched;
            // the version list goes, so the next launch fetches every file again.
            Xunit.Assert.Equal(new[] { "/version.txt", "/missing.txt" }, server.Paths());
            Xunit.Assert.False(File.Exists(Path.Combine(dataPath, "missing.txt")));
            Xunit.Assert.False(File.Exists(Path.Combine(dataPath, "b.txt")));
            Xunit.Assert.False(File.Exists(Path.Combine(dataPath, "version.txt")));
        }
    }

    /// <summary>A download started at launch: the game's data loads once the last listed file is here.</summary>
    [Fact]
    public void TheLaunchWaitsForEveryListedFile()
    {
        string dataPath = TestGame.Fresh();
        string served = ServedAAndB();
        using (var server = new LoopbackServer((path, body) =>
        {
            // b.txt is held back by 200 ms so that it arrives last; the game can only be
            // initialized before that if it did not wait for it.
            Thread.Sleep(path == "/b.txt" ? 200 : 0);
            return ServeFile(served, path);
        }))
        {
            Environment.SetEnvironmentVariable("GAME_UPDATE_SERVER_URL", server.Url);
            ZumaLoadManager.Instance().DownLoadData();
            Xunit.Assert.True(TestGame.RunUntil(InRealTime(() => SingletonGameObject<GameManager>.IsInitialized), 3000));

            Xunit.Assert.Equal("b1", ReadLocal(dataPath, "b.txt"));
        }
    }

    [Fact]
    public void BinderHandsTheRowsOfATableToTheCallback()
    {
        TestGame.Fresh();
        string requestBody = null;
        using (var server = new LoopbackServer((path, body) =>
        {
            requestBody = body;
            // Each playerSaveData value is a JSON array of numbers, and the callback gets it as
            // bytes: "[1,2,3]" becomes {1, 2, 3} and "[250]" becomes {250}.
            return (200, "{\"rows\":[{\"playerId\":\"p1\",\"playerSaveData\":\"[1,2,3]\"},{\"playerId\":\"p2\",\"playerSaveData\":\"[250]\"}]}");
        }))
        {
            var owner = new GameObject("owner").AddComponent<CoroutineOwner>();
            Dictionary<string, byte[]> profiles = null;
            bool? success = null;
            // No server set: the request fails without being sent.
            new ParseCloudGameServerHelper(owner).GetUsersProfilesBytes(new List<string> { "p1" }, (isSuccess, result) => success = isSuccess);
            Xunit.Assert.True(TestGame.RunUntil(InRealTime(() => success.HasValue), 3000));
            Xunit.Assert.False(success);
            Xunit.Assert.Empty(server.Paths());

            success = null;
            Environment.SetEnvironmentVariable("GAME_CLOUD_SERVER_URL", server.Url);
            new ParseCloudGameServerHelper(owner).GetUsersProfilesBytes(new List<string> { "p1", "p2" }, (isSuccess, result) =>
            {
                success = isSuccess;
                profiles = result;
            });
            Xunit.Assert.True(TestGame.RunUntil(InRealTime(() => success.HasValue), 3000));

            Xunit.Assert.True(success);
            Xunit.Assert.Equal(new byte[] { 1, 2, 3 }, profiles["p1"]);
            Xunit.Assert.Equal(new byte[] { 250 }, profiles["p2"]);
            // Both keys travel in a single request to /get, and the request body names the table,
            // the key column and the data column.
            Xunit.Assert.Equal(new[] { "/get" }, server.Paths());
            JsonElement request = JsonDocument.Parse(requestBody).RootElement;
            Xunit.Assert.Equal("Profile", request.GetProperty("tableName").GetString());
            Xunit.Assert.Equal("playerId", request.GetProperty("keyColumnName").GetString());
            Xunit.Assert.Equal("playerSaveData", request.GetProperty("dataColumnName").GetString());
            Xunit.Assert.Equal(new[] { "p1", "p2" }, request.GetProperty("keyValue").EnumerateArray().Select(key => key.GetString()));
        }
    }

    /// <summary>
    /// A scan whose second page fails, then one of exactly 1000 rows: the second scan starts at row
    /// 0 again and ends with its rows when the next page is empty.
    /// </summary>
    [Fact]
    public void EveryScanOfThePlayersStartsAtTheFirstRow()
    {
        TestGame.Fresh();
        // The page holds exactly 1000 rows, f0/o0 through f999/o999.
        string page = "{\"rows\":[" + string.Join(",", Enumerable.Range(0, 1000).Select(i => "{\"facebookId\":\"f" + i + "\",\"objectId\":\"o" + i + "\"}")) + "]}";
        // Answers are handed out in arrival order: the first scan gets a full page and then a 500
        // error, and the second scan gets a full page and then an empty one.
        var answers = new Queue<(int, string)>(new[] { (200, page), (500, ""), (200, page), (200, "{\"rows\":[]}") });
        var skips = new ConcurrentQueue<int>();
        using (var server = new LoopbackServer((path, body) =>
        {
            // The skip value from each request body is recorded so that the paging offsets can be
            // checked afterwards.
            skips.Enqueue(JsonDocument.Parse(body).RootElement.GetProperty("skip").GetInt32());
            return answers.Dequeue();
        }))
        {
            Environment.SetEnvironmentVariable("GAME_CLOUD_SERVER_URL", server.Url);
            var helper = new ParseCloudGameServerHelper(new GameObject("owner").AddComponent<CoroutineOwner>());
            var results = new List<Dictionary<string, string>>();
            helper.GetAllUsersIDs((isSuccess, ids) => results.Add(ids));
            Xunit.Assert.True(TestGame.RunUntil(InRealTime(() => results.Count == 1), 3000));
            helper.GetAllUsersIDs((isSuccess, ids) => results.Add(ids));
            Xunit.Assert.True(TestGame.RunUntil(InRealTime(() => results.Count == 2), 3000));

            // The second scan's skip values go 0 then 1000, so it starts again from row 0 and does
            // not carry on from the first scan's offset.
            Xunit.Assert.Equal(new[] { 0, 1000, 0, 1000 }, skips.ToArray());
            // When a scan fails, the callback gets null rather than the rows gathered so far.
            Xunit.Assert.Null(results[0]);
            Xunit.Assert.Equal(1000, results[1].Count);
        }
    }

    /// <summary>
    /// This empty component is added to a new GameObject and passed to each
    /// ParseCloudGameServerHelper the tests build.
    /// </summary>
    public class CoroutineOwner : MonoBehaviour
    {
    }

    /// <summary>
    /// The loader once the game has launched, as GameLauncher.Start has it: processData(true), then
    /// its Update runs the launch (whatever the launch still lacks here only logs), which is done
    /// once, so the downloads run on their own.
    /// </summary>
    static ZumaLoadManager LaunchedLoader()
    {
        ZumaLoadManager loader = ZumaLoadManager.Instance();
        loader.processData(true);
        // Running 12 frames lets the loader's Update run the launch step before the test starts
        // its own download.
        TestGame.Frames(12);
        return loader;
    }

    /// <summary>A served folder listing a.txt and b.txt, both at version 1.</summary>
    string ServedAAndB()
    {
        string served = NewFolder();
        File.WriteAllText(Path.Combine(served, "version.txt"), "{\"a\":{\"Filename\":\"a.txt\",\"Version\":1},\"b\":{\"Filename\":\"b.txt\",\"Version\":1}}");
        File.WriteAllText(Path.Combine(served, "a.txt"), "a1");
        File.WriteAllText(Path.Combine(served, "b.txt"), "b1");
        return served;
    }

    string NewFolder()
    {
        // The "N" format gives 32 hex digits with no hyphens, so every test gets its own folder
        // name.
        string path = Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        _folders.Add(path);
        return path;
    }

    static string ReadLocal(string dataPath, string name)
    {
        string path = Path.Combine(dataPath, name);
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    static (int, string) ServeFile(string folder, string path)
    {
        // The leading slash is removed because Path.Combine would otherwise treat "/a.txt" as
        // rooted and drop the folder from the path.
        string file = Path.Combine(folder, path.TrimStart('/'));
        return File.Exists(file) ? (200, File.ReadAllText(file)) : (404, "");
    }

    /// <summary>The condition, asked a millisecond later each frame: the server answers in real time, not in frames.</summary>
    static Func<bool> InRealTime(Func<bool> condition)
    {
        return () =>
        {
            // Sleeping 1 ms on each check gives the server thread real time to answer between
            // frames.
            Thread.Sleep(1);
            return condition();
        };
    }

    /// <summary>An HTTP server on 127.0.0.1 and a free port; it records the paths asked.</summary>
    sealed class LoopbackServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly ConcurrentQueue<string> _paths = new ConcurrentQueue<string>();

        public LoopbackServer(Func<string, string, (int, string)> answer)
        {
            // Binding to port 0 lets the OS pick a free port; the probe is then stopped so that
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            // HttpListener only accepts prefixes that end with "/", which Url does.
            _listener.Prefixes.Add(Url);
            _listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    // Once Dispose closes the listener, GetContextAsync throws, and that ends the
                    // loop.
                    try { context = await _listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    // The body is read before the callback runs, so the callback gets the full
                    // request text.
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    _paths.Enqueue(context.Request.Url.AbsolutePath);
                    (int status, string text) = answer(context.Request.Url.AbsolutePath, body);
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    context.Response.StatusCode = status;
                    // Closing the response is what sends it, with the status code and body set
                    // above.
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public string Url { get; }

        /// <summary>
        /// A copy of the paths in the order they arrived, taken now; requests made later do not
        /// change it.
        /// </summary>
        public string[] Paths() { return _paths.ToArray(); }

        public void Clear() { _paths.Clear(); }

        public void Dispose() { _listener.Close(); }
    }
}
