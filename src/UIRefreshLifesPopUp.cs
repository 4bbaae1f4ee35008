	/*
	 * Popup that sells a life refill for gold, showing the price from the balance data in its
	 * title. With enough gold the refresh handler deducts the price, adds 5 lives, closes the
	 * popup and reports tracking and analytics events; otherwise it closes the popup and opens the
	 * shop. Both the refresh and back handlers end by clearing the ServerDataManager flag
	 * IsUpdatingUserDataByServerTransactionBloked.
	 */
	using UnityEngine;
	using UnityEngine.UI;

	[System.Serializable]
	public class UIRefreshLifesPopUp : MonoBehaviour
	{
		[SerializeField]
		private Text _title;


		private void OnEnable()
		{
			_title.text =(string.Format(StringExtensions.Translate("restore_lifes_title_Android"), 
				SingletonGameObject<Balance>.Instance.GetContainer<BonusPriceDataBalanceContainer>().LifePrice));
		}

		public void OnRefreshButtonHandler()
		{
			LifeController lifeController = Singleton<LifeController>.Instance;

			GameSessionDataContainer gameSessionContainer = SingletonGameObject<Profile>.Instance.GameSessionContainer;

			BonusPriceDataBalanceContainer bonusPriceDataBalanceContainer = SingletonGameObject<Balance>.Instance.
				GetContainer<BonusPriceDataBalanceContainer>();

			if (gameSessionContainer.Gold >= bonusPriceDataBalanceContainer.LifePrice)
			{
				gameSessionContainer.Gold -= bonusPriceDataBalanceContainer.LifePrice;
				lifeController.AddLife(5);
				SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
				Singleton<EventsTrackersManager>.Instance.CallLivesRerstoreMadeEvent();
				Umeng.GA.Buy("items-4", 5, 20);

			}
			else
			{
				SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
				UIShopPopup.Open(null, 2);

			}
			// Cleared on both the paid path and the shop path.
			SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = false;
		}

		public void OnBackButtonHandler()
		{
			SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
			SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = false;
		}
	}
