/*
 * Bridges Unity and the Android activity. Each outgoing method looks up the activity class by
 * name, reads its static currentActivity, and calls a Java method by name with the given
 * arguments. The public methods that take a single string handle incoming results. payCallback
 * completes a purchase started by pay or payex. GiftCallBack adds gifted items to the profile.
 * Other handlers flip flags or quit. Purchase state lives in instance fields, and Awake registers
 * the instance as the one GetInstance returns.
 */
using System;
using Assets.Scripts.GameLogic.Utils;

using UnityEngine;
using AssemblyCSharp;

public class nativeJNI : MonoBehaviour
{
	private const string GIFT_TYPE_LIFE = "L";
	private const string GIFT_TYPE_CUP = "H";
	private const string GIFT_TYPE_MINE = "M";
	private const string GIFT_TYPE_ERASER = "E";
	private const string GIFT_TYPE_GUN = "G";

	/// <summary>
	/// Set by Awake. GetInstance returns null until some instance has awoken, and returns the most
	/// recent one afterwards.
	/// </summary>
	private static nativeJNI singleInstance;
	
	public bool is360Channel = false;

	[HideInInspector]
	public bool is360LoginIn = false;

	static public nativeJNI GetInstance()
	{
		return singleInstance;
	}

	void Awake()
	{
		singleInstance = this;
		// Kept across scene loads, so a pending purchase callback stored in the fields below
		// survives a scene change.
		GameObject.DontDestroyOnLoad(this.gameObject);
	}
	
	/// <summary>
	/// At most one of callback and callbackex is set. pay clears callbackex, payex clears callback,
	/// and payCallback clears the one it invokes. Starting a second purchase before the first
	/// result arrives replaces the pending callback.
	/// </summary>
	private System.Action<int> callback = null;
	private System.Action<int, int> callbackex = null;
	private int extraCoinBonus = 0;
	
	public void payex(int payID, System.Action<int, int> cb, int extraBonus) {
		// The Java side receives only payID. extraBonus stays here and is handed back to cb when
		// the result arrives.
		MonoBehaviour.print ("nativeJNI:pay->start:" + payID.ToString());
		callback = null;
		callbackex = cb;
		extraCoinBonus = extraBonus;
		
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("pay", payID); 
		
		MonoBehaviour.print ("nativeJNI:pay->end.");
	}

	public void pay(int payID, System.Action<int> cb) {
		MonoBehaviour.print ("nativeJNI:pay->start:" + payID.ToString());
		callbackex = null;
		callback = cb;
		
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("pay", payID); 
		
		MonoBehaviour.print ("nativeJNI:pay->end.");
	}
	
	public void moreGame()
	{
		MonoBehaviour.print ("nativeJNI:moreGame->start.");

		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("moreGame");
		
		MonoBehaviour.print ("nativeJNI:moreGame->end.");
	}
	
	public string GetUmentAppKey( )
	{
		MonoBehaviour.print ("nativeJNI:GetUmentAppKey->start.");

		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string szUmentAPPKey = jo.Call<string>("getUMengAPPKey");

		MonoBehaviour.print ("nativeJNI:GetUmentAppKey->end:" + szUmentAPPKey);
		return szUmentAPPKey;
	}
	
	public string GetVersion( )
	{
		MonoBehaviour.print ("nativeJNI:GetVersion->start.");

		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string szVersion = jo.Call<string>("getVersion");

		MonoBehaviour.print ("nativeJNI:GetVersion->end:" + szVersion);
		return szVersion;
	}
	
	public string GetUmentChannelId( )
	{
		MonoBehaviour.print ("nativeJNI:GetUmentChannelId->start.");

		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string szUmentChannelId = jo.Call<string>("getUMengChannelID");

		MonoBehaviour.print ("nativeJNI:GetUmentChannelId->end:" + szUmentChannelId);
		return szUmentChannelId;
	}

	public void payCallback(string data)
	{//payID:cash
		// Expects "payID:cash". Example: "3:600" gives cash 600, so callback receives 600, or
		// callbackex receives (600, extraCoinBonus). Data without ':' makes datas[1] out of range,
		// and int.Parse throws on non-digits. In both cases the exception leaves the purchase
		// flags below unchanged.
		string[] datas = data.Split(new char[] { ':' });
		int payID = int.Parse(datas[0]);
		int cash = int.Parse(datas[1]);
		
		// callback is checked first. Each is invoked once and cleared so a repeated result cannot
		// grant twice.
		if(callback != null){
			callback(cash);
			callback = null;
		} else if(callbackex != null){
			callbackex(cash, extraCoinBonus);
			callbackex = null;
			extraCoinBonus = 0;
		}
		// The purchase flags are reset even when no callback was pending, so the shop buttons
		// become usable again.
		UIShopPopup._canbuy = true;
		UIShopPopup.minusCallback();
		
		AssemblyCSharp.UIBonusPurchaseButton.minusCallback();
		AssemblyCSharp.UIBonusPurchaseButton._canbuy = true;
		BonusShopTwelve._canbuy = true;
		
		UICompany.go.GetComponent<UICompany>().updateTxt();
		
		print ("nativeJNI:payCallback");
	}
	
