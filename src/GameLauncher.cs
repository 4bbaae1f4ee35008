/*
 * Starts the app. Awake raises the waiting screen with its spinner hidden. Start initializes
 * plugins, caps the frame rate, creates QualityManager and hands off to ZumaLoadManager.
 * OnShopCacheLoaded is subscribed to ShopCache by ZumaLoadManager.processData, and it is what
 * finally loads the MainMenu scene.
 */
using System.Diagnostics;
using Assets.Scripts.GameLogic.Utils;
using AssemblyCSharp;
using UnityEngine;
using Debug = UnityEngine.Debug;

[System.Serializable]
public class GameLauncher : MonoBehaviour
{
	[SerializeField] private int _targetFrameRate = 60;
		
	/// <summary>
	/// Calls to Log are removed at compile time unless LAUNCHER_DEBUG is defined.
	/// </summary>
	[Conditional("LAUNCHER_DEBUG")]
	private void Log(string message)
	{
		Debug.Log("Launcher " + message);
	}
		
	private void Awake()
	{
		SingletonGameObject<WaitingScreenController>.Instance.Activate(null, 1);
		SingletonGameObject<WaitingScreenController>.Instance.HideSpinner();
	}
	
	private void Start()
	{
		SKGamehelp.initPlugins();
		Application.targetFrameRate = _targetFrameRate;
		
		SingletonGameObject<QualityManager>.InitInstance();
		OnBalanceDataLoaded(false);
		PlayerPrefs.SetInt("DuoMengCallBack", 0);
	}
	
	private void OnBalanceDataLoaded(bool isSuccess)
	{
		if (!isSuccess)
		{
		}
		// ZumaLoadManager.Instance creates the manager here. Its Update has not yet counted 10
		// frames, so this call only marks loading as finished and returns. The manager's Update
		// then calls processData again to run the real initialization.
		ZumaLoadManager.Instance().processData(true);
		
	}

	public static void OnShopCacheLoaded(bool obj)
	{
		// Unsubscribes first so that a later cache load does not start the MainMenu scene load
		// again.
		Singleton<ShopCache>.Instance.EventShopCacheLoaded -= OnShopCacheLoaded;
		ScenesHelper.LoadSceneAsync("MainMenu", null);
	}	
}
