	/*
	 * Fills a popup offering to unlock the location held in the static Location field, and charges
	 * gold for it on a buy press. OnEnable reads current stars, the star target and the gold
	 * price, then picks one of three title texts. OnBuyButtonPressed closes the popup first; with
	 * enough gold it deducts the price, records the location as last opened, refreshes the
	 * location controller, fires tracking events and may load comics, otherwise it opens the shop.
	 */
	using System;
	using UnityEngine;
	using UnityEngine.UI;



	[Serializable]
	public class UIOpenLocation : MonoBehaviour
	{
		[SerializeField]
		private Text _description;
		[SerializeField]
		private Text _title;

		/// <summary>
		/// Static, so whatever code sets it before the popup is enabled chooses the location for
		/// both the texts and the purchase.
		/// </summary>
		public static int Location = 1;

		/// <summary>
		/// Cached in OnEnable and reused by OnBuyButtonPressed, so the popup must be enabled before
		/// a buy press.
		/// </summary>
		private int _locationPrice;

		private void OnEnable()
		{
			int curentStar = SingletonGameObject<Profile>.Instance.GameSessionContainer.Stars;
			int starsForLocationOpen = SingletonGameObject<LocationsController>.Instance.GetTargetStarsForLocation(Location);

			_locationPrice = SingletonGameObject<Balance>.Instance.GetContainer<BonusPriceDataBalanceContainer>().LocationPrice;

			Debug.Log("当前位置：" + SKGamehelp.CurentLevel);
			// UmengLock must parse as an int, or OnEnable throws. At or past that threshold the
			// popup only shows a coming-soon title, and backUIType records it.
			if (SKGamehelp.LevelLock >= int.Parse(SKGamehelp.UmengLock))
			{
				SKGamehelp.backUIType = SKGamehelp.BackType.levelLock;
				_title.text = "精彩内容，敬请期待！";
				_description.text = string.Empty;
			}
			else if(Location==11)
			{
				_title.text = "敬请期待";
				_description.text = string.Empty;
			}
			else
			{
				_title.text = string.Format(StringExtensions.Translate("open_location_title"), StringExtensions.Translate("location" + Location));
				// Shows the stars still missing, for example a target of 30 with 24 owned shows 6,
				// followed by the gold price.
				_description.text = string.Format(StringExtensions.Translate("open_location_desc"), starsForLocationOpen - curentStar, _locationPrice);

			}

		}

		public void OnBackButtonPressed()
		{
			SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
		}

		public void OnBuyButtonPressed()
		{
			SKGamehelp.backUIType = SKGamehelp.BackType.none;
			GameSessionDataContainer gameSessionContainer = SingletonGameObject<Profile>.Instance.GameSessionContainer;

			SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

			if (gameSessionContainer.Gold >= _locationPrice)
			{
				gameSessionContainer.Gold -= _locationPrice;
				gameSessionContainer.LastOpenedLocation = Location;
				SingletonGameObject<LocationsController>.Instance.RefreshInfo(true);
				Singleton<EventsTrackersManager>.Instance.CallLocationPurchasedEvent(Location);
				Singleton<EventsTrackersManager>.Instance.CallAnyWorldUnlockedMadeEvent(Location, "caps");
				ShowComicsIsNeed();
			}
			else
			{
				UIShopPopup.Open(null, 2);
			}
		}

		private void ShowComicsIsNeed()
		{
			GameSessionDataContainer data = SingletonGameObject<Profile>.Instance.GameSessionContainer;
			int comicsLevelId = SingletonGameObject<LocationsController>.Instance.LastOpenedComics();
			// Loads comics only for an id newer than the last viewed one, recording it first so
			// the same comics are not shown again.
			if (comicsLevelId > data.LastViewedComics)
			{
				data.LastViewedComics = comicsLevelId;
				DragComics.ComicsId = comicsLevelId;
				DragComics.OpenNextLevel = true;
				ScenesHelper.LoadSceneWithWaitingScreenAsync("Comics", (comicSceneName) =>
				 {
					 SingletonGameObject<UIFrontendManager>.Instance.gameObject.SetActive(false);
				}, 2);
			}
		}
	}