	public void GiftCallBack( string data)
	{
		// The first character selects the item and the rest is the count. Example: "L5" adds 5
		// lives and "h100" adds 100 gold. An empty string makes Substring throw.
		string t = data.Substring(0, 1);
		string cnt = data.Substring(1);
		
		// Upper and lower case letters are both accepted. Any other letter changes nothing, though
		// the text refresh below still runs.
		switch(t)
		{
			case GIFT_TYPE_LIFE:
			case "l":
				LifeController lifeController = Singleton<LifeController>.Instance;
				lifeController.AddLife(int.Parse(cnt));
				break;
			case GIFT_TYPE_CUP:
			case "h":
				SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold += int.Parse(cnt);
				break;
			case GIFT_TYPE_ERASER:
			case "e":
				// Adds to the existing BonusesList entry, so that key must already be present.
				SingletonGameObject<Profile>.Instance.GameSessionContainer.BonusesList[BonusType.MagicEraser] += int.Parse(cnt);					
				break;
			case GIFT_TYPE_MINE:
			case "m":
				SingletonGameObject<Profile>.Instance.GameSessionContainer.BonusesList[BonusType.Bomb]+= int.Parse(cnt);
				break;
			case GIFT_TYPE_GUN:
			case "g":
				SingletonGameObject<Profile>.Instance.GameSessionContainer.BonusesList[BonusType.BallGun]+= int.Parse(cnt);
				break;
		}
		
		UICompany.go.GetComponent<UICompany>().updateTxt();
	}
	
	public int getOperation()
	{
		MonoBehaviour.print ("nativeJNI:getOperation->start.");

		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		int operationID = jo.Call<int>("getOperation");

		MonoBehaviour.print ("nativeJNI:getOperation->end:" + operationID);
		return operationID;
	}
	
	public int getPlatform()
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		return jo.Call<int>("GetPlatformID");
	}
	public void HidePresent(string data="")
	{
		UICompany.isHidePresentByPlatform = true;
	}
	public void GiftStart(){		
		Debug.Log("##$@#@$");
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("TWGiftStart");
	}
	
	public bool isMuteSound()
	{
		MonoBehaviour.print ("nativeJNI:isMuteSound->start.");

		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		int isMuteSound = jo.Call<int>("GetMusicStatus");

		MonoBehaviour.print ("nativeJNI:isMuteSound->end:" + isMuteSound);
		// The native status 1 maps to false, and every other value to true. Example: 1 means not
		// muted, and 0 means muted.
		return isMuteSound == 1 ? false : true ;
	}

	public void SetPlatform(int nPlatformId)
	{
	}
	
	public int GetQuitType()
	{

		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		return jo.Call<int>("GetQuitType");
	}

	public void QuitGame()
	{
		int platformId = getPlatform();

		// Quit type 1 hands exit to the native telecomGameExit call and does not quit here.
		// OnTeleQuitCallback calls Application.Quit for that case. Any other type quits directly.
		if( GetQuitType() == 1)//iPLay
		{
			AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("telecomGameExit"); 
			
			MonoBehaviour.print ("nativeJNI:QuitGame->end:");
		
		}
		else
		{

			Application.Quit();
		}

	}
	
	public void OnTeleQuitCallback(string strMsg)
	{
		MonoBehaviour.print ("nativeJNI::OnTeleQuitCallback");
		// The message argument is ignored, and the call always quits.
		Application.Quit();
	}

	public void Login360()
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("login360"); 
	}

	public void Set360LoginIn(string str){
		// The argument is ignored, and any call marks the login as done.
		is360LoginIn = true;
	}
	public void QhStatCoinPay(int id)
	{
		Debug.Log ("QhStatCoinPayuNITY");
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("qhStatCoinPay", id); 
	}
	
	public void QhStatPropPay(int id) {
		Debug.Log ("QhStatPropPayuNITY");
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("qhStatPropPay", id); 
	}

	public void OpenExchange()
	{
		Debug.Log ("OpenExchange");
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// OpenExchange calls the Java method "GiftStart", while GiftStart above calls
		// "TWGiftStart". The two reach different native entry points.
		jo.Call("GiftStart"); 
	}
	
	/*
	 *  以下是统计相关接口
	 * 
	 */
	// 关卡开始
	public void StartLevel(string level)
	{
		// Each statistics method below forwards its arguments unchanged to a Java method of the
		// same name in lower camel case, and returns nothing.
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("startLevel", level); 
	}
	
	// 关卡完成
	public void FinishLevel(string level)
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("finishLevel", level); 
	}
	
	// 关卡失败
	public void FailLevel(string level, string reason)
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("failLevel", level, reason); 
	}
	
	// 任务开始
	public void StartTask(string task, string type)
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("startTask", task, type); 
	}
	
	// 任务完成
	public void FinishTask(string task)
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("finishTask", task); 
	}
	
	// 任务失败
	public void FailTask(string task, string reason)
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("failTask", task, reason); 
	}
	
	// 充值统计
	public void Pay(int cash, int coin, int source)
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// This also calls Java "pay", but with three ints instead of pay's one. Call selects the
		// Java method by name and argument signature, so this reaches a different overload from
		// the purchase call.
		jo.Call("pay", cash, coin, source);
	}
	
	// 购买统计
	public void Buy(string name, int number, int coin)
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// name, number and coin are passed in that order, and Use below sends the same
		// three-argument shape to "use".
		jo.Call("buy", name, number, coin);
	}
	
	// 使用统计
	public void Use(string name, int number, int coin)
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.jalnetix.baojixiaoguaiwu.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("use", name, number, coin);
	}
}
