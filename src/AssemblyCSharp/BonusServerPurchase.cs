/*
 * Adds bonus counts, a price and a description to the shared purchase fields; ShopCache builds
 * these with the full constructor for its default data, or with the copy constructor followed by
 * setting the extra fields when parsing JSON.
 */
using System.Collections.Generic;
using Assets.Scripts.GameLogic.Utils;

namespace AssemblyCSharp
{
	public class BonusServerPurchase : BaseServerPurchase
	{
        public BonusServerPurchase() { }

		public BonusServerPurchase(        
			int id,
			Dictionary<BonusType, int> bonuses,
			int imageId,
			int price,
			string description, 
			bool increaseLifeLimit,
			int additionalBonusType, 
			string additionalBonusParametrs,
            string androidPurchaseId = "") : base(id, imageId, additionalBonusType, additionalBonusParametrs, increaseLifeLimit, androidPurchaseId)
		{
            AndroidPurchaseId = androidPurchaseId;
			Bonuses = bonuses;
			Price = price;
			Description = description;
        }

        /// <summary>
        /// Bonuses, Price and Description keep their defaults here, so the caller must assign them
        /// afterwards.
        /// </summary>
        public BonusServerPurchase(BaseServerPurchase baseServerPurchase) : base(baseServerPurchase)
        {
        }

	    public Dictionary<BonusType, int> Bonuses { get; set; }
		public int Price { get; set; }
		public string Description { get; set; }	

        public override string ToString()
        {
            return base.ToString() + string.Format("[BonusServerPurchase: Bonuses={0}, Price={1}, Description={2}, IncreaseLifeLimit={3}]", Bonuses, Price, Description, IncreaseLifeLimit);
        }
    }
}
