/*
 * Handles video ad callbacks. A failed load falls back to a Vungle ad or a tips popup, and a
 * finished rewarded video grants lives or gold, with per-type counters kept in PlayerPrefs.
 * AddHp_Gload reads the reward type, the amounts and the caps from GlobalSetting as strings,
 * parses them to ints and returns whether the cap has now been reached.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DomobManager:MonoBehaviour
{

	/// <summary>
	///网盟视频广告 播放错误 
	/// </summary>
    /// 随时可以播放，只是我们提示玩家稍后再试，打开视频弹出box
	public void VideoFailedLoadWithError(string info)
	{
        // Plays a Vungle ad when one is available; otherwise the UIPopTips popup is shown.
        if (Vungle.isAdvertAvailable())
        {
            Vungle.playAd();
        }
        else
        {
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.UIPopTips, true);
        }
    }

	/// <summary>
	/// 激励型视频广告播放成功(进行相应的数据处理)
	/// </summary>
    public bool AddHp_Gload()
    {
        bool b = false;
        // A stored value of 1 selects the lives reward; any other value, including the 0 that
        // PlayerPrefs returns for a missing key, selects gold.
        if (PlayerPrefs.GetInt("VidoeTpye") == 1)
        {
            print("11111111");
            // The first watch grants lives without consulting the cap.
            if (PlayerPrefs.GetInt("HP_CurentCount") == 0)
            {
                print("222222222");
                // Int32.Parse throws if the setting is not an integer string.
                SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLifesCountDataContainer.CurrentLifesCount += System.Int32.Parse(GlobalSetting.getValue("watchvideo_HP"));
                PlayerPrefs.SetInt("HP_CurentCount", PlayerPrefs.GetInt("HP_CurentCount") +1);
                b = false;
            }
            else 
            {
                // With watchvideo_count of 3, the call that raises the counter from 2 to 3 still
                // grants lives, and later calls grant nothing.
                if (PlayerPrefs.GetInt("HP_CurentCount") < System.Int32.Parse(GlobalSetting.getValue("watchvideo_count")))
                {
                    SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLifesCountDataContainer.CurrentLifesCount += System.Int32.Parse(GlobalSetting.getValue("watchvideo_HP"));
                    PlayerPrefs.SetInt("HP_CurentCount", PlayerPrefs.GetInt("HP_CurentCount") + 1);
                    b = false;
                }
                print("33333333");
                // This is checked after the increment, so the call that reaches the cap already
                // returns true.
                if (PlayerPrefs.GetInt("HP_CurentCount") >= System.Int32.Parse(GlobalSetting.getValue("watchvideo_count")))
                {
                    b = true;
                }
            }
        }
        else
        {
            // The gold path mirrors the lives path, using Gold_CurentCount and
            // watchvideo_caps_daily_count.
            if (PlayerPrefs.GetInt("Gold_CurentCount") == 0)
            {
                SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold += System.Int32.Parse(GlobalSetting.getValue("watchvideo_goldscount"));
                PlayerPrefs.SetInt("Gold_CurentCount", PlayerPrefs.GetInt("Gold_CurentCount") + 1);
                b = false;
            }
            else 
            {
                if (PlayerPrefs.GetInt("Gold_CurentCount") < System.Int32.Parse(GlobalSetting.getValue("watchvideo_caps_daily_count")))
                {
                    SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold += System.Int32.Parse(GlobalSetting.getValue("watchvideo_goldscount"));
                    PlayerPrefs.SetInt("Gold_CurentCount", PlayerPrefs.GetInt("Gold_CurentCount") + 1);
                    b = false;
                }
                if (PlayerPrefs.GetInt("Gold_CurentCount") >= System.Int32.Parse(GlobalSetting.getValue("watchvideo_caps_daily_count")))
                {
                    b = true;
                }
            }
        }
        return b;
    }
	public		void CompleteVideoOfferWithTotalpointAndConsumedPoint(string info)
	{
        // Ad-end handling is passed to the Profile singleton, and info is not used.
        SingletonGameObject<Profile>.Instance.onAdEnd();
        
	}
}
