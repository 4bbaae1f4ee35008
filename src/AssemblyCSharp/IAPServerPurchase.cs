/*
 * Purchase bought through a platform store: adds the store product id, the caps reward and a
 * display price to the shared purchase fields.
 */
namespace AssemblyCSharp
{
	public class IAPServerPurchase : BaseServerPurchase
	{
		public IAPServerPurchase(
			int id,
			int imageId, 
			int additionalBonusType, 
			string additionalBonusParametrs,
			string platformShopID, 
			int capsReward, 
			string formatedPrice, 
            bool increaseLifeLimit,
            string androidPurchaseId = "") : base(id, imageId, additionalBonusType, additionalBonusParametrs, increaseLifeLimit, androidPurchaseId)
		{
            AndroidPurchaseId = androidPurchaseId;
            PlatformShopID = platformShopID;
			CapsReward = capsReward;
			FormatedPrice = formatedPrice;
		}

        public IAPServerPurchase() { }

        /// <summary>
        /// Copies the shared fields only; ShopCache then sets CapsReward, FormatedPrice and
        /// PlatformShopID with an object initializer.
        /// </summary>
        public IAPServerPurchase(BaseServerPurchase baseServerPurchase) : base(baseServerPurchase) 
        {
        }

	    /// <summary>
	    /// Only IAPInfo and PlatformShopID come from the store info; every inherited field keeps
	    /// its default.
	    /// </summary>
	    public IAPServerPurchase(StoreIAPInfo storeIAPInfo)
	    {
	        IAPInfo = storeIAPInfo;
            PlatformShopID = storeIAPInfo.StoreID;
	    }

		public string PlatformShopID { get; set; }
		public int CapsReward { get; set; }
		public string FormatedPrice { get; set; }

        public StoreIAPInfo IAPInfo { get; set; }
	}
}
