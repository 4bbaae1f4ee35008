namespace Game.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// The map's progress rules that the map's own tests (MenuTests) do not reach.
    /// </summary>
    public class LocationsTests
    {
        /// <summary>
        /// Stars needed: location 2 needs 20, location 3 needs 10, the others have no setting and
        /// open only when bought (the map's tests open a location by purchase).
        /// </summary>
        [Fact]
        public void LocationsOpenByStarsUpToOneWithNoSetting()
        {
            TestGame.Fresh();
            LocationsController controller = Progress(new int[0], 20, new List<int> { 0, 20, 10 });

            Assert.Equal("111000", string.Concat(controller.Locations.Select(location => location.IsOpened ? "1" : "0")));
            Assert.All(controller.Locations, location => Assert.All(location.Levels, level => Assert.Equal(location.IsOpened, level.isOpened)));
            Assert.Equal(3, controller.GetLastOpenedLocationID());
        }

        /// <summary>
        /// Levels 1 to 20 passed but 5: the current level is the first one not passed, and the comic
        /// that opens is that of the highest location whose levels are all passed, the second.
        /// </summary>
        [Fact]
        public void CurrentLevelAndOpenComicFollowThePassedLevels()
        {
            TestGame.Fresh();
            int[] passed = Enumerable.Range(1, 20).Where(number => number != 5).ToArray();
            LocationsController controller = Progress(passed);

            Assert.Equal(5, controller.CurrentLevelNumber);
            Assert.Equal(2, controller.LastOpenedComics());
            Assert.Equal(passed, controller.Locations.SelectMany(location => location.Levels).Where(level => level.isAvailable).Select(level => level.Number));
        }

        /// <summary>
        /// Balance and profile loaded as at boot, the given levels won (level 1 with 2 stars, the
        /// others with 3), the map recomputed.
        /// </summary>
        static LocationsController Progress(int[] passedLevels, int stars = 0, List<int> unlockStars = null)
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
            LocationsController controller = LocationsController.Instance;
            controller.RefreshInfo();
            return controller;
        }
    }
}
