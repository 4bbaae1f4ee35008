/*
 * Holds the list of in-app purchase configurations. It is stored as a count under IAPS_COUNT_KEY
 * plus entries keyed with the class name. Load clears the list first, so entries never pile up
 * across loads. The Free and Paid properties split the list by Type into new lists on each call,
 * and every entry falls into exactly one of them.
 */
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;
using Debug = UnityEngine.Debug;

public class IAPDataBalanceContainer : IStorageDataContainer
{
	private const string IAPsCountKey = "IAPS_COUNT_KEY";

	private List<ConfigIAPInfo> _iapsConfigsList = new List<ConfigIAPInfo>();

	public IAPDataBalanceContainer()
	{
	}

	[Conditional("DEBUG_IAP_DATA_CONTAINER")]
	public void Log(string message)
	{
		Debug.Log("IAPDataContainer " + message);
	}

	#region Implemented abstract members of IStorageDataContainer
	public void Save(StorageBase storage, string prefix = "")
	{
		GenericExtensions.SaveToStorage(_iapsConfigsList, storage, IAPsCountKey, GetType().Name);
	}

	public void Load(StorageBase storage, string prefix = "")
	{
		Reset();
		GenericExtensions.LoadFromStorage(_iapsConfigsList, storage, IAPsCountKey, GetType().Name);
	}

	public void Reset()
	{
		_iapsConfigsList.Clear();
	}
	#endregion

	public List<ConfigIAPInfo> IAPsConfigsList
	{
		get
		{
			return _iapsConfigsList;
		}
	}

	public List<ConfigIAPInfo> FreeIAPsConfigs
	{
		get
		{
			return _iapsConfigsList.FindAll(iapConfig => iapConfig.Type == IAPInfo.IAPType.Free);
		}
	}

	public List<ConfigIAPInfo> PaidIAPsConfigs
	{
		get
		{
			return _iapsConfigsList.FindAll(iapConfig => iapConfig.Type != IAPInfo.IAPType.Free);
		}
	}
}
