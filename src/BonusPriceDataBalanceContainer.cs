/*
 * Holds the bonus prices for each BonusType and a life price; version-2 files add star bonus price
 * and chance lists and a location price. Load calls Reset first, so Prices has an entry for every
 * BonusType even when the storage lacks one. The version-2 fields are touched only when Balance's
 * ReadVersion is at least 2. The per-type prices and the life price use the prefix argument; the
 * star lists and the location price do not.
 */
using System.Collections.Generic;

using UnityEngine;

using Assets.Scripts.GameLogic.Utils;

public class BonusPriceDataBalanceContainer : IStorageDataContainer
{
    private const string BonusPriceKey = "BONUS_PRICE";
	private const string BonusStarsPricesCountKey = "BONUS_STARS_PRICES_COUNT";
	private const string BonusStarPricePrefixKey = "BONUS_STAR_PRICE_PREFIX";

	private const string BonusStarsChancesCountKey = "BONUS_STARS_CHANCES_COUNT";
	private const string BonusStarChancePrefixKey = "BONUS_STAR_CNAHCE_PREFIX";

	private const string LocationPriceKey = "LOCATION_PRICE";

	private const string LifePriceKey = "LIFE_PRCE";

	public BonusPriceDataBalanceContainer()
	{
		Reset();
	}
	
	#region Implemented abstract members of IStorageDataContainer
	
	public void Load(StorageBase storage, string prefix = "")
	{
		Reset();
		// A storage without LifePriceKey gives 20.
		LifePrice = storage.LoadValue(prefix + LifePriceKey, 20);
		
		// Each key is BONUS_PRICE followed by the enum value's name, so a type named Bomb would
		// use "BONUS_PRICEBomb". A missing key gives 0.
		DRALAVELUtils.PerfomOnEllEnumItems<BonusType>((item) => 
            {
				BonusType bonusType = (BonusType)item;
                Prices[bonusType] = storage.LoadValue(prefix + BonusPriceKey + bonusType, 0);
		    }
		);

		if (SingletonGameObject<Balance>.Instance.ReadVersion >= 2)
		{
			// Below version 2 these lists are never assigned, so they keep their previous value,
			// which is null for a new container.
			StarBonusPricesList = new List<int>();
			// The item keys are suffixed with the class name, so they stay distinct from other
			// containers' lists in the same storage.
			DRALAVELUtils.LoadFromStorageSimpleDataList(StarBonusPricesList, storage, BonusStarsPricesCountKey, BonusStarPricePrefixKey + GetType().Name);

			BonusStarChancesList = new List<int>();
			DRALAVELUtils.LoadFromStorageSimpleDataList(BonusStarChancesList, storage, BonusStarsChancesCountKey, BonusStarChancePrefixKey + GetType().Name);

			LocationPrice = storage.LoadValue(LocationPriceKey, 0);
		}
	}
	
	public void Save(StorageBase storage, string prefix = "")
	{
		storage.SetValue(prefix + LifePriceKey, LifePrice);
		DRALAVELUtils.PerfomOnEllEnumItems<BonusType>((item) => 
            {
				BonusType bonusType = (BonusType)item;
                // The indexer read needs every BonusType in Prices, which Reset and Load provide.
                storage.SetValue(prefix + BonusPriceKey + bonusType, Prices[bonusType]);
		    }
		);

		if (SingletonGameObject<Balance>.Instance.ReadVersion >= 2)
		{
			DRALAVELUtils.SaveToStorageSimpleDataList(StarBonusPricesList, storage, BonusStarsPricesCountKey, BonusStarPricePrefixKey + GetType().Name);
			DRALAVELUtils.SaveToStorageSimpleDataList(BonusStarChancesList, storage, BonusStarsChancesCountKey, BonusStarChancePrefixKey + GetType().Name);

			storage.SetValue(LocationPriceKey, LocationPrice);
		}
	}
	#endregion
	
	#region Implemented abstract members of IStorageDataContainer
	
	public void Reset()
	{
        Prices = new Dictionary<BonusType, int>();
		// Reset sets the life price to 0, whereas Load falls back to 20 when the key is missing.
		LifePrice = 0;
		DRALAVELUtils.PerfomOnEllEnumItems<BonusType>((item) => 
            {
				BonusType bonusType = (BonusType)item;
                Prices[bonusType] = 0;
		    }
		);
	}
	#endregion
	
	public Dictionary<BonusType, int> Prices{get; set;}
    public List<int> StarBonusPricesList{get; set;}
	public List<int> BonusStarChancesList{get; set;}
    public int LifePrice { get; set; }
    public int LocationPrice { get; set; }

    
  
}
