namespace Game.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Assets.EditorGame.src.TestLevel;
    using Assets.Scripts.GameLogic;
    using Assets.Scripts.GameLogic.Utils;
    using UnityEngine;
    using Xunit;
    using static Game.Tests.TestGame;

    /// <summary>
    /// The level's power-ups, used from the stash or bought with caps, and their effects;
    /// the tutorials, their choice per level and wave and their completion.
    /// </summary>
    public class PlayTests
    {
        /// <summary>
        /// A player who has won every level before `number` with `caps` caps, `ballGuns` ball guns in
        /// the stash and the tutorial progress given; the level is played from its PrePlay popup
        /// until its chain has rolled in or its tutorial holds the path.
        /// </summary>
        static string PlayLevel(int number, int caps = 0, int ballGuns = 0, int lastCompletedTutorial = -1)
        {
            string folder = Start();
            Progress(number - 1, lastCompletedTutorial);
            Session.Gold = caps;
            Session.BonusesList[BonusType.BallGun] = ballGuns;
            var popUps = SingletonGameObject<PopUpManager>.Instance;
            popUps.SetActiveByType(PopUpManager.PopUpType.PrePlay);
            popUps.GetComponentByPopUpType<UIPrePlay>(PopUpManager.PopUpType.PrePlay).Init(1, number);
            TestGame.Frames(30);
            TestGame.Tap("PlayButtonClicked");
            Assert.True(TestGame.RunUntil(() => ScenesHelper.CurrentSceneName == ScenesHelper.GameSceneName && Level.pathController != null
                && (Path.State == PathController.PathStates.MoveForward || Path.State == PathController.PathStates.Tutorial), 1500));
            return folder;
        }

        /// <summary>The game started.</summary>
        static string Start()
        {
            string folder = TestGame.Fresh();
            GameHost.Start(false);
            return folder;
        }

        static void Progress(int passed, int lastCompletedTutorial)
        {
            for (int number = 1; number <= passed; number++)
            {
                Session.AddScoreInfoData(new ScoreInfoDataContainer { Number = number, Score = 500, Stars = 3 });
            }
            Session.Stars = passed * 3;
            Session.LastCompletedTutoroal = lastCompletedTutorial;
            SingletonGameObject<LocationsController>.Instance.RefreshInfo(true);
        }

        static string ScreenPoint(MobSimple mob)
        {
            Vector3 point = Camera.main.WorldToScreenPoint(mob.CoorScreen);
            return Mathf.RoundToInt(point.x) + "," + Mathf.RoundToInt(point.y);
        }

        static void Touch(MobSimple mob)
        {
            TestGame.Do("touch " + ScreenPoint(mob).Replace(',', ' '));
        }

        /// <summary>The point the tutorial's hand shows, touched.</summary>
        static void TouchTheHand()
        {
            Match hand = Regex.Match(TestGame.Screen(), @"hand on .* at (\d+),(\d+)");
            Assert.True(hand.Success);
            TestGame.Do("touch " + hand.Groups[1].Value + " " + hand.Groups[2].Value);
        }

        /// <summary>
        /// Level 1's chain as it comes out (the mobs out of the portal, then the waiting ones, last
        /// first) coloured by turns in the two colours other than the ball's, but the ball's at the
        /// given places.
        /// </summary>
        static void ColourTheChain(params int[] ballAt)
        {
            MobsInfo.MobColor ball = Path.Hero.CurrentColor;
            MobsInfo.MobColor[] others = new[] { MobsInfo.MobColor.Red, MobsInfo.MobColor.Orange, MobsInfo.MobColor.Green }.Where(c => c != ball).ToArray();
            List<MobSimple> chain = Path.Groups.Main.Concat(Path.Groups.AllMobs().Except(Path.Groups.Main).Reverse()).ToList();
            for (int i = 0; i < chain.Count; i++)
            {
                chain[i].Color = ballAt.Contains(i) ? ball : others[i % 2];
            }
        }

        static Dictionary<MobsInfo.MobColor, int> Colours()
        {
            return Path.Groups.AllMobs().GroupBy(mob => mob.Color).ToDictionary(group => group.Key, group => group.Count());
        }

        static float Score
        {
            get { return Level.ScoreController.Score; }
        }

        static bool SamShown
        {
            get { return TestGame.Screen().Contains("text sam: Sam"); }
        }

        // The power-ups.

        [Theory]
        [InlineData(16, 200, 0, 160, 0, "text sam: Sam")]
        [InlineData(16, 200, 2, 200, 1, "text sam: Sam")]
        [InlineData(16, 12, 0, 12, 0, "text SamText: You need 28 more coins for this bonus.")]
        [InlineData(1, 200, 0, 200, 0, "text _text: The ball gun opens at level 15.")]
        public void TheBallGunButtonUsesTheStashOrBuysWithCapsOrShowsWhyNot(int level, int caps, int stash, int capsAfter, int stashAfter, string shown)
        {
            PlayLevel(level, caps, stash);

            TestGame.Tap("BallGun");

            Assert.Equal(capsAfter, Session.Gold);
            Assert.Equal(stashAfter, Session.BonusesList[BonusType.BallGun]);
            Assert.Contains(shown, TestGame.Screen());
        }

        [Fact]
        public void TheSpecialShopHintHoldsTheChainUntilATapClosesIt()
        {
            PlayLevel(16, 12);
            TestGame.Tap("BallGun");
            Assert.Equal(PathController.PathStates.Tutorial, Path.State);

            TestGame.Do("frames 60");
            TestGame.Do("touch 10 10");

            Assert.DoesNotContain("You need", TestGame.Screen());
            Assert.Equal(PathController.PathStates.MoveForward, Path.State);
            Assert.True(SingletonGameObject<UIHUDManager>.Instance.HUD.GetComponentInChildren<UIBonuses>().CanActivate);
        }

        [Fact]
        public void SamsBallGunShootsTheCommonestColourForScoreAndThenTheButtonsComeBack()
        {
            PlayLevel(16, 200);
            Dictionary<MobsInfo.MobColor, int> before = Colours();
            // The colour most often on the field; of equals, the last one.
            MobsInfo.MobColor target = Path.Groups.AllMobsOnScreen().GroupBy(mob => mob.Color)
                .OrderBy(group => group.Count()).ThenBy(group => group.Key).Last().Key;

            TestGame.Tap("BallGun");
            Assert.True(TestGame.RunUntil(() => !SamShown, 600));
            TestGame.Frames(60);

            Dictionary<MobsInfo.MobColor, int> after = Colours();
            Assert.True(after.ContainsKey(target) ? after[target] < before[target] : true);
            Assert.True(after.Values.Sum() < before.Values.Sum());
            Assert.True(Score > 0);
            Assert.True(SingletonGameObject<UIHUDManager>.Instance.HUD.GetComponentInChildren<UIBonuses>().CanActivate);
        }

        [Fact]
        public void TheMagicEraserHoldsTheChainWhileASwipeWipesAMobOffForScore()
        {
            PlayLevel(16, 200);
            TestGame.Tap("MagicEraser");
            Assert.Equal(PathController.PathStates.EraserBonus, Path.State);
            float front = Path.Groups.Main[0].PositonInPath;
            TestGame.Do("frames 60");
            Assert.Equal(front, Path.Groups.Main[0].PositonInPath);
            int before = Path.Groups.CountInWave();
            MobSimple mob = Path.Groups.Main[2];

            Swipe(mob, new Vector2(0, 200));
            TestGame.Frames(30);

            Assert.Equal(before - 1, Path.Groups.CountInWave());
            Assert.DoesNotContain(mob, Path.Groups.AllMobs());
            Assert.True(Score > 0);
            Assert.True(TestGame.RunUntil(() => Path.State == PathController.PathStates.MoveForward && !SamShown, 600));
        }

        /// <summary>The finger goes down on the mob and moves by `by` before it lifts.</summary>
        static void Swipe(MobSimple mob, Vector2 by)
        {
            Vector3 point = Camera.main.WorldToScreenPoint(mob.CoorScreen);
            TestGame.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "swipe {0} {1} {2} {3}", point.x, point.y, by.x, by.y));
        }

        // The tutorials.

        /// <summary>
        /// The tutorial of level 1 comes on its first wave; none on a later wave, nor in the
        /// editor's test run; a bonus tutorial already completed (the mines of level 5) comes no more;
        /// level 1's tutorial made before does not stay.
        /// </summary>
        [Theory]
        [InlineData(1, 0, -1, 0, false, true)]
        [InlineData(1, 0, -1, 1, false, false)]
        [InlineData(1, 0, -1, 0, true, false)]
        [InlineData(5, 4, 4, 0, false, false)]
        public void ALevelGetsItsTutorialOnItsFirstWaveUntilDone(int level, int passed, int lastCompletedTutorial, int wave, bool editorTestRun, bool shown)
        {
            Start();
            TestLevelInfo.IsEditorGame = editorTestRun;
            Progress(passed, lastCompletedTutorial);
            var tutorials = new TutorialController();
            tutorials.Init(new List<PathController> { new PathController(), new PathController(), new PathController() });
            tutorials.CreateTutorialFor(1, 0);

            tutorials.CreateTutorialFor(level, wave);

            Assert.Equal(shown, TutorialController.HasTutorial);
        }

        [Fact]
        public void LevelOnesTutorialAsksForTheTouchItPointsAtAndThenLetsThePlayerGo()
        {
            PlayLevel(1);
            ColourTheChain(1, 3);
            Assert.True(TestGame.RunUntil(() => Path.State == PathController.PathStates.Tutorial, 600));
            Assert.Contains("text SamText: Tap the monster the hand points at", TestGame.Screen());
            Dictionary<MobsInfo.MobColor, int> colours = Colours();
            MobsInfo.MobColor ball = Path.Hero.CurrentColor;

            // Another mob does not take the shot.
            Touch(Path.Groups.Main.First(mob => !TestGame.Screen().Contains(" at " + ScreenPoint(mob))));
            Assert.Equal(colours, Colours());
            Assert.Equal(ball, Path.Hero.CurrentColor);
            TouchTheHand();
            Assert.Contains("text SamText: Well done!", TestGame.Screen());
            TestGame.Do("frames 120");
            TestGame.Do("touch 10 10");

            Assert.DoesNotContain("SamText", TestGame.Screen());
            Assert.Equal(PathController.PathStates.MoveForward, Path.State);
            TestGame.Do("frames 300");
            Assert.DoesNotContain("SamText", TestGame.Screen());
            Assert.Equal(PathController.PathStates.MoveForward, Path.State);
        }

        /// <summary>
        /// The hand points only at a shot that makes three of the ball's colour: with that colour
        /// only at the back of the chain it waits until another mob of it comes out one place
        /// behind, and the shot between the two clears the three.
        /// </summary>
        [Fact]
        public void LevelOnesTutorialPointsOnlyAtAShotThatMakesThreeOfTheBallsColour()
        {
            PlayLevel(1);
            int back = Path.Groups.Main.Count - 1;
            ColourTheChain(back, back + 2);

            Assert.True(TestGame.RunUntil(() => Path.State == PathController.PathStates.Tutorial, 300));
            TouchTheHand();
            Assert.True(TestGame.RunUntil(() => Score > 0, 300));
        }

        [Fact]
        public void TheMinesTutorialGoesThroughTheShopToAMineThatBlowsUpTheChainsHead()
        {
            PlayLevel(5, 0);
            Assert.True(TestGame.RunUntil(() => Path.State == PathController.PathStates.Tutorial, 600));
            Assert.Contains("text SamText: Tap the shop button to get some mines.", TestGame.Screen());

            TestGame.Tap("OnHLShopButtonCliked");
            TestGame.Tap("FreeTutorial");
            Assert.Contains("text SamText: Now tap the minefield", TestGame.Screen());
            Assert.Equal(4, Session.LastCompletedTutoroal);
            int before = Path.Groups.CountInWave();
            TestGame.Tap("Minefield");

            Assert.True(TestGame.RunUntil(() => Score > 0, 900));
            Assert.True(Path.Groups.CountInWave() < before);
            Assert.Equal(1, Session.BonusesList[BonusType.Minefield]);
        }

        [Fact]
        public void ABonusTutorialIsRecordedWhenDoneAndNotShownOnTheReplay()
        {
            PlayLevel(15, 0, 0, 9);
            Assert.True(TestGame.RunUntil(() => Path.State == PathController.PathStates.Tutorial, 600));
            Assert.Contains("text SamText: Tap the ball gun", TestGame.Screen());

            TestGame.Tap("BallGun");
            Assert.Equal(14, Session.LastCompletedTutoroal);
            Assert.True(TestGame.RunUntil(() => !SamShown, 600));
            TestGame.Tap("Pause");
            TestGame.Tap("OnReplayClicked");
            TestGame.Do("frames 600");

            Assert.False(TutorialController.HasTutorial);
            Assert.DoesNotContain("SamText", TestGame.Screen());
            Assert.Equal(14, Session.LastCompletedTutoroal);
        }
    }
}
