namespace Game.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// Issue 6: the map's progress from the shipped balance (51 levels, 10 to a location) and the
    /// profile.
    /// </summary>
    public class LocationsTests
    {
        [Fact]
        public void RefreshHandsTheMapToItsListeners()
        {
            TestGame.Fresh();
            List<LocationsControllerItem> shown = null;
            bool redrawNow = false;
            LocationsController controller = Progress(new[] { 1, 2 });
            controller.OnDataUpdateEvent += (locations, isUpdateImmediately) => { shown = locations; redrawNow = isUpdateImmediately; };

            controller.RefreshInfo(true);

            Assert.True(redrawNow);
            Assert.Equal(new[] { 10, 10, 10, 10, 10, 1 }, shown.Select(location => location.Levels.Count));
            Assert.Equal(51, controller.LevelsCount);
            Assert.Equal(3, controller.CurrentLevelNumber);
            Assert.Equal(new[] { 2, 3, 0 }, shown[0].Levels.Take(3).Select(level => level.Stars));
        }

        /// <summary>
        /// Stars needed: location 2 needs 20, location 3 needs 10, the others have no setting and
        /// open only when bought.
        /// </summary>
        [Theory]
        [InlineData(10, -1, "100000")]
        [InlineData(20, -1, "111000")]
        [InlineData(1000, -1, "111000")]
        [InlineData(10, 2, "111000")]
        [InlineData(0, 5, "111110")]
        public void LocationOpensAfterTheOneBeforeByStarsOrPurchase(int stars, int bought, string opened)
        {
            TestGame.Fresh();
            LocationsController controller = Progress(new int[0], stars, bought, new List<int> { 0, 20, 10 });

            Assert.Equal(opened, string.Concat(controller.Locations.Select(location => location.IsOpened ? "1" : "0")));
            Assert.All(controller.Locations, location => Assert.All(location.Levels, level => Assert.Equal(location.IsOpened, level.isOpened)));
            Assert.Equal(opened.LastIndexOf('1') + 1, controller.GetLastOpenedLocationID());
            Assert.Equal(opened.Select(open => open == '1'), new[] { 1, 11, 21, 31, 41, 51 }.Select(controller.IsLevelOpened));
        }

        /// <summary>
        /// The current level is the first one not passed; the comic that opens is that of the
        /// highest location whose levels are all passed.
        /// </summary>
        [Theory]
        [InlineData(9, 0, 10, -1)]
        [InlineData(10, 0, 11, 1)]
        [InlineData(20, 5, 5, 2)]
        [InlineData(51, 0, 52, 6)]
        public void CurrentLevelAndOpenComicFollowThePassedLevels(int passedUpTo, int skipped, int currentLevel, int comic)
        {
            TestGame.Fresh();
            int[] passed = Enumerable.Range(1, passedUpTo).Where(number => number != skipped).ToArray();
            LocationsController controller = Progress(passed);

            Assert.Equal(currentLevel, controller.CurrentLevelNumber);
            Assert.Equal(comic, controller.LastOpenedComics());
            Assert.Equal(passed, controller.Locations.SelectMany(location => location.Levels).Where(level => level.isAvailable).Select(level => level.Number));
        }

        /// <summary>
        /// Balance and profile loaded as at boot, the given levels won (level 1 with 2 stars, the
        /// others with 3), the map recomputed.
        /// </summary>
        static LocationsController Progress(int[] passedLevels, int stars = 0, int boughtLocation = -1, List<int> unlockStars = null)
        {
            Balance.Instance.Load();
            if (unlockStars != null)
            {
                Balance.Instance.GetContainer<LocationsDataContainer>().UnlockLocationsStarsSettingsList = unlockStars;
            }
            Profile.Instance.Load();
            GameSessionDataContainer session = Profile.Instance.GameSessionContainer;
            foreach (int number in passedLevels)
            {
                session.AddScoreInfoData(new ScoreInfoDataContainer { Number = number, Score = 500, Stars = number == 1 ? 2 : 3 });
            }
            session.Stars = stars;
            session.LastOpenedLocation = boughtLocation;
            LocationsController controller = LocationsController.Instance;
            controller.RefreshInfo();
            return controller;
        }
    }
}
