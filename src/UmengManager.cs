/*
 * Survives scene loads and forwards app lifecycle events to Umeng analytics.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour {
	/// <summary>
	/// Starts true because Awake has already resumed the session, so the first pause callback
	/// pauses it and each later callback does the opposite.
	/// </summary>
	bool isPause = true;
	void Awake(){
		DontDestroyOnLoad (transform.gameObject);
		Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
	}
	void OnApplicationPause(){
		if(isPause)
			Umeng.Analytics.onPause();
		else
			Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
		isPause = !isPause;
	}
	void OnApplicationQuit(){
		Umeng.Analytics.onKillProcess();
	}
}
