namespace Game.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using UnityEngine;
    using Xunit;

    /// <summary>
    /// The settings, about and help popups; comics and credits; the back key
    /// and the music.
    /// </summary>
    public class InfoTests
    {
        static bool Run(string command)
        {
            var output = new StringWriter();
            bool running = GameHost.Execute(command, output);
            Assert.Equal(string.Empty, output.ToString());
            return running;
        }

        /// <summary>The comic `id` opened as the map opens it, on a landscape phone.</summary>
        static RectTransform OpenComic(int id, bool openNextLevel = false)
        {
            TestGame.Fresh();
            UnityEngine.Screen.SetResolution(1280, 720, true);
            GameHost.Start(false);
            DragComics.ComicsId = id;
            DragComics.OpenNextLevel = openNextLevel;
            // The location's last level, just won from its PrePlay.
            SKGamehelp.CurentLevel = id * 10;
            ScenesHelper.LoadSceneWithWaitingScreenAsync(ScenesHelper.ComicsSceneName, null, 2);
            TestGame.Frames(60);
            return (RectTransform)GameHost.FindActive("Comics").transform;
        }

        [Fact]
        public void MutedSoundAndMusicStayMutedAfterARestart()
        {
            string folder = TestGame.Fresh();
            GameHost.Start(false);
            Run("tap OnSettingsButtonClicked");
            Run("tap OnSoundButtonClicked");
            Run("tap OnMusicButtonClicked");

            TestGame.Restart(folder);
            GameHost.Start(false);

            Assert.True(AudioControllerDalrivio.Instance.IsMuteSounds);
            Assert.True(AudioControllerDalrivio.Instance.IsMuteMusic);
            Run("tap OnSettingsButtonClicked");
            Run("tap OnSoundButtonClicked");
            Assert.False(AudioControllerDalrivio.Instance.IsMuteSounds);
            Assert.False(Profile.Instance.GameSessionContainer.SoundMute);
            Assert.True(Profile.Instance.GameSessionContainer.MusicMute);
        }

        /// <summary>
        /// Comic 5 has four pages: it turns one by itself after five seconds; a swipe turns one page
        /// whatever its length, a short one none; the finish button shows on the last page and
        /// leaves for the map.
        /// </summary>
        [Fact]
        public void ComicTurnsOnePagePerSwipeAndItsFinishButtonLeavesForTheMap()
        {
            RectTransform pages = OpenComic(5);
            float page = 768f * 1280f / 1363f;
            Assert.Equal(4, pages.GetComponentsInChildren<UnityEngine.UI.Image>().Count(image => image.sprite != null));
            Assert.NotNull(GameHost.FindActive("CloseBtn"));
            Assert.Equal(0f, pages.anchoredPosition.y, 1);

            TestGame.Frames(5 * 60 + 60);
            Assert.Equal(page, pages.anchoredPosition.y, 1);

            foreach (var swipe in new[] { Tuple.Create(50, 1), Tuple.Create(3000, 2), Tuple.Create(-300, 1), Tuple.Create(300, 2) })
            {
                Run("drag Comics 0 " + swipe.Item1);
                TestGame.Frames(60);
                Assert.Equal(swipe.Item2 * page, pages.anchoredPosition.y, 1);
            }
            Assert.Null(GameHost.FindActive("FinishBtn"));
            Run("drag Comics 0 300");
            Assert.NotNull(GameHost.FindActive("FinishBtn"));

            Run("tap FinishBtn");

            Assert.Equal(ScenesHelper.MainMenuSceneName, ScenesHelper.CurrentSceneName);
            Assert.Contains("panel Company", TestGame.Screen());
        }

        /// <summary>
        /// Two images asking for one page at once, and a third while it decodes: each gets it.
        /// </summary>
        [Fact]
        public void OverlappingLoadsOfOnePageEachGetIt()
        {
            TestGame.Fresh();
            GameHost.Start(false);
            var sprites = new List<Sprite>();
            Func<IEnumerator> load = () => ResourceManager.GetResourceFromBinaryCorotine("c-01-1", sprites.Add);
            var cache = (Hashtable)typeof(ResourceManager).GetField("Resources", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            ResourceManager.DeleteCachedResource("c-01-1");
            GameManager.Instance.StartCoroutine(load());
            GameManager.Instance.StartCoroutine(load());
            Assert.True(TestGame.RunUntil(() => cache["c-01-1"] is TextAsset, 60));
            GameManager.Instance.StartCoroutine(load());
            TestGame.Frames(60);

            Assert.Equal(3, sprites.Count(sprite => sprite != null));
        }

        /// <summary>
        /// A comic opened after its location was passed leads on: to the next location's level on
        /// the map, or to the credits when no location follows (the balance has six).
        /// </summary>
        [Theory]
        [InlineData(1, false, "MainMenu")]
        [InlineData(1, true, "MainMenu")]
        [InlineData(6, false, "MainMenu")]
        [InlineData(6, true, "Credits")]
        public void ComicExitLeadsToTheMapOrAfterTheLastLocationToTheCredits(int id, bool openNextLevel, string scene)
        {
            OpenComic(id, openNextLevel);

            Run("tap CloseBtn");
            TestGame.Frames(30);

            Assert.Equal(scene, ScenesHelper.CurrentSceneName);
            Assert.False(DragComics.OpenNextLevel);
        }

        /// <summary>
        /// About's credits: the authors walk the path until each is tapped; then the credits list
        /// rolls, and the back button returns to the map.
        /// </summary>
        [Fact]
        public void CreditsEndOnceEveryAuthorIsTappedAndBackReturnsToTheMap()
        {
            TestGame.Fresh();
            GameHost.Start(false);
            Run("tap OnSettingsButtonClicked");
            Run("tap OnInformationButtonClicked");
            Run("tap OnCreditsButtonPressed");
            Assert.Equal(ScenesHelper.CreditsSceneName, ScenesHelper.CurrentSceneName);

            int touches = 0;
            for (int i = 0; i < 40 && !TestGame.Screen().Contains("panel CreditsCube"); i++)
            {
                GameObject author = EngineLoop.SceneObjects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<BoxCollider2D>() != null);
                if (author == null)
                {
                    TestGame.Frames(30);
                    continue;
                }
                Vector3 point = Camera.main.WorldToScreenPoint(author.transform.position);
                Run(FormattableString.Invariant($"touch {point.x} {point.y}"));
                touches++;
            }
            Assert.Contains("panel CreditsCube", TestGame.Screen());
            Assert.Equal(4, touches);

            Run("tap BackToMainMenu");

            Assert.Equal(ScenesHelper.MainMenuSceneName, ScenesHelper.CurrentSceneName);
            Assert.Contains("panel Company", TestGame.Screen());
        }

        /// <summary>
        /// The back key closes what is open and goes back to where it was opened: the settings from
        /// the menu or the map, About and the help opened from their cross, the pre-play popup on
        /// the map, the pause popup in a level, which then goes on, and the shop opened in a level.
        /// </summary>
        [Theory]
        [InlineData(false, "tap OnSettingsButtonClicked", "Settings", "MainMenu")]
        [InlineData(true, "tap OnSettingsButtonClicked", "SettingsMap", "Company")]
        [InlineData(false, "tap OnSettingsButtonClicked;tap OnInformationButtonClicked", "About", "MainMenu")]
        [InlineData(true, "tap OnSettingsButtonClicked;tap OnAboutButtonClicked", "Faq", "Company")]
        [InlineData(true, "tap Level1", "PrePlay", "Company")]
        [InlineData(true, "tap Level1;tap PlayButtonClicked;frames 200;key Escape;frames 60", "Pause", "Game")]
        [InlineData(true, "tap Level1;tap PlayButtonClicked;frames 200;tap OnShopButtonCliked", "Shop", "Game")]
        public void BackKeyClosesWhatIsOpen(bool onMap, string commands, string popup, string panel)
        {
            TestGame.Fresh();
            GameHost.Start(false);
            if (onMap)
            {
                Run("tap OnGameButtonClicked");
                TestGame.Frames(60);
            }
            foreach (string command in commands.Split(';'))
            {
                Run(command);
            }
            TestGame.Frames(60);
            Assert.Contains("panel " + popup, TestGame.Screen());

            string log = TestGame.Logged(() => Assert.True(Run("key Escape")));
            TestGame.Frames(30);

            Assert.DoesNotContain("Exception", log);
            Assert.DoesNotContain("panel " + popup, TestGame.Screen());
            Assert.Contains("panel " + panel, TestGame.Screen());
            Assert.False(EngineLoop.QuitRequested);
            Assert.False(Singleton<PauseManager>.Instance.IsPausing);
        }

        /// <summary>
        /// On the bare menu the back key saves the profile and ends the game; a press within 40
        /// frames of the last one handled is ignored.
        /// </summary>
        [Fact]
        public void BackKeyOnTheBareMenuSavesAndQuits()
        {
            string folder = TestGame.Fresh();
            GameHost.Start(false);
            Run("tap OnSettingsButtonClicked");
            Run("key Escape");
            Profile.Instance.GameSessionContainer.Gold = 55;

            Assert.True(Run("key Escape"));
            TestGame.Frames(10);
            Assert.False(Run("key Escape"));

            Assert.True(EngineLoop.QuitRequested);
            TestGame.Restart(folder);
            GameHost.Start(false);
            Assert.Equal(55, Profile.Instance.GameSessionContainer.Gold);
        }

        /// <summary>The menu's music gives way to the intro's, and comes back on the map.</summary>
        [Fact]
        public void MenuMusicGivesWayToTheIntroAndComesBackOnTheMap()
        {
            TestGame.Fresh();
            UICompany.IsFirstLaunchCompanyScreen = true;
            GameHost.Start(false);
            Assert.True(AudioController.IsPlaying(AudioControllerDalrivio.music_menu));
            string log = TestGame.Logged(() =>
            {
                Run("tap OnGameButtonClicked");
                TestGame.Frames(60);
            });

            Assert.Equal(ScenesHelper.MainMenuSceneName, ScenesHelper.CurrentSceneName);
            string[] music = log.Split('\n').Where(line => line.StartsWith("AudioController: play music_")).ToArray();
            Assert.Equal(new[] { "music_intro", "music_menu" }, music.Select(line => line.Trim().Substring("AudioController: play ".Length)));
        }
    }
}
