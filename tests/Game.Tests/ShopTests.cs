namespace Game.Tests
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using Assets.Scripts.GameLogic.Utils;
    using AssemblyCSharp;
    using UnityEngine;
    using Xunit;
    using static Game.Tests.TestGame;

    /// <summary>Lives and their timer, the shop, the rewarded video.</summary>
    public class ShopTests
    {
        const string StartPointFormat = "MM/dd/yyyy HH:mm:ss";

        /// <summary>
        /// A new device. The game's static events and flags outlive the engine's reset (they last
        /// as long as the process, as in Unity); a new device starts them empty, so no profile or
        /// shop of an earlier test, or of the reset's teardown, answers them.
        /// </summary>
        static string Fresh()
        {
            string folder = TestGame.Fresh();
            foreach (var type in new[] { typeof(Vungle), typeof(UIBonusPurchaseButton), typeof(UIAPurchaseButton) })
            {
                foreach (EventInfo staticEvent in type.GetEvents(BindingFlags.Public | BindingFlags.Static))
                {
                    type.GetField(staticEvent.Name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                }
            }
            UIShopPopup._canbuy = UIBonusPurchaseButton._canbuy = BonusShopTwelve._canbuy = true;
            return folder;
        }

        /// <summary>The game started and the map open.</summary>
        static string OnTheMap()
        {
            string folder = Fresh();
            GameHost.Start(false);
            TestGame.Do("tap OnGameButtonClicked");
            return folder;
        }

        /// <summary>The refill timer's stored start point, as if that many seconds had passed.</summary>
        static void PassSeconds(int seconds)
        {
            DateTime start = DateTime.ParseExact(PlayerPrefs.GetString("lifestartpoint"), StartPointFormat, CultureInfo.InvariantCulture);
            PlayerPrefs.SetString("lifestartpoint", start.AddSeconds(-seconds).ToString(StartPointFormat, CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }

        static void Restart(string folder)
        {
            TestGame.Restart(folder);
            GameHost.Start(false);
            TestGame.Do("tap OnGameButtonClicked");
        }

        [Fact]
        public void ALevelStartSpendsALifeThatTheTimerBringsBackAfterARestart()
        {
            string folder = OnTheMap();
            TestGame.Do("tap Level1");
            TestGame.Do("tap PlayButtonClicked");
            TestGame.Frames(60);
            TestGame.Do("tap Pause");
            TestGame.Do("tap OnBackToMapClicked");
            TestGame.Frames(60);

            Assert.Contains("text _lifes: 4", TestGame.Screen());
            Assert.Contains("text _timer: 07:5", TestGame.Screen());
            // The back key on the map saves the profile and quits.
            TestGame.Do("key Escape");
            Assert.True(EngineLoop.QuitRequested);
            PassSeconds(481);
            Restart(folder);

            Assert.Contains("text _lifes: 5", TestGame.Screen());
            Assert.Equal("-1", PlayerPrefs.GetString("lifestartpoint"));
        }

        /// <summary>
        /// Lives spent from a full count come back one per 480 s, counted from the stored start, on
        /// a device that reads dates day first as well.
        /// </summary>
        [Theory]
        [InlineData(1, 481, 5, -1, "")]
        [InlineData(3, 961, 4, 479, "")]
        [InlineData(3, 961, 4, 479, "en-GB")]
        public void LivesComeBackOnePerPeriodAcrossARestart(int spent, int passed, int lives, int secondsToNextLife, string culture)
        {
            CultureInfo deviceCulture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                string folder = OnTheMap();
                for (int i = 0; i < spent; i++)
                {
                    LifeController.Instance.SpendLife();
                }
                TestGame.Frames(1);
                Profile.Instance.Save();
                PassSeconds(passed);
                Restart(folder);

                Assert.Equal(lives, LifeController.Instance.Count);
                Assert.InRange(LifeController.Instance.SecondsToNextLife, secondsToNextLife - 5, secondsToNextLife);
            }
            finally
            {
                CultureInfo.CurrentCulture = deviceCulture;
            }
        }

        /// <summary>
        /// At 0 nothing is spent; from the limit a spend starts the timer; above the limit (a gift at
        /// full lives) it starts none.
        /// </summary>
        [Theory]
        [InlineData(-5, 0, true)]
        [InlineData(0, 4, true)]
        [InlineData(2, 6, false)]
        public void SpendingALife(int before, int lives, bool timerRuns)
        {
            OnTheMap();
            for (int i = 0; i > before; i--)
            {
                LifeController.Instance.SpendLife();
            }
            if (before > 0)
            {
                LifeController.Instance.AddLife(before);
            }

            LifeController.Instance.SpendLife();
            TestGame.Frames(1);

            Assert.Equal(lives, LifeController.Instance.Count);
            Assert.Equal(timerRuns, LifeController.Instance.SecondsToNextLife > 470);
        }

        /// <summary>
        /// At 0 lives, the timer started 300 s before, Play opens the refill: 20 caps buy five lives,
        /// and the next level start spends one and starts a fresh timer; with fewer caps the coin
        /// packs open.
        /// </summary>
        [Theory]
        [InlineData(25, 5, 5)]
        [InlineData(19, 19, 0)]
        public void RefillingLivesAtZero(int gold, int goldAfter, int lives)
        {
            string folder = OnTheMap();
            for (int i = 0; i < 5; i++)
            {
                LifeController.Instance.SpendLife();
            }
            TestGame.Frames(1);
            Profile.Instance.Save();
            PassSeconds(300);
            Restart(folder);
            Session.Gold = gold;
            TestGame.Do("tap Level1");
            TestGame.Do("tap PlayButtonClicked");
            Assert.Contains("panel RefreshLifes", TestGame.Screen());

            TestGame.Do("tap OnRefreshButtonHandler");

            Assert.Equal(goldAfter, Session.Gold);
            Assert.Equal(lives, LifeController.Instance.Count);
            Assert.DoesNotContain("panel RefreshLifes", TestGame.Screen());
            Assert.Equal(lives == 0, TestGame.Screen().Contains("panel Shop"));
            LifeController.Instance.SpendLife();
            Assert.Equal(Math.Max(lives - 1, 0), LifeController.Instance.Count);
            Assert.Equal(lives > 0, LifeController.Instance.SecondsToNextLife > 470);
        }

        [Fact]
        public void TheShopOpensFromTheMapWithThePacksOfTheShopCache()
        {
            OnTheMap();
            TestGame.Do("tap OnStoreButtonClicked");

            Assert.Contains("panel Shop", TestGame.Screen());
            foreach (int pack in new[] { 1, 2, 3, 7, 8, 12 })
            {
                Assert.NotNull(GameHost.FindActive("Pack" + pack));
            }
            TestGame.Do("tap TabCoins");
            Assert.Null(GameHost.FindActive("Pack1"));
            string screen = TestGame.Screen();
            foreach (string price in new[] { "2 元购买", "4 元购买", "8 元购买", "12 元购买" })
            {
                Assert.Contains("text _priceTitle: " + price, screen);
            }
            // The free tab's one pack fills its one screen: a drag leaves it where it is.
            TestGame.Do("tap TabFree");
            TestGame.Do("drag _scrollRect -100 0");
            TestGame.Frames(30);
            Assert.Equal(0f, GameHost.FindActive("FreeTutorial").GetComponentInParent<UIScrollGrid>().TargetProgress);
        }

        /// <summary>
        /// A minefield pack (3 caps, open from level 6): enough caps ask first, then pay; too few
        /// take nothing and turn to the coin packs.
        /// </summary>
        [Theory]
        [InlineData(10, true)]
        [InlineData(2, false)]
        public void BuyingABonusPackWithCaps(int gold, bool enough)
        {
            OnTheMap();
            for (int level = 1; level <= 6; level++)
            {
                Session.AddScoreInfoData(new ScoreInfoDataContainer { Number = level, Score = 100, Stars = 1 });
            }
            SingletonGameObject<LocationsController>.Instance.RefreshInfo(true);
            Session.Gold = gold;
            TestGame.Do("tap OnStoreButtonClicked");

            TestGame.Do("tap Pack3");

            Assert.Equal(gold, Session.Gold);
            Assert.Equal(enough, TestGame.Screen().Contains("panel TwoButtons"));
            Assert.Equal(!enough, GameHost.FindActive("Coins1") != null);
            if (enough)
            {
                Assert.Contains("Minefield : 1", TestGame.Screen());
                TestGame.Do("tap _secondButton");
                Assert.Equal(gold - 3, Session.Gold);
                Assert.Contains("bonusPurchaseSuccess".Translate(), TestGame.Screen());
            }
            Assert.Equal(enough ? 1 : 0, Session.BonusesList[BonusType.Minefield]);
        }

        /// <summary>A coin pack and a real-money bonus pack start the device's payment, which never answers.</summary>
        [Theory]
        [InlineData("TabCoins", "Coins1")]
        [InlineData("TabBonus", "Pack7")]
        public void APaidPackStaysUnpaid(string tab, string pack)
        {
            OnTheMap();
            TestGame.Do("tap OnStoreButtonClicked");
            TestGame.Do("tap " + tab);

            TestGame.Do("tap " + pack);
            TestGame.Frames(120);

            Assert.Equal(0, Session.Gold);
            Assert.Equal(0, Session.BonusesList[BonusType.BallGun]);
            Assert.False(UIShopPopup._canbuy && UIBonusPurchaseButton._canbuy);
        }

        [Fact]
        public void AConfirmedPaymentCreditsCapsDoubledOnlyOnTheFirstPurchase()
        {
            OnTheMap();
            TestGame.Do("tap OnStoreButtonClicked");
            TestGame.Do("tap TabCoins");

            TestGame.Do("tap Coins1");
            nativeJNI.GetInstance().payCallback("1:2");
            Assert.Equal(40, Session.Gold);
            TestGame.Do("tap Coins1");
            nativeJNI.GetInstance().payCallback("1:2");

            Assert.Equal(60, Session.Gold);
            Assert.Equal(2, PlayerPrefs.GetInt("FirstPay"));
        }

        [Fact]
        public void FreeLivesWithoutAnAdGrantNothing()
        {
            OnTheMap();
            LifeController.Instance.SpendLife();

            SKUIBtnAd.ins.openBtnLivesAd();
            TestGame.Frames(30);

            Assert.Equal(4, LifeController.Instance.Count);
            Assert.Equal(3, PlayerPrefs.GetInt(SKGamehelp.KEY_LIVES_TIMES));
            Assert.DoesNotContain("panel AdGiftTips", TestGame.Screen());
        }

        /// <summary>An ended ad gives a life or 10 caps three times a day; a new day gives three more.</summary>
        [Theory]
        [InlineData(true, 4)]
        [InlineData(false, 30)]
        public void AnEndedAdRewardsThreeTimesADay(bool lives, int rewarded)
        {
            OnTheMap();
            for (int i = 0; i < 4; i++)
            {
                LifeController.Instance.SpendLife();
            }
            Func<int> reward = () => lives ? LifeController.Instance.Count : Session.Gold;
            if (lives)
            {
                SKUIBtnAd.ins.openBtnLivesAd();
            }
            else
            {
                SKUIBtnAd.ins.openBtnCapsAd();
            }

            string tips = null;
            for (int i = 0; i < 4; i++)
            {
                Vungle.EndAdForTest();
                TestGame.Frames(30);
                if (i == 2)
                {
                    tips = TestGame.Screen();
                }
                // The player closes the reward notice before the next video.
                TestGame.Do("tap closeView");
            }

            Assert.Equal(rewarded, reward());
            Assert.Contains("text m_desc: " + string.Format("SKRemainTimes".Translate(), 0), tips);
            Assert.DoesNotContain("panel AdGiftTips", TestGame.Screen());
            PlayerPrefs.SetString(SKGamehelp.KEY_TIME, "2000101");
            Vungle.EndAdForTest();
            Assert.Equal(rewarded + (lives ? 1 : 10), reward());
        }
    }
}
