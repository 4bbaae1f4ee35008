/*
 * Groups named shop purchases into a pack and writes it as a JSON object with "Name" and
 * "Purchases" keys, the shape ShopCache parses back.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class BaseServerPack 
	{
		
		public string PackName {get;set;}

		public List<BaseServerPurchase> PurchaseList {get;set;}
		public string ToJson()
		{
			return "{" + 
						string.Format(" \"Name\":\"{0}\", \"Purchases\":{1}", PackName, PurchaseList.ToJson() ) + 
					"}";
		}

        public override string ToString()
        {
            return string.Format("[BaseServerPack: PackName={0}, PurchaseList={1}]", PackName, PurchaseList);
        }    
	}
}
