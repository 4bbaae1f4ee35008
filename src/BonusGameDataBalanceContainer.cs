/*
 * Holds the bonus game balance: a time period, a gold amount and a list of prize options, each
 * with a type, a chance and a count. Load and Save go through StorageBase keys. The prize options
 * are read and written only when the Balance singleton's ReadVersion is at least 2. Load does not
 * reset first: a missing key keeps the value already held, which for a new container is the Reset
 * default.
 */
using System;

using UnityEngine;

using System.Linq;

public class BonusGameDataBalanceContainer : IStorageDataContainer
{
	#region Keys
	private const string TimePeriodKey = "BONUS_GAME_TIME_PERIOD";
	private const string GoldBonusKey = "BONUS_GAME_GOLD_COUNT";

	private const string PrizeOptionKey = "PRIZE_OPTION";
	
	private const string PrizeOptionTypeKey = "PRIZE_OPTION_TYPE";
	private const string PrizeOptionCountKey = "PRIZE_OPTION_COUNT";
	private const string PrizeOptionPercentKey = "PRIZE_OPTION_PERCENT";

	private const string PrizeOptionsCountKey = "PRIZE_OPTIONS_COUNT";
	#endregion

	#region IStorageDataContainer implementation


	public BonusGameDataBalanceContainer ()
	{
		Reset();
	}

	#region implemented abstract members of IStorageDataContainer
	
	public void Save(StorageBase storage, string prefix = "")
	{
		storage.SetValue(TimePeriodKey, TimePeriod);
		storage.SetValue(GoldBonusKey, GoldBonus);	

		// With ReadVersion below 2 the prize options are left out of the written storage.
		if (SingletonGameObject<Balance>.Instance.ReadVersion >= 2)
		{
			SavePrizeOptions(storage, PrizeOptionsData);
		}
	}
		
	public void Load(StorageBase storage, string prefix = "")
	{
		// The current value serves as the default, so a missing key leaves the setting unchanged.
		TimePeriod = storage.LoadValue(TimePeriodKey, TimePeriod);
		GoldBonus = storage.LoadValue(GoldBonusKey, GoldBonus);
		// Below version 2, PrizeOptionsData keeps whatever it already had, which is empty for a new
		// container.
		if (SingletonGameObject<Balance>.Instance.ReadVersion >= 2)
			{
				PrizeOptionsData = LoadPrizeOprions(storage);
			}
	}

	/// <summary>
	/// The keys look like PRIZE_OPTION + index + field, for example
	/// "PRIZE_OPTION0PRIZE_OPTION_TYPE", and the count is stored under
	/// "PRIZE_OPTIONPRIZE_OPTIONS_COUNT".
	/// </summary>
	private void SavePrizeOptions(StorageBase storage, BonusGamePrizeOption[] prizeOptions)
	{
		storage.SetValue(PrizeOptionKey + PrizeOptionsCountKey, prizeOptions.Length);

		for (int i = 0; i < prizeOptions.Length; ++i)
		{
			storage.SetValue(PrizeOptionKey + i + PrizeOptionTypeKey, (int)prizeOptions[i].Type);
			storage.SetValue(PrizeOptionKey + i + PrizeOptionPercentKey, prizeOptions[i].Chance);
			storage.SetValue(PrizeOptionKey + i + PrizeOptionCountKey, prizeOptions[i].Count);
		}
	}

	/// <summary>
	/// A missing count key gives 0 and an empty array. A missing field of an entry loads as type 0,
	/// chance 0 or count 0.
	/// </summary>
	private BonusGamePrizeOption[] LoadPrizeOprions(StorageBase storage)
	{
		int optionsCount = storage.LoadValue(PrizeOptionKey + PrizeOptionsCountKey, 0);
		BonusGamePrizeOption[] prizeOptions = new BonusGamePrizeOption[optionsCount];
		for (int i = 0; i < optionsCount; ++i)
		{
			prizeOptions[i] = new BonusGamePrizeOption();
			// The type is stored as its int value and cast back to the enum here.
			prizeOptions[i].Type = (BonusGamePrizeOption.PrizeType)storage.LoadValue(PrizeOptionKey + i + PrizeOptionTypeKey, 0);
			prizeOptions[i].Chance = storage.LoadValue(PrizeOptionKey + i + PrizeOptionPercentKey, 0f);
			prizeOptions[i].Count = storage.LoadValue(PrizeOptionKey + i + PrizeOptionCountKey, 0);
		}

		return prizeOptions;
	}
	#endregion

	#endregion Storage Data Container

	#region Implemented abstract members of IStorageDataContainer
	public void Reset ()
	{
		// Defaults: TimePeriod -1, GoldBonus 10 and no prize options.
		TimePeriod = -1;
		GoldBonus = 10;
		PrizeOptionsData = new BonusGamePrizeOption[0];
	}
	#endregion
	public int TimePeriod{get; set;}

	public int GoldBonus{get; set;}

    public BonusGamePrizeOption[] PrizeOptionsData{get; set;}
}
