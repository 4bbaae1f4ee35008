/*
 * Keeps the shop's bonus and IAP packs in memory and announces through EventShopCacheLoaded when
 * they are ready. LoadShopData fills both through GetCachedData, which parses saved data or builds
 * a fixed default set, round-trips it through JSON and writes it to disk. When the network is
 * reachable, reqIAP then builds the IAP config list, initialises IAPManager and sets prices and
 * Android ids by caps reward. Once Inited is true, later loads only raise the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;

namespace AssemblyCSharp
{
    public class ShopCache : Singleton<ShopCache>
    {
        public ShopCache()
        {
        }

        /// <summary>
        /// Built once from Application.persistentDataPath when the class is first used;
        /// GetCachedData writes both files after building its defaults.
        /// </summary>
        public static readonly string PathToBonusShopCache = Application.persistentDataPath + "/bonusShopCacheFileAndroid.binary";
        public static readonly string PathToIAPShopCache = Application.persistentDataPath + "/iapShopCacheFileAndroid.binary";

        public event Action<bool> EventShopCacheLoaded; // (sucess)

        public List<ConfigIAPInfo> IAPsConfigsList { get; private set; }

        public BaseServerPack IAPack { get; private set; }

        public BaseServerPack BonusPack { get; private set; }

        public bool Inited { get; private set; }

        /// <summary>
        /// BonusPack is replaced before the keys are checked, so a missing "Name" or "Purchases"
        /// key returns false and leaves a pack whose name and list are null.
        /// </summary>
        private bool ParseBonusPackJson(string json)
        {
            BonusPack = new BaseServerPack();
            IDictionary dict = json.DictionaryFromJson();

            if (dict.Contains("Name") && dict.Contains("Purchases"))
            {
                BonusPack.PackName = (string)dict["Name"];
                BonusPack.PurchaseList = ParseBonusesJsonArray(dict["Purchases"] as Array);

                return true;
            }

            return false;
        }

        private bool ParseIapPackJson(string json)
        {
            IAPack = new BaseServerPack();
            IDictionary dict = json.DictionaryFromJson();

            if (dict.Contains("Name") && dict.Contains("Purchases"))
            {
                IAPack.PackName = (string)dict["Name"];
                IAPack.PurchaseList = ParseIapsJsonArray(dict["Purchases"] as Array);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Each (int) and (bool) cast unboxes, so the JSON parser must have stored exactly that
        /// type; a missing key throws KeyNotFoundException and any other boxed type throws
        /// InvalidCastException.
        /// </summary>
        private BaseServerPurchase GetBasePurchase(Dictionary<string, object> baseData)
        {
            return new BaseServerPurchase
            {
                PurchaseID = (int)baseData["PurchaseID"],
                HotOfferID = (int)baseData["HotOfferID"],
                HotOfferText = (string)baseData["HotOfferText"],
                ImageId = (int)baseData["ImageId"],
                IncreaseLifeLimit = (bool)baseData["IncreaseLifeLimit"],
                AndroidPurchaseId = (string)baseData["AndroidPurchaseId"]
            };
        }

        private BaseServerPurchase GetBonusPurchase(Dictionary<string, object> bonusData)
        {
            var bonusPurchase = new BonusServerPurchase(GetBasePurchase(bonusData));
            bonusPurchase.Bonuses = new Dictionary<BonusType, int>();

            // If "Bonuses" is not a Dictionary<string, object>, the as-cast gives null and the
            // loop below throws.
            var bonuses = bonusData["Bonuses"] as Dictionary<string, object>;
            foreach (var bonus in bonuses)
            {
                // Each key must be a BonusType name or Enum.Parse throws; for example "BallGun": 2
                // becomes BallGun mapped to 2.
                bonusPurchase.Bonuses.Add((BonusType)Enum.Parse(typeof(BonusType), bonus.Key), (int)bonus.Value);
            }

            bonusPurchase.Price = (int)bonusData["Price"];
            bonusPurchase.Description = (string)bonusData["Description"];
            bonusPurchase.AndroidPurchaseId = (string)bonusData["AndroidPurchaseId"];

            return bonusPurchase;
        }

        private BaseServerPurchase GetIAPurchase(Dictionary<string, object> iapData)
        {
            // FormatedPrice starts as the translation of "get"; reqIAP replaces it for the four
            // caps rewards it handles.
            return new IAPServerPurchase(GetBasePurchase(iapData))
            {
                CapsReward = (int)iapData["CapsReward"],
                FormatedPrice = "get".Translate(),
                PlatformShopID = (string)iapData["PlatformShopID"]
            };
        }

        /// <summary>
        /// A null array gives an empty list; each element must be a Dictionary&lt;string,
        /// object&gt; or the cast throws.
        /// </summary>
        private List<BaseServerPurchase> ParseBonusesJsonArray(Array bonusItemsData)
        {
            var loadedItem = new List<BaseServerPurchase>();

            if (bonusItemsData != null)
            {
                foreach (var o in bonusItemsData)
                {
                    loadedItem.Add(GetBonusPurchase((Dictionary<string, object>)o));
                }
            }

            return loadedItem;
        }

        private List<BaseServerPurchase> ParseIapsJsonArray(Array iapItemsData)
        {
            var loadedItem = new List<BaseServerPurchase>();

            if (iapItemsData != null)
            {
                foreach (var o in iapItemsData)
                {
                    loadedItem.Add(GetIAPurchase((Dictionary<string, object>)o));
                }
            }

            return loadedItem;
        }

        /// <summary>
        /// When online, GetCachedData runs first because reqIAP reads IAPack, and listeners get
        /// EventShopCacheLoaded twice, once from each call; when offline they get it once.
        /// </summary>
        public void LoadShopData()
        {
            Debug.Log("Loading shop data");

            // Once loaded, repeated calls skip all loading and only raise the event with true.
            if (Inited)
            {
                Debug.Log("Allready inited");
                EventShopCacheLoaded.SafeInvoke(true);
                return;
            }

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GetCachedData();
                reqIAP();
            }
            else 
                GetCachedData();
        }

        private void reqIAP()
        {
            IAPsConfigsList = new List<ConfigIAPInfo>();
            // The foreach casts every list item to IAPServerPurchase, so a non-IAP entry in IAPack
            // throws InvalidCastException; one empty ConfigIAPInfo is added per purchase.
            foreach (IAPServerPurchase purchase in IAPack.PurchaseList)
            {
                var configInfo = new ConfigIAPInfo();
                IAPsConfigsList.Add(configInfo);
            }

            Singleton<IAPManager>.InitInstance();

            foreach (IAPServerPurchase purchase in IAPack.PurchaseList)
            {
                // Prices and Android ids are keyed by CapsReward: 20, 45, 100 and 180 each get
                // their own values, and any other reward keeps what parsing gave it, such as the
                // translated "get" text.
                switch (purchase.CapsReward)
                {
                    case 20:
                        purchase.FormatedPrice = "2 元";
                        purchase.AndroidPurchaseId = "Item-1";
                        break;
                    case 45:
                        purchase.FormatedPrice = "4 元";
                        purchase.AndroidPurchaseId = "Item-2";
                        break;
                    case 100:
                        purchase.FormatedPrice = "8 元";
                        purchase.AndroidPurchaseId = "Item-3";
                        break;
                    case 180:
                        purchase.FormatedPrice = "12 元";
                        purchase.AndroidPurchaseId = "Item-4";
                        break;
                }
            }

            Inited = true;

            EventShopCacheLoaded.SafeInvoke(Inited);
        }

        private void GetCachedData()
        {
            // In this branch the bonus pack is read from its file, but the IAP pack comes from the
            // bundled Resources asset "Binary/iapShopCacheFileAndroid" rather than from
            // PathToIAPShopCache.
            if (File.Exists("file://" + PathToBonusShopCache))
            {
                Debug.Log("Load saved data");

                ParseBonusPackJson(File.ReadAllText("file://" + PathToBonusShopCache));

                // Resources.Load returns null when the asset is absent, and the as-cast then makes
                // .text throw.
                ParseIapPackJson((Resources.Load("Binary/iapShopCacheFileAndroid") as TextAsset).text);

                Inited = true;

                EventShopCacheLoaded.SafeInvoke(Inited);
                return;
            }

            Debug.Log("load defaults");

            // Constructor arguments are id, bonuses, imageId, price, description,
            // increaseLifeLimit, additionalBonusType, additionalBonusParametrs and
            // androidPurchaseId; for example, id 8 has image 5, price 399, five Life bonuses and
            // raises the life limit.
            BonusPack = new BaseServerPack
            {
                PackName = "Default",
                PurchaseList = new List<BaseServerPurchase>
                {
                    new BonusServerPurchase(1,
                        new Dictionary<BonusType, int>
                        {
                            {BonusType.BallGun, 1}, {BonusType.MagicEraser, 0}, {BonusType.Minefield, 0}
                        }, 1, 8, 
                        null, false, 0, null, string.Empty),
                    new BonusServerPurchase(2,
                        new Dictionary<BonusType, int>
                        {
                            {BonusType.BallGun, 0}, {BonusType.MagicEraser, 1}, {BonusType.Minefield, 0}
                        }, 1, 6, null, false, 0, null, string.Empty),
                    new BonusServerPurchase(3,
                        new Dictionary<BonusType, int>
                        {
                            {BonusType.BallGun, 0}, {BonusType.MagicEraser, 0}, {BonusType.Minefield, 1}
                        }, 1, 3, null, false, 0, null, string.Empty),
                    new BonusServerPurchase(7,
                        new Dictionary<BonusType, int>
                        {
                            {BonusType.BallGun, 2}, {BonusType.MagicEraser, 2}, {BonusType.Minefield, 2}
                        }, 3, 179, null, false, 0, null, "Item-5"),
                    new BonusServerPurchase(8,
                        new Dictionary<BonusType, int>
                        {
                            {BonusType.BallGun, 0}, {BonusType.MagicEraser, 0}, {BonusType.Minefield, 0},
                            {BonusType.Life, 5}
                        }, 5, 399, null, true, 0, null, "Item-6"),
                    new BonusServerPurchase(12,
                        new Dictionary<BonusType, int>
                        {
                            {BonusType.BallGun, 15}, {BonusType.MagicEraser, 15}, {BonusType.Minefield, 15}
                        }, 4, 319, null, false, 0, null, "Item-7"),
                }
            };

            // Arguments are id, imageId, hot offer type and text, store product id, caps reward,
            // display price, increaseLifeLimit and Android id, so the first item gives 20 caps
            // under "200cap_sky".
            IAPack = new BaseServerPack
            {
                PackName = "Default",
                PurchaseList = new List<BaseServerPurchase>
                {
                    new IAPServerPurchase(1, 1, 0, null, "200cap_sky", 20, null, false, "Item-1"),
                    new IAPServerPurchase(2, 2, 0, null, "500cap_sky", 45, null, false, "Item-2"),
                    new IAPServerPurchase(3, 3, 0, null, "1400cap_sky", 100, null, false, "Item-3"),
                    new IAPServerPurchase(4, 4, 0, null, "2500cap_sky", 180, null, false, "Item-4")
                }
            };

            // The defaults go out to JSON and back, so BonusPack and IAPack end up as parsed
            // objects built the same way as cached data, and the same text is written to disk.
            string bonusShopCacheFile = BonusPack.ToJson();
            string iapShopCacheFile = IAPack.ToJson();

            ParseBonusPackJson(bonusShopCacheFile);
            ParseIapPackJson(iapShopCacheFile);

            File.WriteAllText(PathToBonusShopCache, bonusShopCacheFile);
            File.WriteAllText(PathToIAPShopCache, iapShopCacheFile);

            Inited = true;

            EventShopCacheLoaded.SafeInvoke(Inited);
        }
    }
}
