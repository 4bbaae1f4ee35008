namespace Game.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using UnityEngine;
    using Xunit;

    /// <summary>The daily bonus game, the star bonus and the level rewards.</summary>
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
        /// With a price's stars (the first's 10, the last's 130) the map's star button offers the
        /// reward; closing it grants one bonus and the button then shows the next price, 25, as not
        /// reached, or after the last that all are taken.
        /// </summary>
        [Theory]
        [InlineData(0, 10, "text _targetStarsCounter: 25")]
        [InlineData(5, 130, "text _title: All star bonuses collected!")]
        public void EnoughStarsLetTheStarButtonGrantOneBonusAndMoveToTheNextPrice(int taken, int stars, string next)
        {
            TestGame.Fresh();
            GameHost.Start(false);
            Profile.Instance.GameSessionContainer.Stars = stars;
            Profile.Instance.GameSessionContainer.LastUsedStarBonus = taken;
            TestGame.Tap("OnGameButtonClicked");
            int bonuses = Profile.Instance.GameSessionContainer.BonusesList.Values.Sum();

            TestGame.Tap("LeaderboardsButton");
            Assert.Contains("panel GetReward", TestGame.Screen());
            TestGame.Tap("OnCloseButtonClicked");

            Assert.Equal(taken + 1, Profile.Instance.GameSessionContainer.LastUsedStarBonus);
            Assert.Equal(bonuses + 1, Profile.Instance.GameSessionContainer.BonusesList.Values.Sum());
            Assert.Contains(Localytics.Events, e => e.StartsWith("tagEventWithAttributes stars_bonus_aquired ") && e.EndsWith("max_level=1,star_needed=" + stars + "}"));
            GameHost.RunFrames(60);
            TestGame.Tap("LeaderboardsButton");
            Assert.Contains("panel BonusStar", TestGame.Screen());
            Assert.Contains(next, TestGame.Screen());
        }

        /// <summary>
        /// finishLevelFile gives 10 gold for level 3, comicReward 2 lives for level 20, which ends
        /// the second chapter (not the first chapter's 30 gold). The win grants and shows the reward
        /// when the level played is the map's current one (and the pre-play popup hints it); a
        /// replay of a passed level, or a level in neither table, gets nothing; a later win of
        /// level 2, shown twice, tells of no earlier reward.
        /// </summary>
        [Theory]
        [InlineData(3, 2, "x10", 10, 0, "获得奖励  瓶盖 X10")]
        [InlineData(3, 3, null, 0, 0, null)]
        [InlineData(2, 1, null, 0, 0, null)]
        [InlineData(20, 19, "x2", 0, 2, "获得奖励  生命 X2")]
        [InlineData(20, 20, null, 0, 0, null)]
        public void AWinGrantsTheLevelOrChapterRewardOnlyForTheCurrentLevel(int level, int passed, string hint, int gold, int lives, string shown)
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
            int goldBefore = session.Gold, livesBefore = session.CurrentLifesCountDataContainer.CurrentLifesCount;
            PopUpManager.Instance.SetActiveByType(PopUpManager.PopUpType.Win);
            TestGame.Frames(30);

            Assert.Equal(goldBefore + gold, session.Gold);
            Assert.Equal(livesBefore + lives, session.CurrentLifesCountDataContainer.CurrentLifesCount);
            Assert.Equal(shown != null, TestGame.Screen().Contains("获得奖励"));
            Assert.Contains(shown ?? string.Empty, TestGame.Screen());

            // The win's buttons set the flags back; then level 2 (in neither table) is won.
            ExtraRewardManager.canShowLevelReward = true;
            ExtraRewardManager.CanShowComicReward = true;
            PopUpManager.Instance.GetComponentByPopUpType<UIPrePlay>(PopUpManager.PopUpType.PrePlay).Init(1, 2);
            for (int shows = 0; shows < 2; shows++)
            {
                PopUpManager.Instance.HideCurrentIfActive(false);
                TestGame.Frames(30);
                PopUpManager.Instance.SetActiveByType(PopUpManager.PopUpType.Win);
                TestGame.Frames(30);
            }
            Assert.DoesNotContain("获得奖励", TestGame.Screen());
        }

        /// <summary>Levels 10, 15 and 20 each give their three bonuses once (SKGamehelp.gift2user, as their Play runs it).</summary>
        [Fact]
        public void Levels10And15And20EachGiveTheirThreeBonusesOnce()
        {
            TestGame.Fresh();
            GameHost.Start(false);
            var bonuses = Profile.Instance.GameSessionContainer.BonusesList;
            var types = new[] { Assets.Scripts.GameLogic.Utils.BonusType.Minefield, Assets.Scripts.GameLogic.Utils.BonusType.MagicEraser, Assets.Scripts.GameLogic.Utils.BonusType.BallGun };
            int[] before = types.Select(type => bonuses[type]).ToArray();

            foreach (int level in new[] { 10, 15, 20, 10, 15, 20 })
            {
                SKGamehelp.gift2user(level);
            }

            Assert.Equal(before.Select(count => count + 3), types.Select(type => bonuses[type]));
        }
    }
}
