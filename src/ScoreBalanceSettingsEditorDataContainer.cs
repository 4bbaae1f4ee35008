/*
 * Holds score-balance prices: five flat values, plus two dictionaries priced per BonusType and per
 * MobsInfo.BonusMobType. Each value is stored in a StorageBase under a key built from the prefix,
 * SCORE_BALANCE_PRICE and the value's name. Reset builds zeroed dictionaries, Load starts from
 * Reset and overwrites each value from storage, and Save writes the same keys back.
 */
using System.Collections.Generic;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;

public class ScoreBalanceSettingsEditorDataContainer : IStorageDataContainer
{
    private const string ScoreBalancePriceKey = "SCORE_BALANCE_PRICE";

    public float MobPrice { get; set; }
    public float PathPrice { get; set; }
    public Dictionary<MobsInfo.BonusMobType, float> BonusMobsPrices { get; set; }
    public float ComboMultipler { get; set; }
    public float CountMultipler { get; set; }
    public Dictionary<BonusType, float> BonusAffectedAdditionalPrices { get; set; }
    public float BonusMobAffectedAdditionalPrice { get; set; }

    public ScoreBalanceSettingsEditorDataContainer()
    {
        this.Reset();
    }

    public void Load(StorageBase storage, string prefix = "")
    {
        this.Reset();

        // Keys join the prefix, SCORE_BALANCE_PRICE and the name, e.g. prefix "A_" gives
        // "A_SCORE_BALANCE_PRICEMobPrice"; the multipliers fall back to 1.0 here, whereas Reset
        // sets them to 0.
        this.MobPrice = storage.LoadValue(prefix + ScoreBalancePriceKey + "MobPrice", 0.0f);
        this.PathPrice = storage.LoadValue(prefix + ScoreBalancePriceKey + "PathPrice", 0.0f);
        this.ComboMultipler = storage.LoadValue(prefix + ScoreBalancePriceKey + "ComboMultipler", 1.0f);
        this.CountMultipler = storage.LoadValue(prefix + ScoreBalancePriceKey + "CountMultipler", 1.0f);
        this.BonusMobAffectedAdditionalPrice = storage.LoadValue(prefix + ScoreBalancePriceKey + "BonusMobAffectedAdditionalPrice", 0.0f);

        DRALAVELUtils.PerfomOnEllEnumItems<BonusType>((item) =>
        {
            var bonusType = (BonusType)item;
            // Joining the enum to a string uses its member name, the same text Save gets from
            // ToString, so loaded and saved keys match.
            this.BonusAffectedAdditionalPrices[bonusType] = storage.LoadValue(prefix + ScoreBalancePriceKey + "BonusAffectedAdditionalPrices" + bonusType, 0.0f);
        });

        DRALAVELUtils.PerfomOnEllEnumItems<MobsInfo.BonusMobType>((item) =>
        {
            var bonusMobType = (MobsInfo.BonusMobType)item;
            this.BonusMobsPrices[bonusMobType] = storage.LoadValue(prefix + ScoreBalancePriceKey + "BonusMobsPrices" + bonusMobType, 0.0f);
        });
    }

    /// <summary>
    /// Save reads both dictionaries by indexer, so each item the enum helper yields needs the entry
    /// created here or by Load.
    /// </summary>
    public void Reset()
    {
        MobPrice = 0.0f;
        PathPrice = 0.0f;
        ComboMultipler = 0.0f;
        CountMultipler = 0.0f;
        BonusMobAffectedAdditionalPrice = 0.0f;

        BonusAffectedAdditionalPrices = new Dictionary<BonusType, float>();
        DRALAVELUtils.PerfomOnEllEnumItems<BonusType>((item) =>
        {
            var bonusType = (BonusType)item;
            this.BonusAffectedAdditionalPrices.Add(bonusType, 0.0f);
        });

        BonusMobsPrices = new Dictionary<MobsInfo.BonusMobType, float>();
        DRALAVELUtils.PerfomOnEllEnumItems<MobsInfo.BonusMobType>((item) =>
        {
            var bonusMobType = (MobsInfo.BonusMobType)item;
            this.BonusMobsPrices.Add(bonusMobType, 0.0f);
        });
    }

    public void Save(StorageBase storage, string prefix = "")
    {
        storage.SetValue(prefix + ScoreBalancePriceKey + "MobPrice", MobPrice);
        storage.SetValue(prefix + ScoreBalancePriceKey + "PathPrice", PathPrice);
        storage.SetValue(prefix + ScoreBalancePriceKey + "ComboMultipler", ComboMultipler);
        storage.SetValue(prefix + ScoreBalancePriceKey + "CountMultipler", CountMultipler);
        storage.SetValue(prefix + ScoreBalancePriceKey + "BonusMobAffectedAdditionalPrice", BonusMobAffectedAdditionalPrice);

        DRALAVELUtils.PerfomOnEllEnumItems<BonusType>((item) =>
        {
            var bonusType = (BonusType)item;
            // Indexing throws KeyNotFoundException if an item has no entry; the filling done by
            // Reset or Load prevents this when the helper yields the same items.
            storage.SetValue(prefix + ScoreBalancePriceKey + "BonusAffectedAdditionalPrices" + bonusType.ToString(), BonusAffectedAdditionalPrices[bonusType]);
        });

        DRALAVELUtils.PerfomOnEllEnumItems<MobsInfo.BonusMobType>((item) =>
        {
            var mobType = (MobsInfo.BonusMobType)item;
            storage.SetValue(prefix + ScoreBalancePriceKey + "BonusMobsPrices" + mobType.ToString(), BonusMobsPrices[mobType]);
        });
    }
}
