/*
 * Reads a JSON settings file from Application.persistentDataPath when the class is first used, and
 * exposes its values by key through getValue. It joins the file's trimmed lines and parses them
 * with MiniJSON into GlobalConfig. It also keeps daily counters in PlayerPrefs, keyed by a
 * yyyymmdd date number, and maps purchase IDs to item ids, IAP ids and prices through switch
 * tables.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GlobalSetting {
	/// <summary>
	/// This field must stay above GlobalConfig, because static field initializers run in text order
	/// and GlobalConfig's initializer reads arr through getstring.
	/// </summary>
	public static ArrayList arr = getConent("Global.json");
	public static  Dictionary<string, object> GlobalConfig = (Dictionary<string, object>)MiniJSON.Json.Deserialize(getstring());

	public static string getValue(string key){
		// A key missing from the file makes the dictionary indexer throw KeyNotFoundException.
		return GlobalConfig[key].ToString () ;
	}

	public static string getstring(){
		string content = string.Empty;
		foreach (string line in arr) {
			// Lines are trimmed and joined with no separator, so a line break inside a JSON string
			// value is lost.
			content+=line.Trim();
		}
		return content;
	}

	//读取Files文件:name为文件名
	public static string LoadFile(string name){
		string path="",  pathsl="";
		//读取路径
		pathsl = Application.persistentDataPath;
		//Android中使用：
		path ="jar:file://"+pathsl+"/"+name;

		Debug.Log(path);
		return string.Empty;
	}

	public static ArrayList getConent(string name){
		//定义流
		string path= "";
		StreamReader sr;
		string line = string.Empty;
		ArrayList arr=new ArrayList(); ;
		//读取路径
		path = Application.persistentDataPath;
		
		//路径
		path = path+"/"+name;
		//读取
		sr=new StreamReader(path);
		// ReadLine returns null at end of file, which ends the loop without adding null. If the
		// file is missing, the StreamReader constructor throws, and during static initialization
		// that surfaces as TypeInitializationException.
		while (line != null)
		{
			line = sr.ReadLine();
			if(line!=null)
			arr.Add(line);
		}
		sr.Close();
		foreach( var str in arr){
			System.Console.WriteLine(str);
		}
		System.Console.ReadLine();
		return arr;
	}

	public static string getConentbyPath(string pathAndName,string key){
		StreamReader sr;
		string line = string.Empty;
		ArrayList arr=new ArrayList(); ;
		//读取
		sr=new StreamReader(pathAndName);
		while (line != null)
		{
			line = sr.ReadLine();
			if(line!=null)
				arr.Add(line);
		}
		sr.Close();
		foreach( var str in arr){
			System.Console.WriteLine(str);
		}
		System.Console.ReadLine();
		string content = string.Empty;
		foreach (string temp in arr) {
			content+=temp.Trim();
		}
		// Uses the same trim-and-join parsing as GlobalConfig, but for any path, and returns one
		// value by key.
		Dictionary<string, object> dic = (Dictionary<string, object>)MiniJSON.Json.Deserialize(content);
			return dic[key].ToString();
	}

	public static void isNewDay() {
		// The date number is yyyymmdd: month 3 and day 7 add "0307" after the year.
		int date = int.Parse(System.DateTime.Now.Date.Year.ToString()+System.DateTime.Now.Date.Month.ToString("00")+System.DateTime.Now.Date.Day.ToString("00"));
		// GetInt returns 0 for an absent key. So the first call of a day stores the date under its
		// own key and resets both counters, and later calls that day change nothing.
		if(PlayerPrefs.GetInt("newday"+date.ToString())==0){
			PlayerPrefs.SetInt("newday"+date.ToString(),date);
			//清空当天HP的计数，补充体力计数器弄为0
			PlayerPrefs.SetInt ("HP_CurentCount", 0);
			//清空当天Gold的记数，补充金币计数器弄为0
			PlayerPrefs.SetInt ("Gold_CurentCount", 0);
		}
	}

	public static string getItemIdByPurchaseID(int PurchaseID){
		string itemid=string.Empty;
		// IDs with no case, such as 4, return the empty string.
		switch (PurchaseID) {
		case 1:
			itemid = "items-3";
		break;
		case 2:
			itemid = "items-2";
		break;
		case 3:
			itemid = "items-1";
		break;
		case 5:
			itemid = "items-6";
			break;
		case 6:
			itemid = "items-7";
			break;
		case 7:
			itemid = "items-8";
			break;
		case 8:
			itemid = "items-7";
			break;
		case 12:
			itemid="items-8";
			break;
		case 13:
			itemid = "items-8";
			break;
		default:
		break;
		}
		return itemid;
	}

	public static string getIapByPurchaseID(int PurchaseID){
		string iapid=string.Empty;
		switch (PurchaseID) {
		case 1: 
		iapid = "items-3";
			break;
		case 2: 
		iapid = "items-2";
			break;
		case 3: 
		iapid = "items-1";
			break;
		case 5:
			iapid = "items-6";
			break;
		case 6:
			iapid = "items-7";
			break;
		case 7:
			iapid = "items-8";
			break;
		case 8:
			iapid = "items-5";
			break;
		case 12:
			iapid="items-12";
			break;
		case 13:
			iapid = "items-13";
			break;
		}
		
		return iapid;
	}

	public static float getIapPricebyPurchaseID(int PurchaseID){

		float iapprice = 0f;
		// IDs with no case return 0f.
		switch (PurchaseID) {
		case 1: 
			iapprice = 2f;
			break;
		case 2: 
			iapprice = 4f;
			break;
		case 3: 
			iapprice = 8f;
			break;
		case 4: 
			iapprice = 12f;
			break;
		case 5:
			iapprice = 2f;
			break;
		case 6:
			iapprice = 6f;
			break;
		case 7:
			iapprice = 12f;
			break;
		case 0:
			iapprice = 0.1f;
			break;
		}
		
		return iapprice;
	}
	
	//单日最多播放视频次数限定
	public static bool CheckAdCount() {
		bool needstart=false;
		int date = int.Parse(System.DateTime.Now.Date.Year.ToString()+System.DateTime.Now.Date.Month.ToString("00")+System.DateTime.Now.Date.Day.ToString("00"));
	   	//如果当天第一次玩，则需要初始化pp的key为时间，公里数为0
		if(PlayerPrefs.GetInt(date.ToString())==0){
			PlayerPrefs.SetInt(date.ToString(),date);
			PlayerPrefs.SetInt("watchvideo_count",1 );
			needstart=true;
		}else{
			//如果当天播放次数小于限定次数，则播放，否则提示今日视频播放次数已结束！
			if(PlayerPrefs.GetInt("watchvideo_count")<=int.Parse(GlobalSetting.getValue("watchvideo_count"))){
				Debug.Log("播放视频！");
				return true;
			}else{
				Debug.Log("次数用完！");
				return false;
			}
		}
		
		return needstart;
	}

}
