namespace Game.Tests
{
    using System.Collections.Generic;
    using Xunit;

    /// <summary>Issue 7: the localization table and the app store.</summary>
    public class TextAndPurchaseTests
    {
        /// <summary>A text that is no key comes back unchanged, as labels holding final text need.</summary>
        [Theory]
        [InlineData("open_location_desc", "Collect {0} more stars or open it now for {1} coins.")]
        [InlineData("Level 12", "Level 12")]
        public void TranslateGivesTheTableTextOrTheKey(string key, string text)
        {
            TestGame.Fresh();

            Assert.Equal(text, key.Translate());
        }

        /// <summary>
        /// On the main menu of a started game; the device is offline, so the store is not asked and
        /// the player is told so.
        /// </summary>
        [Fact]
        public void PurchaseEndsUnpaidAndGrantsNothing()
        {
            TestGame.Fresh();
            GameHost.Start(false);
            Profile.Instance.GameSessionContainer.Gold = 40;
            var credited = new List<IAPInfo>();
            var results = new List<IAPStoreBase.PurchaseResultType>();
            IAPManager.Instance.EventPurchasedSuccessfull += credited.Add;

            IAPStoreHelper.Purchase(new IAPInfo { StoreID = "Item-1" }, (storeInfo, result) => results.Add(result));
            TestGame.Frames(30);

            Assert.DoesNotContain(IAPStoreBase.PurchaseResultType.Purchased, results);
            Assert.Empty(credited);
            Assert.Equal(40, Profile.Instance.GameSessionContainer.Gold);
            Assert.Equal("internetNoReachable".Translate(), PopUpManager.Instance.GetComponentByPopUpType<UIOneButtonPopUp>(PopUpManager.PopUpType.OneButton).Text);
        }
    }
}
