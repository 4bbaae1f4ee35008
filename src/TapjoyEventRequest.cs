	/*
	 * Defines the numeric codes 1 to 4 for Tapjoy event request types (in-app purchase, virtual
	 * good, currency, navigation) beside fields describing one request.
	 */
	using UnityEngine;


	public class TapjoyEventRequest
	{
		public const int TYPE_IN_APP_PURCHASE = 1;
		public const int TYPE_VIRTUAL_GOOD = 2;
		public const int TYPE_CURRENCY = 3;
		public const int TYPE_NAVIGATION = 4;

		private string eventGuid;
		public int type;
		public string identifier;
		public int quantity;


		public TapjoyEventRequest (string eventGuid, int type, string identifier, int quantity)
		{
			
		}

		public void EventRequestCompleted ()
		{
			
		}

		public void EventRequestCancelled ()
		{
			
		}
	}
