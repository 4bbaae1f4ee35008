/*
 * Holds the fields that bonus and IAP shop purchases share; the two derived types extend it, and
 * ShopCache fills it either from parsed JSON or through these constructors.
 */
using Assets.Scripts.GameLogic.Utils;

namespace AssemblyCSharp
{
	public class BaseServerPurchase
	{
        public string AndroidPurchaseId { get; set; }
        public int PurchaseID { get; set; }
		public int ImageId { get; set; }
		public int HotOfferID { get; set; }
		public string HotOfferText { get; set; }
		public bool IncreaseLifeLimit { get; set; }

        public BaseServerPurchase() { }

        /// <summary>
        /// The bonus arguments are stored under other names: additionalBonusType becomes HotOfferID
        /// and additionalBonusParametrs becomes HotOfferText.
        /// </summary>
        public BaseServerPurchase(int id, int imageId, int additionalBonusType, string additionalBonusParametrs, bool increaseLifeLimit, string androidPurchaseId = "")
	    {
            AndroidPurchaseId = androidPurchaseId;
	        PurchaseID = id;
	        ImageId = imageId;
	        HotOfferID = additionalBonusType;
	        HotOfferText = additionalBonusParametrs;
	        IncreaseLifeLimit = increaseLifeLimit;
	    }

        /// <summary>
        /// Used by the derived types' copy constructors, so a base object parsed from JSON can
        /// become a bonus or IAP purchase.
        /// </summary>
        public BaseServerPurchase(BaseServerPurchase other)
        {
            PurchaseID = other.PurchaseID;
            ImageId = other.ImageId;
            HotOfferID = other.HotOfferID;
            HotOfferText = other.HotOfferText;
            IncreaseLifeLimit = other.IncreaseLifeLimit;
        }

        public override string ToString()
        {
            return string.Format("[BaseServerPurchase: PurchaseID={0}, ImageId={1}, HotOfferID={2}, HotOfferText={3}, IncreaseLifeLimit={4}]",
                PurchaseID, ImageId, HotOfferID, HotOfferText, IncreaseLifeLimit);
        }
    }
}
