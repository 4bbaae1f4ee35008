namespace Game.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using UnityEngine;
    using Xunit;

    /// <summary>Issue 19: the daily bonus game, the star bonus and the level rewards.</summary>
    public class RewardsTests
    {
        /// <summary>Seeds the engine's random numbers so that the next Random.Range(0, 100f) falls in [low, high).</summary>
        static void NextRollBetween(float low, float high)
        {
            for (int seed = 0; ; seed++)
            {
                UnityEngine.Random.InitState(seed);
                float roll = UnityEngine.Random.Range(0, 100f);
                if (roll >= low && roll < high)
                {
                    UnityEngine.Random.InitState(seed);
                    return;
                }
            }
        }

        static int Yesterday()
        {
            DateTime day = DateTime.Now.AddDays(-1);
            return day.Year * 10000 + day.Month * 100 + day.Day;
        }

        /// <summary>
        /// The first start shows the intro; on the next day's start Play opens the box game, the
        /// picked box's prize is saved at once, and closing it goes on to the map; a later Play that
        /// day goes straight to the map.
        /// </summary>
        [Fact]
        public void NewDayPlayOpensTheBoxGameOnceAndThePickedPrizeIsKept()
        {
            string folder = TestGame.Fresh();
            GameHost.Start(false);
            TestGame.Restart(folder);
            GameHost.Start(false);
            PlayerPrefs.SetInt("EveryDay", Yesterday());
            int gold = Profile.Instance.GameSessionContainer.Gold, lives = Singleton<LifeController>.Instance.Count;

            TestGame.Tap("OnGameButtonClicked");
            Assert.Contains("panel BonusGame", TestGame.Screen());
            NextRollBetween(55f, 65f);
            TestGame.Tap("Box2");
            GameHost.RunFrames(120);
            TestGame.Tap("OnGameButtonClicked");

            Assert.Contains("panel Company", TestGame.Screen());
            Assert.DoesNotContain("panel BonusGame", TestGame.Screen());
            Assert.Contains(Localytics.Events, e => e.StartsWith("tagEventWithAttributes daily_bonus_aquired {days_from_first_launch=0,"));
            TestGame.Restart(folder);
            GameHost.Start(false);
            Assert.Equal(gold + 30, Profile.Instance.GameSessionContainer.Gold);
            Assert.Equal(lives, Singleton<LifeController>.Instance.Count);
            TestGame.Tap("OnGameButtonClicked");
            Assert.DoesNotContain("panel BonusGame", TestGame.Screen());
            Assert.Contains("panel Company", TestGame.Screen());
        }

        /// <summary>
        /// The balance's options (10 gold 50%, 30 gold 20%, a heart 30%) share the roll 0-100 in
        /// their order; every box then shows a prize, the picked one what was granted.
        /// </summary>
        [Theory]
        [InlineData(1f, 49f, 10, 0, "+10")]
        [InlineData(51f, 69f, 30, 0, "+30")]
        [InlineData(71f, 99f, 0, 1, "+1")]
        public void TheDrawFollowsTheBalanceWeightsAndGrantsItsPrize(float low, float high, int gold, int lives, string shown)
        {
            TestGame.Fresh();
            GameHost.Start(false);
            int goldBefore = Profile.Instance.GameSessionContainer.Gold, livesBefore = Singleton<LifeController>.Instance.Count;
            PopUpManager.Instance.SetActiveByType(PopUpManager.PopUpType.BonusGame);
            TestGame.Frames(30);

            NextRollBetween(low, high);
            TestGame.Tap("Box1");
            Assert.Equal(shown, GameHost.FindActive("Box1").transform.Find("_placeForPrize").GetChild(0).Find("Count").GetComponent<UnityEngine.UI.Text>().text);
            TestGame.Tap("Box3");

            Assert.Equal(goldBefore + gold, Profile.Instance.GameSessionContainer.Gold);
            Assert.Equal(livesBefore + lives, Singleton<LifeController>.Instance.Count);
            GameHost.RunFrames(120);
            Assert.Equal(3, TestGame.Screen().Split('\n').Count(line => line.StartsWith("text Count: +")));
        }

        /// <summary>
        /// With the first price's 10 stars the map's star button offers the reward; closing it grants
        /// one bonus and the button then shows the next price, 25, as not reached.
        /// </summary>
        [Fact]
        public void EnoughStarsLetTheStarButtonGrantOneBonusAndMoveToTheNextPrice()
        {
            TestGame.Fresh();
            GameHost.Start(false);
            Profile.Instance.GameSessionContainer.Stars = 10;
            TestGame.Tap("OnGameButtonClicked");
            int bonuses = Profile.Instance.GameSessionContainer.BonusesList.Values.Sum();

            TestGame.Tap("LeaderboardsButton");
            Assert.Contains("panel GetReward", TestGame.Screen());
            TestGame.Tap("OnCloseButtonClicked");

            Assert.Equal(1, Profile.Instance.GameSessionContainer.LastUsedStarBonus);
            Assert.Equal(bonuses + 1, Profile.Instance.GameSessionContainer.BonusesList.Values.Sum());
            Assert.Contains(Localytics.Events, e => e.StartsWith("tagEventWithAttributes stars_bonus_aquired ") && e.EndsWith("max_level=1,star_needed=10}"));
            GameHost.RunFrames(60);
            TestGame.Tap("LeaderboardsButton");
            Assert.Contains("panel BonusStar", TestGame.Screen());
            Assert.Contains("text _targetStarsCounter: 25", TestGame.Screen());
        }

        /// <summary>
        /// finishLevelFile gives 10 gold for level 3. The win grants it when the level played is the
        /// map's current one (and the pre-play popup hints it); a replay of a passed level, or a
        /// level not in the table, gets nothing.
        /// </summary>
        [Theory]
        [InlineData(3, 2, 10, "x10")]
        [InlineData(3, 3, 0, null)]
        [InlineData(2, 1, 0, null)]
        public void AWinGrantsTheLevelRewardOnlyForTheCurrentListedLevel(int level, int passed, int gold, string hint)
        {
            TestGame.Fresh();
            GameHost.Start(false);
            GameSessionDataContainer session = Profile.Instance.GameSessionContainer;
            for (int number = 1; number <= passed; number++)
            {
                session.AddScoreInfoData(new ScoreInfoDataContainer { Number = number, Score = 500, Stars = 1 });
            }
            SingletonGameObject<LocationsController>.Instance.RefreshInfo();
            // A new process: no win screen has shown a reward yet.
            ExtraRewardManager.canShowLevelReward = true;
            ExtraRewardManager.CanShowComicReward = true;

            PopUpManager.Instance.SetActiveByType(PopUpManager.PopUpType.PrePlay);
            PopUpManager.Instance.GetComponentByPopUpType<UIPrePlay>(PopUpManager.PopUpType.PrePlay).Init(1, level);
            TestGame.Frames(30);
            GameObject shownHint = GameHost.FindActive("ExtraLevelReward(Clone)");
            Assert.Equal(hint, shownHint == null ? null : shownHint.GetComponentsInChildren<UnityEngine.UI.Text>().Single().text);
            PopUpManager.Instance.HideCurrentIfActive(false);
            TestGame.Frames(30);
            int goldBefore = session.Gold;
            PopUpManager.Instance.SetActiveByType(PopUpManager.PopUpType.Win);
            TestGame.Frames(30);

            Assert.Equal(goldBefore + gold, session.Gold);
            Assert.Equal(gold > 0, TestGame.Screen().Contains("获得奖励  瓶盖 X10"));
        }

        /// <summary>
        /// comicReward gives 2 lives for level 20, which ends the second chapter: the win shows and
        /// grants that reward, not the first chapter's 30.
        /// </summary>
        [Fact]
        public void AChapterWinGrantsTheChapterRewardItShows()
        {
            TestGame.Fresh();
            GameHost.Start(false);
            GameSessionDataContainer session = Profile.Instance.GameSessionContainer;
            for (int number = 1; number <= 19; number++)
            {
                session.AddScoreInfoData(new ScoreInfoDataContainer { Number = number, Score = 500, Stars = 1 });
            }
            SingletonGameObject<LocationsController>.Instance.RefreshInfo();
            ExtraRewardManager.canShowLevelReward = true;
            ExtraRewardManager.CanShowComicReward = true;
            PopUpManager.Instance.SetActiveByType(PopUpManager.PopUpType.PrePlay);
            PopUpManager.Instance.GetComponentByPopUpType<UIPrePlay>(PopUpManager.PopUpType.PrePlay).Init(1, 20);
            TestGame.Frames(30);
            Assert.Equal("x2", GameHost.FindActive("ExtraLevelReward(Clone)").GetComponentsInChildren<UnityEngine.UI.Text>().Single().text);
            PopUpManager.Instance.HideCurrentIfActive(false);
            TestGame.Frames(30);
            int lives = session.CurrentLifesCountDataContainer.CurrentLifesCount, gold = session.Gold;
            PopUpManager.Instance.SetActiveByType(PopUpManager.PopUpType.Win);
            TestGame.Frames(30);

            Assert.Contains("获得奖励  生命 X2", TestGame.Screen());
            Assert.Equal(lives + 2, session.CurrentLifesCountDataContainer.CurrentLifesCount);
            Assert.Equal(gold, session.Gold);
        }
    }
}
