/*
 * Starts the game on an empty folder and checks it reaches the main menu with the intro flag set
 * and a Global.json written. It then saves 77 gold, restarts on the same folder and starts again.
 * The second start must skip the intro, no longer count as a first launch and load the saved gold.
 */
namespace Game.Tests
{
    using System.IO;
    using System.Linq;
    using UnityEngine;
    using Xunit;

    public class StartTests
    {
        [Fact]
        public void StartReachesTheMainMenuAndASecondStartLoadsTheSavedProfile()
        {
            string folder = TestGame.Fresh();
            GameHost.Start(false);

            Assert.Contains("panel MainMenu", TestGame.Screen());
            Assert.Equal(ScenesHelper.MainMenuSceneName, ScenesHelper.CurrentSceneName);
            Assert.True(ZumaLoadManager.showIntro);
            Assert.True(File.Exists(Path.Combine(folder, "Global.json")));
            SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold = 77;
            SingletonGameObject<Profile>.Instance.Save();

            // The folder is kept, so the second start reads the profile saved just above.
            TestGame.Restart(folder);
            GameHost.Start(false);

            Assert.Contains("panel MainMenu", TestGame.Screen());
            Assert.False(ZumaLoadManager.showIntro);
            Assert.False(SingletonGameObject<Profile>.Instance.GameDataContainer.IsFirstGameLaunch);
            Assert.Equal(77, SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold);
        }
    }
}
