/*
 * Holds game-wide static state and helpers. A once-per-day reset stored in PlayerPrefs refills two
 * daily ad-reward counters. After a video ad, it grants a life or gold, each within that daily
 * limit. It also gives one-time bonus gifts at set levels, starts Umeng analytics and reports item
 * use. It picks between two video ad sources by weight. Public static fields such as backUIType
 * and isbattle are shared state, read and written by other classes such as backKeyCode.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Umeng;

public static class SKGamehelp {
	//奖励代币相关 human wolf ball
	public  const int BoundCap=10;
	public  const int BoundAddLives=1;
	//每天刷新相关参数
	public const string KEY_TIME="SKY_KET_TIME";
	public const string KEY_LIVES_TIMES="KEY_LIVES_TIMES";
	public const string KEY_CUPS_TIMES="KEY_CUPS_TIMES";
	public const string KEY_NEWDAY_REFERSH="KEY_NEWDAY_REFERSH";




	//广告相关  对应指标在umeng后台顶定义
	public static int GameSchema=1;//0,visual   1,analytics
	
	public static int ComboCount;
	public static int comboSum;
	public static GeneralSchema generSchema;//关卡可变
	public static int GeneralSchemaValue;//调整参数可变
	public static int MonsterCount=0;//世族数量  转移到level per
	public static int CurentLevel;//当前关卡
	public static int LevelLock;//离通关还差一关
	
	
	
	/// <summary>
	/// Default "50". initPlugins replaces it with the online "levelunlcok" value when that value is
	/// non-empty.
	/// </summary>
	public static string UmengLock="50";
	//微信或者qq返回后 返回到 跟随的界面
	public static BackType backUIType=BackType.none;	


	
	
	//vungle广告
	private static string DOMOB_IPHONE_ID="DOMOB_IPHONE_ID_PLACEHOLDER";
	private static string DOMOB_IPAD_ID="DOMOB_IPAD_ID_PLACEHOLDER";
	public static string ONLINE_PUBLISHER_ID = "ONLINE_PUBLISHER_ID_PLACEHOLDER";
	public static string ONLINE_PLACEMENT_ID = "ONLINE_PLACEMENT_ID_PLACEHOLDER";
	public static string DOMOB_INTERSTITIAL = "Interstitial";//插屏广告
	public static bool isbattle=true;//是否点击了活动界面的进去游戏按钮
	
	//友盟统计相关参数
	// use for items used in game
	public const string UmengItems_1="items-1";
	public const string UmengItems_2="items-2";
	public const string UmengItems_3="items-3";
	public const string UmengItems_4="items-4";

	// monster unlock, ends with ally idx
	public const string UmengUnlock="unlock-";
	// level che
	public const string UmengChePre="che-";


	public const string GiftMineTag="SK_GiftMineTag";
	public const string GiftFingerTyag="SK_GiftFingerTyag";
	public const string GiftItemOther="SK_GiftItemOtherTag";

	public const string BtnMine="SK_BTN_MINE";
	public const string BtnFinger="SK_BTN_FINGER";
	public const string BtnBall="SK_BTN_BALL";
	
	/// <summary>
	/// These hold the same strings as the UmengItems constants and the ids built by
	/// GetBonusIdByBonusType.
	/// </summary>
	public const string TagMine="items-1";
	public const string TagBallGun="items-3";
	public const string TagFinger="items-2";
	/// <summary>
	/// Chooses which reward endAd grants: ADLives gives a life, and any other value gives gold.
	/// </summary>
	public static ADType m_adType;

	
	public static int getNow()
	{

		
		
		DateTime time    = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
		// Both times are local, so the difference is the seconds since the Unix epoch, truncated
		// to int.
		int timestamp = (int)(System.DateTime.Now - time).TotalSeconds;//转换为C# Timestamp
		
		return timestamp;
		
	}
	
	/// <summary>
	/// Returns true on the first call of each calendar day, including the first run ever, when the
	/// stored key is empty. On that call it stores today and resets both reward counters to 3.
	/// Later calls on the same day return false and leave the counters alone.
	/// </summary>
	public static bool DoNewOneDay()
	{
		
		string _time=PlayerPrefs.GetString(KEY_TIME);
		
		DateTime now=DateTime.Now;
		
		string nowString=Convert.ToString(now.Year)+now.Month.ToString("00")+now.Day.ToString("00");
		
		if(nowString.Equals(_time))
		{
			
			return false;
		}
		else
		{
			PlayerPrefs.SetString(KEY_TIME,nowString);
			
			
			PlayerPrefs.SetInt(KEY_LIVES_TIMES,3);
			
			PlayerPrefs.SetInt(KEY_CUPS_TIMES,3);
			
			PlayerPrefs.SetInt(KEY_NEWDAY_REFERSH,1);
			
		}
		return true;
	}


	public enum BackType
	{
		none,
		Logo,
		CreatePer,
		helpContent,
		MainUI,
		Shop,
		NewPresent,
		levelGoal,
		levelIn,
		levelLock
	}










	/// <summary>
	/// 请求视频广告.
	/// </summary>
	public enum ADType
	{
		ADLives,//免费生命
		ADCups //免费代币
	}



	public enum BtnEnableType
	{
		Mine,Finger,Ball
	}


	/// <summary>
	/// The tips popup appears only when a reward was actually granted. The ad button is hidden
	/// either way.
	/// </summary>
	public static void endAd()
	{
		bool isShow = false;
		if (m_adType == SKGamehelp.ADType.ADLives) {
			
			isShow = addLives ();
		} else {
			isShow=addCups();
		}


		if (isShow) {
			PopUpManager popUpManager = SingletonGameObject<PopUpManager>.Instance;
			popUpManager.SetActiveByType (PopUpManager.PopUpType.AdGiftTips, true);
		}

		UICompany.go.GetComponent<UICompany> ().HiddleButton ();

		
		
	}
	
	public static bool addLives ()
	{

		// Runs the day check first, so a new day's refill happens before the counter is read.
		DoNewOneDay ();

		int times=PlayerPrefs.GetInt(KEY_LIVES_TIMES);


		// Three successes per day. The fourth call returns false until DoNewOneDay refills the
		// counter.
		if (times > 0) 
		{
			
			times--;
			
			Singleton<LifeController>.Instance.AddLife(1);
			
			PlayerPrefs.SetInt(KEY_LIVES_TIMES,times);

			return true;
			
		}

		return false;
	}
	
	public static bool addCups ()
	{
		DoNewOneDay ();

		int times=PlayerPrefs.GetInt(KEY_CUPS_TIMES);
		
		if (times > 0) 
		{
			
			times--;
			
			SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold+=BoundCap;
			
			PlayerPrefs.SetInt(KEY_CUPS_TIMES,times);

			return true;
			
		}

		return false;
	}




	/// <summary>
	/// Reports one use of the matching item id to Umeng. A bonus type outside the three cases is
	/// only logged.
	/// </summary>
	public static void TrackUse(Assets.Scripts.GameLogic.Utils.BonusType type)
	{
		
		switch(type)
		{
		case Assets.Scripts.GameLogic.Utils.BonusType.BallGun:
			GA.Use (UmengItems_3, 1, 8);
			break;
		case Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser:
			GA.Use (UmengItems_2, 1, 6);
			break;
		case Assets.Scripts.GameLogic.Utils.BonusType.Minefield:
			GA.Use (UmengItems_1, 1, 3);
			break;
		}
		
		
		
		Debug.Log ("SKGamehelp.UmengItems "+type);

	}

	public static void showInstlAD (bool isShow)
	{
	}

	public static void loadInstlAD (bool bAutoShow)
	{
	}

	/// <summary>
	/// Each of levels 10, 15 and 20 gives its gift once, marked by its own tag.
	/// </summary>
	public static void gift2user (int level)
	{
		// Each case adds 3 of its bonus, and any other level does nothing. Because the flag is
		// stored, replaying the level does not repeat the gift.
		switch (level) {
		case 10:
			
			if (PlayerPrefs.GetInt (SKGamehelp.GiftMineTag)!=1) 
			{
				
				PlayerPrefs.SetInt (SKGamehelp.GiftMineTag,1);
				
				SingletonGameObject <Profile>.Instance.GameSessionContainer.BonusesList [Assets.Scripts.GameLogic.Utils.BonusType.Minefield] += 3;
			}
			
			break;
			
		case 15:
			
			if (PlayerPrefs.GetInt (SKGamehelp.GiftFingerTyag)!=1) 
			{
				
				PlayerPrefs.SetInt (SKGamehelp.GiftFingerTyag,1);
				
				SingletonGameObject <Profile>.Instance.GameSessionContainer.BonusesList [Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser] += 3;
			}
			
			break;
			
		case 20:
			
			if (PlayerPrefs.GetInt (SKGamehelp.GiftItemOther)!=1) 
			{
				
				PlayerPrefs.SetInt (SKGamehelp.GiftItemOther,1);
				
				SingletonGameObject <Profile>.Instance.GameSessionContainer.BonusesList [Assets.Scripts.GameLogic.Utils.BonusType.BallGun] += 3;
			}
			
			break;
			
		}
		
	}


	public static bool firstPay;

	

	public static void initPlugins()
	{
		// firstPay becomes false only when "FirstPay" holds 2. A missing key reads as 0, so it
		// leaves firstPay true.
		if (PlayerPrefs.GetInt ("FirstPay") == 2) 
		{
			firstPay=false;
		} 
		else 
		{
			firstPay=true;
		}

		Umeng.Analytics.StartWithAppKeyAndChannelId ("UMENG_APP_KEY_PLACEHOLDER", GA.PaySource.sanliuling.ToString());

		Umeng.Analytics.UpdateOnlineConfig();


		// Runs after UpdateOnlineConfig, and keeps the default "50" when the key is missing or
		// empty.
		if(Umeng.Analytics.GetConfigParamForKey("levelunlcok")!=null&&Umeng.Analytics.GetConfigParamForKey("levelunlcok")!=string.Empty)
			UmengLock=Umeng.Analytics.GetConfigParamForKey("levelunlcok");

	}

	/// <summary>
	/// Builds ids in the form "items-" plus a digit: BallGun gives 3, MagicEraser 2 and Minefield
	/// 1. Any other type returns the bare "items-".
	/// </summary>
	public static string GetBonusIdByBonusType(Assets.Scripts.GameLogic.Utils.BonusType type)
	{
		
		string id="items-";
		
		switch(type)
		{
		case Assets.Scripts.GameLogic.Utils.BonusType.BallGun:
			
			id+="3";
			
			break;
			
		case Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser:
			
			id+="2";
			
			break;
			
		case Assets.Scripts.GameLogic.Utils.BonusType.Minefield:
			
			id+="1";
			
			break;
		}
		
		return id;
		
	}

	/// <summary>
	/// Weighted choice between two sources; int.Parse throws when a setting is not numeric. For
	/// example, weights 3 and 7 give a sum of 10. A draw of 0 to 2 takes the first branch, which
	/// only logs, and a draw of 3 to 9 calls PlayAd. If both weights are 0, Next(0,0) returns 0,
	/// which is not below 0, so PlayAd runs.
	/// </summary>
	public static void PlayVieoRandomADbyWeight()
	{
		List<int> items=new List<int>();


		int domoVideo=int.Parse(GlobalSetting.getValue("domoVideo"));
		int YouMiVideo=int.Parse(GlobalSetting.getValue("YouMiVideo"));

		items.Add (domoVideo);
		items.Add (YouMiVideo);



		System.Random randem = new System.Random();
		//计算权重值之和

		int sum = getLessthanIndexNumber(items,items.Count-1);

		int intRand = randem.Next (0, sum);
		
		Debug.Log ("domoVideo:  "+domoVideo.ToString()+"YouMiVideo:  "+YouMiVideo.ToString()+" max:  "+sum);


		if(intRand<getLessthanIndexNumber(items,0))
		{
			
			Debug.Log ("domo paly...............");
		}
		else
		{
			Debug.Log ("Vungle paly...............");


			VungleAndDomobAd.PlayAd();

		}

	}


	/// <summary>
	/// Inclusive prefix sum of items[0..index]. Index -1 gives 0, and an index at or past Count
	/// throws.
	/// </summary>
	public static int getLessthanIndexNumber(List<int> items,int index)
	{
		int sum=0;

		for(int i=0;i<=index;i++)
		{
			sum+=items[i];
		}
		return sum;
	}
}
