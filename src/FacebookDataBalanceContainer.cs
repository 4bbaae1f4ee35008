/// <summary>
/// Holds two time periods and a gift price for a new friend, each under a fixed key that ignores
/// the prefix argument. Reset and Load share the defaults 3, 5 and 0, so a storage that is missing
/// a key yields the same value as a fresh container. Load reads each key directly and does not call
/// Reset.
/// </summary>
public class FacebookDataBalanceContainer : IStorageDataContainer
{
	private const string UpdatePlayerInfoTimePeriodMinKey = "UPDATE_PLAYER_INFO_TIME_PERIOD";
	private const string CheckNewInGameFriendsTimePeriodMinKey = "CHECK_NEW_IN_GAME_FRIENDS_TIME_PERIOD";
	private const string GiftPriceForNewFriendKey = "GIFT_PRICE_FOR_NEW_FRIEND";

	public FacebookDataBalanceContainer()
	{
		Reset();
	}

	#region Implemented abstract members of IStorageDataContainer
	public void Save(StorageBase storage, string prefix = "")
	{
		storage.SetValue(UpdatePlayerInfoTimePeriodMinKey, UpdatePlayerInfoTimePeriodMin);
		storage.SetValue(CheckNewInGameFriendsTimePeriodMinKey, CheckNewInGameFriendsTimePeriodMin);
		storage.SetValue(GiftPriceForNewFriendKey, GiftPriceForNewFriend);
	}

	public void Load(StorageBase storage, string prefix = "")
	{
		UpdatePlayerInfoTimePeriodMin = storage.LoadValue(UpdatePlayerInfoTimePeriodMinKey, 3);
		CheckNewInGameFriendsTimePeriodMin = storage.LoadValue(CheckNewInGameFriendsTimePeriodMinKey, 5);
		GiftPriceForNewFriend = storage.LoadValue(GiftPriceForNewFriendKey, 0);
	}

	public void Reset()
	{
		UpdatePlayerInfoTimePeriodMin = 3;
		CheckNewInGameFriendsTimePeriodMin = 5;
		GiftPriceForNewFriend = 0;
	}
	#endregion

	public int UpdatePlayerInfoTimePeriodMin { get; set; }

	public int CheckNewInGameFriendsTimePeriodMin { get; set; }

	public int GiftPriceForNewFriend { get; set; }
}
