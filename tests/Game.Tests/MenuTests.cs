namespace Game.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using UnityEngine;
    using UnityEngine.UI;
    using Xunit;

    /// <summary>
    /// The main menu's Play branches; the world map (Company panel) with its level
    /// and comics buttons, and buying a location.
    /// </summary>
    public class MenuTests
    {
        /// <summary>Taps the button and returns the scenes loaded during the tap's frames.</summary>
        static List<string> TapWatchingScenes(string name)
        {
            var scenes = new List<string>();
            GameHost.FindActive(name).GetComponent<Button>().onClick.Invoke();
            for (int i = 0; i < GameHost.FramesPerCommand; i++)
            {
                string scene = ScenesHelper.CurrentSceneName;
                TestGame.Frames(1);
                if (ScenesHelper.CurrentSceneName != scene)
                {
                    scenes.Add(ScenesHelper.CurrentSceneName);
                }
            }
            return scenes;
        }

        /// <summary>
        /// A second start (the first shows the intro) on a profile that won the first levels with
        /// the given stars each, then Play: the map.
        /// </summary>
        static void StartOnMap(int passed, int starsEach, int boughtLocation = -1, int gold = 0, int viewedComics = 0)
        {
            string folder = TestGame.Fresh();
            GameHost.Start(false);
            GameSessionDataContainer session = Profile.Instance.GameSessionContainer;
            for (int number = 1; number <= passed; number++)
            {
                session.AddScoreInfoData(new ScoreInfoDataContainer { Number = number, Score = 500, Stars = starsEach });
            }
            session.Stars = passed * starsEach;
            session.LastOpenedLocation = boughtLocation;
            session.Gold = gold;
            session.LastViewedComics = viewedComics;
            Profile.Instance.Save();

            TestGame.Restart(folder);
            GameHost.Start(false);
            TestGame.Tap("OnGameButtonClicked");
        }

        /// <summary>
        /// The level buttons of the first locations: C the current level, stars of a passed one,
        /// o open but not passed yet, x closed.
        /// </summary>
        static string MapLevels(int locations)
        {
            UIMapLocations map = GameHost.FindActive("Company").GetComponent<UICompany>().Locations;
            FieldInfo stars = typeof(UIMapLevelButton).GetField("_starComponent", BindingFlags.NonPublic | BindingFlags.Instance);
            return string.Join(" ", map.Locations.Take(locations).Select(location => string.Concat(location.Levels.Select(button =>
                button.Current ? "C" : !button.IsOpen ? "x" : button.IsAvailable ? ((UIStarComponent)stars.GetValue(button)).StarCount.ToString() : "o"))));
        }

        [Fact]
        public void PlayShowsTheIntroOnTheFirstLaunchThenTheMapAndOnANewDayTheDailyBonus()
        {
            string folder = TestGame.Fresh();
            // A new process: the map has not been shown yet.
            UICompany.IsFirstLaunchCompanyScreen = true;
            GameHost.Start(false);

            Assert.Equal(new[] { ScenesHelper.IntroSceneName, ScenesHelper.MainMenuSceneName }, TapWatchingScenes("OnGameButtonClicked"));
            Assert.Contains("panel Company", TestGame.Screen());

            TestGame.Restart(folder);
            GameHost.Start(false);

            Assert.Empty(TapWatchingScenes("OnGameButtonClicked"));
            Assert.Contains("panel Company", TestGame.Screen());
            Assert.DoesNotContain("panel BonusGame", TestGame.Screen());

            PlayerPrefs.SetInt("EveryDay", int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd")));
            TestGame.Restart(folder);
            GameHost.Start(false);
            TestGame.Tap("OnGameButtonClicked");

            Assert.Contains("panel BonusGame", TestGame.Screen());
            Assert.DoesNotContain("panel Company", TestGame.Screen());
        }

        /// <summary>
        /// The shipped balance opens the next location only by purchase; while it is closed the
        /// last level of the open one is current.
        /// </summary>
        [Theory]
        [InlineData(0, 0, -1, "Cooooooooo xxxxxxxxxx")]
        [InlineData(2, 3, -1, "33Cooooooo xxxxxxxxxx")]
        [InlineData(10, 1, -1, "111111111C xxxxxxxxxx")]
        [InlineData(10, 1, 2, "1111111111 Cooooooooo")]
        public void MapShowsWhichLevelsAreOpenPassedAndCurrent(int passed, int starsEach, int boughtLocation, string levels)
        {
            StartOnMap(passed, starsEach, boughtLocation, viewedComics: passed / 10);

            Assert.Equal(levels, MapLevels(2));
            Assert.Contains("text _currentStarsCounter: " + passed * starsEach, TestGame.Screen());
        }

        /// <summary>
        /// After levels 1 and 2 (500 points each): a passed level opens PrePlay with its best score,
        /// the current level with none, a level not reached nothing; a level of the next location
        /// offers it, one past SKGamehelp.UmengLock (50), reached by panning the map, is coming soon;
        /// with the map at the screen's centre, as an overlay canvas has it, a level in view is there.
        /// </summary>
        [Theory]
        [InlineData("Level1", 0, "PrePlay", "text _playerScoreText: 500")]
        [InlineData("Level3", 0, "PrePlay", "text _levelNumText: 3")]
        [InlineData("Level4", 0, null, null)]
        [InlineData("Level11", 0, "OpenLocation", "text _title: Open The Forest")]
        [InlineData("Level51", -1300, "OpenLocation", "text _title: 精彩内容，敬请期待！")]
        [InlineData("Level15", 0, "OpenLocation", "text _title: Open The Forest", true)]
        public void LevelButtonOpensPrePlayOrOffersTheNextLocation(string button, int pan, string popup, string text, bool centred = false)
        {
            StartOnMap(2, 3);
            if (centred)
            {
                GameHost.FindActive("Company").transform.parent.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
                TestGame.Frames(1);
            }
            if (pan != 0)
            {
                Assert.Null(GameHost.FindActive(button));
                GameHost.Execute("drag MapScroll " + pan + " 0", TextWriter.Null);
            }

            TestGame.Tap(button);

            string screen = TestGame.Screen();
            Assert.Equal(popup == null ? 1 : 2, screen.Split('\n').Count(line => line.StartsWith("panel ")));
            Assert.Equal(button == "Level1", screen.Contains("text _playerScoreText: "));
            if (popup != null)
            {
                Assert.Contains("panel " + popup, screen);
                Assert.Contains(text, screen);
            }
        }

        [Theory]
        [InlineData(0, true, "Company", "1111111111 Cooooooooo")]
        [InlineData(-1, false, "Shop", "111111111C xxxxxxxxxx")]
        public void BuyingTheNextLocationTakesItsPriceOrOpensTheShop(int goldOverPrice, bool bought, string panel, string levels)
        {
            int price = Balance.Instance.GetContainer<BonusPriceDataBalanceContainer>().LocationPrice;
            StartOnMap(10, 1, gold: price + goldOverPrice, viewedComics: 1);
            TestGame.Tap("Level11");
            Assert.Contains("panel OpenLocation", TestGame.Screen());

            TestGame.Tap("OnBuyButtonPressed");

            GameSessionDataContainer session = Profile.Instance.GameSessionContainer;
            Assert.Equal(bought ? goldOverPrice : price + goldOverPrice, session.Gold);
            Assert.Equal(bought ? 2 : -1, session.LastOpenedLocation);
            Assert.Equal(levels, MapLevels(2));
            Assert.Contains("panel " + panel, TestGame.Screen());
            Assert.DoesNotContain("panel OpenLocation", TestGame.Screen());
        }

        /// <summary>
        /// Comic 1 follows location 1: it opens by itself once the map shows location 1 passed, and
        /// from its button (in location 2) after it was seen.
        /// </summary>
        [Theory]
        [InlineData(-1, null)]
        [InlineData(1, "Comics1")]
        public void ComicOfAPassedLocationOpensByItselfOrFromItsButton(int viewedComics, string button)
        {
            DragComics.ComicsId = 0;
            StartOnMap(10, 1, viewedComics: viewedComics);
            if (button != null)
            {
                Assert.Equal(ScenesHelper.MainMenuSceneName, ScenesHelper.CurrentSceneName);
                TestGame.Tap(button);
            }

            Assert.Equal(ScenesHelper.ComicsSceneName, ScenesHelper.CurrentSceneName);
            Assert.Equal(1, DragComics.ComicsId);
            Assert.Equal(1, Profile.Instance.GameSessionContainer.LastViewedComics);
        }
    }
}
