/*
 * Keeps data files under persistentDataPath up to date from a server, then runs the one-time
 * startup initialization. DownLoadData starts LoadVersionFromServer, which compares the server's
 * version list with the saved one. processVersion then queues changed files into _loadList. Update
 * starts one LoadFileFromeServer coroutine at a time, gated by _canLoad. processData performs the
 * initialization exactly once, guarded by countFinish and haveLoad. Update also forces it after a
 * frame timeout so startup never waits forever on the network.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine.UI;
using AssemblyCSharp;

public class ZumaLoadManager : MonoBehaviour
{
	/// <summary>
	/// Read from the environment on every access. Each file URL is this prefix plus the file name
	/// from the version list.
	/// </summary>
	public static string SERVER_URL { get { return System.Environment.GetEnvironmentVariable("GAME_UPDATE_SERVER_URL") ?? string.Empty; } } // ends with "/"
	private static string _versionFileName = "version.txt"; 
	private static GameObject _instance = null;

	/// <summary>
	/// needLoadFileNum counts queued downloads. currentLoadFileNum counts finished attempts,
	/// successful or failed.
	/// </summary>
	public int needLoadFileNum = 0;

	public int currentLoadFileNum = 0;


	public Text updateTxt;
	/*singleton*/
	public static ZumaLoadManager Instance()
	{
		// The first call creates a GameObject carrying this component; later calls return that
		// same component.
		if (null == _instance) 
		{
			_instance = new GameObject("ZumaLoadManager");
			_instance.AddComponent<ZumaLoadManager>();	
			
		}
		
		return _instance.GetComponent<ZumaLoadManager>();
	}
	private List<LoadItem> _loadList = new List<LoadItem>();
	/// <summary>
	/// _canLoad is true only while no download coroutine is running, so at most one file is fetched
	/// at a time.
	/// </summary>
	private bool _canLoad = false;
	private Dictionary<string, object> _preDic = null;
	private bool _loadFinish = false;
	private int downLoadCount = 0;
	private int count = 0;
	public bool countFinish = false;
	public static bool showIntro = false;
	
	/// <summary>
	/// The trailing "/" lets file names be appended directly.
	/// </summary>
	private string GetFilePath()
	{
		return Application.persistentDataPath + "/";
	}
	
	private string GetVersionPath()
	{
		return Application.persistentDataPath + "/" + _versionFileName;
	}

	/// <summary>
	/// Resolves a listed file name to an absolute path inside persistentDataPath. A separator is
	/// appended to the base so the prefix check cannot match a sibling directory such as "datax"
	/// against "data". Example: with base "/p/", "a/b.txt" becomes "/p/a/b.txt" and is accepted.
	/// "../b.txt" resolves outside the base and is rejected. A name resolving to the base itself is
	/// rejected by the length check. Null input and ArgumentException also yield false.
	/// </summary>
	private bool TryGetLocalPath(object fileName, out string localPath)
	{
		localPath = null;
		if (fileName == null)
			return false;
		try
		{
			string basePath = Path.GetFullPath(GetFilePath());
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith("/"))
				basePath += Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName.ToString()));
			if (fullPath.Length <= basePath.Length || !fullPath.StartsWith(basePath, System.StringComparison.Ordinal))
				return false;
			localPath = fullPath;
			return true;
		}
		catch (System.ArgumentException)
		{
			return false;
		}
	}

	void Update()
	{
		// The first 10 frames only count. Any processData call made during them just sets
		// _loadFinish and returns, and the branch below calls it again once counting ends.
		if (count < 10) {
			count += 1;
		} else {
			countFinish = true;
			
			if (_loadFinish) {
				SingletonGameObject<WaitingScreenController>.Instance.HideMelretra ();
				processData ();
			} else {
				SingletonGameObject<WaitingScreenController>.Instance.HideMelretra ();
				
				// While downloads are still running, waits up to 300 further Update calls.
				if (downLoadCount < 300) {
					downLoadCount += 1; //因为写死了，所以5秒内进来都必须下载
					if (_loadFinish) {
						processData ();
					}
				} else if (!haveLoad) {
					// On timeout, pending downloads are stopped. The saved version list is deleted
					// if files remain queued, because it already lists versions those files never
					// received. That makes the next launch download everything.
					StopAllCoroutines ();
					if (_loadList.Count > 0)
						File.Delete(GetVersionPath());
					processData (true);
				} else if (!_loadFinish) {
					processData (true);
				}
			}
		}
		
		// Starts the next queued download once the previous one has released _canLoad.
		if(_canLoad 
		   && _loadList.Count > 0 
		) 
		{
			_canLoad = false;
			StartCoroutine(LoadFileFromeServer(_loadList[0]));
		}
	}
	
	private IEnumerator LoadFileFromeServer(LoadItem item)
	{
		// Polls the request each frame until it completes.
		WWW www = new WWW(item.resUrl);
		while (!www.isDone) {
			yield return www;
		}
		if (www.error == null)
		{
			// Only the head of the queue is removed, matching the _loadList[0] passed in by
			// Update.
			File.WriteAllBytes(item.localUrl, www.bytes);
			_loadList.RemoveAt(0);
			currentLoadFileNum ++;
			if (_loadList.Count == 0)
				processData();
			// Releasing the gate lets Update start the next file. After an error the gate stays
			// closed, so no further downloads start.
			_canLoad = true;
		} else {
			currentLoadFileNum ++;
			// The saved version list names files that are not here, so the next launch fetches all.
			File.Delete(GetVersionPath());
			processData(true);
		}
	}
	
	private void processVersion(string jsonStr)
	{
		
		StopCoroutine(LoadVersionFromServer());
		// The JSON maps a key to an entry holding "Filename" and "Version".
		JsonData jsonDic = LitJson.JsonMapper.ToObject(jsonStr);
		var dic = jsonDic.ToDictionary();
		// With no saved list, every entry whose path passes TryGetLocalPath is queued.
		if(null == _preDic)//全部下载
		{
			foreach(KeyValuePair<string, object> current in dic)
			{
				Dictionary<string, object> loadJson = ( current.Value as JsonData ).ToDictionary();
				string localPath;
				if (!TryGetLocalPath(loadJson["Filename"], out localPath))
					continue;
				LoadItem item = new LoadItem(SERVER_URL + loadJson["Filename"], localPath);
				needLoadFileNum ++;
				_loadList.Add(item);
			}
		}
		else//差异更新
		{
			foreach(KeyValuePair<string, object> current in dic)
			{
				Dictionary<string, object> loadJson = ( current.Value as JsonData ).ToDictionary();
				string fileName = loadJson["Filename"].ToString();

				// Otherwise a file is queued when its key is new or its integer Version differs.
				// Example: saved {a:1, b:2} and server {a:1, b:3, c:1} queue b and c. Entries
				// rejected by TryGetLocalPath are skipped without counting.
				if(!_preDic.ContainsKey(current.Key))
				{
					_preDic.Add(current.Key, current.Value);
					string localPath;
					if (TryGetLocalPath(loadJson["Filename"], out localPath))
					{
						needLoadFileNum ++;
						LoadItem item = new LoadItem(SERVER_URL + loadJson["Filename"], localPath);
						_loadList.Add(item);
					}
				}
				else
				{
					Dictionary<string, object> preLoad = (_preDic[current.Key] as JsonData).ToDictionary();
					string localPath;
					if(int.Parse(preLoad["Version"].ToString()) != int.Parse(loadJson["Version"].ToString())
					   && TryGetLocalPath(loadJson["Filename"], out localPath))
					{
						needLoadFileNum ++;
						LoadItem item = new LoadItem(SERVER_URL + loadJson["Filename"], localPath);
						_loadList.Add(item);
					}
				}
			}
		}
		_canLoad = true;
		// When nothing needs downloading, loading is complete immediately.
		if(needLoadFileNum == 0){
			_loadFinish = true;
			processData();
		}
	}
	private IEnumerator LoadVersionFromServer()
	{
		// The old list must be parsed before the download overwrites the same file. Otherwise the
		// comparison would always find no changes.
		if (File.Exists(GetVersionPath()))
		{
			string version = File.ReadAllText(GetVersionPath());
			_preDic = LitJson.JsonMapper.ToObject(version).ToDictionary();
		}
		
		
		WWW www = new WWW(SERVER_URL + _versionFileName);
		while (!www.isDone) {
			yield return www;
		}
		if (www.error == null)
		{
			// The new list is saved before any file arrives. This is why the failure paths delete
			// it.
			File.WriteAllBytes(GetVersionPath(), www.bytes);
			processVersion(www.text);
		}
		else
		{
			
			// If the version list cannot be fetched, the app continues with the files already on
			// disk.
			processData(true);
		}
	}
	
	public void DownLoadData()
	{
		StartCoroutine(LoadVersionFromServer());
	}
	
	bool haveLoad = false;
	public void processData(bool isForceEnter = false)
	{
		// _loadFinish is set even when returning early, so Update can make the deferred call
		// later.
		_loadFinish = true;
			
		if(!countFinish)
			return;
		
		if(haveLoad)
			return;
		
		// haveLoad makes every path after this point run only once, whichever of Update,
		// processVersion or the download coroutine calls it first.
		haveLoad = true;
		Singleton<ExtraRewardManager>.Instance.InitReward();
		Singleton<ExtraRewardManager>.Instance.InitComicReward();
		SingletonGameObject<Balance>.Instance.Load();

		Profile profile = SingletonGameObject<Profile>.Instance;
		// A failed profile load is only logged, and startup continues with whatever state Profile
		// holds.
		if (!profile.Load())
		{
			Assert.Log("Profile info havn't been loaded!");
		}
		
		if (profile.GameDataContainer.IsFirstGameLaunch)
		{
			profile.GameDataContainer.FirstGameLaunchDate = System.DateTime.Now;
		}

		// A missing key reads as 0, so showIntro is true only on the first run.
		if (PlayerPrefs.GetInt("FirstLaunch") == 0)
		{
			showIntro = true;
			PlayerPrefs.SetInt("FirstLaunch", 1);
		}
		else
		{
			showIntro = false;
		}

		Singleton<EventsTrackersManager>.Instance.CallGameLaunchedEvent();
		SingletonGameObject<GameManager>.InitInstance();
		
		Input.multiTouchEnabled = false;
		Singleton<AudioControllerDalrivio>.InitInstance();
		Singleton<NotificationManager>.InitInstance();
		// For preloading Cache only
		Singleton<ShopCache>.Instance.EventShopCacheLoaded += GameLauncher.OnShopCacheLoaded;
		Singleton<ShopCache>.Instance.LoadShopData();
		
		// Persists the launch date and other changes made above.
		SingletonGameObject<Profile>.Instance.Save();
	}
}

/// <summary>
/// Pairs a download URL with the absolute local path already checked by TryGetLocalPath.
/// </summary>
internal class LoadItem
{
	public string resUrl;
	
	public string localUrl;
	
	public LoadItem(string res, string local)
	{
		resUrl = res;
		localUrl = local;
	}
}
