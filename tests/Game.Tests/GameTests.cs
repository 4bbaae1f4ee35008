/*
 * Plays levels of the game's first location through TestGame and GameHost, with touches and taps
 * as a player makes them. OpenLevel gives a fresh folder, starts the host in game mode, lets a
 * callback edit the level's balance data and opens that level's PrePlay popup; Play then taps Play
 * and waits until the first wave moves forward. The life-cycle tests follow popups, lives, caps
 * and stored scores through wins, losses and pauses. The mechanics tests freeze or recolour the
 * running chain with Stop and Chain, then shoot mobs with Touch and Shoot, which turn a mob's
 * world position into screen pixels like a finger. Chain, Others, Touch and Stop need a level that
 * is already running.
 */
namespace Game.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.GameLogic;
    using Assets.Scripts.GameLogic.Utils;
    using UnityEngine;
    using Xunit;
    using static Game.Tests.TestGame;

    /// <summary>
    /// A level from the map's PrePlay popup to its end, and the level's mechanics played
    /// by touches.
    /// </summary>
    public class GameTests
    {
        static PopUpManager PopUps
        {
            // Shorthand for the popup manager singleton, used to open the PrePlay popup directly.
            get { return SingletonGameObject<PopUpManager>.Instance; }
        }

        static int Lives
        {
            // Lives start at 5 in a fresh folder; the tests count on Play spending one.
            get { return Singleton<LifeController>.Instance.Count; }
        }

        /// <summary>
        /// The game started; `change` edits the level's data; then the level's PrePlay popup, opened
        /// as the map's level button opens it. Level 3 has level 1's path and no tutorial.
        /// </summary>
        static string OpenLevel(Action<Level> change = null, int number = 3)
        {
            // The returned folder lets a test restart the engine on the same saved data.
            string folder = TestGame.Fresh();
            GameHost.Start(false);
            if (change != null)
            {
                // Level number is 1-based, so number 3 edits Levels[2]. The edit runs after Start
                // and before the popup's Init, so both the popup and the level played see the
                // changed data.
                change(SingletonGameObject<Balance>.Instance.LocationsDataContainer.Locations[0].Levels[number - 1]);
            }
            PopUps.SetActiveByType(PopUpManager.PopUpType.PrePlay);
            PopUps.GetComponentByPopUpType<UIPrePlay>(PopUpManager.PopUpType.PrePlay).Init(1, number);
            // Thirty frames let the popup open before the first tap.
            TestGame.Frames(30);
            return folder;
        }

        /// <summary>Play, until the first wave has rolled in.</summary>
        static void Play()
        {
            TestGame.Do("tap PlayButtonClicked");
            // Waits up to 1200 frames for the game scene, its path controllers and a path moving
            // forward; a timeout fails the assertion.
            Assert.True(TestGame.RunUntil(() => ScenesHelper.CurrentSceneName == ScenesHelper.GameSceneName
                && Level.pathController != null && Path.State == PathController.PathStates.MoveForward, 1200));
        }

        /// <summary>A wave of two runs of three, all drafted onto the field.</summary>
        static void ShortWave(Level level)
        {
            // Replaces the whole array, so every sequence kind other than the third is zero.
            level.Paths[0].WaveRules[0].MobsInfo.Sequences = new[] { 0, 0, 2, 0, 0, 0 };
        }

        /// <summary>Every mob of the wave takes the hero's colour, and one touch clears them all.</summary>
        static void ClearTheWave()
        {
            // Every mob, including any not yet on screen, takes the hero's colour, so the one
            // touched run spans the whole wave.
            MobsInfo.MobColor ball = Path.Hero.CurrentColor;
            foreach (MobSimple mob in Path.Groups.AllMobs())
            {
                mob.Color = ball;
            }
            Touch(Path.Groups.Main[1]);
        }

        /// <summary>The player's finger on the mob, where the screen shows it.</summary>
        static void Touch(MobSimple mob)
        {
            // CoorScreen is a world position; WorldToScreenPoint turns it into pixels, rounded for
            // the touch command, and z is dropped.
            Vector3 point = Camera.main.WorldToScreenPoint(mob.CoorScreen);
            TestGame.Do("touch " + Mathf.RoundToInt(point.x) + " " + Mathf.RoundToInt(point.y));
        }

        /// <summary>Shoots the mob, then lets the hit, the colour change and any collapse play out.</summary>
        static void Shoot(MobSimple mob)
        {
            Touch(mob);
            // A fixed 60 frames covers the ball's flight, the recolour and a collapse; a slower
            // effect would still be running when the test checks.
            TestGame.Frames(60);
        }

        /// <summary>Colours that are neither the hero's nor the given ones.</summary>
        static MobsInfo.MobColor[] Others(params MobsInfo.MobColor[] except)
        {
            // The hero's colour is left out only when it is one of these five; with no exceptions
            // given, four colours stay when it is.
            return new[] { MobsInfo.MobColor.Red, MobsInfo.MobColor.Orange, MobsInfo.MobColor.Green, MobsInfo.MobColor.Blue, MobsInfo.MobColor.Violet }
                .Where(c => c != Path.Hero.CurrentColor && !except.Contains(c)).ToArray();
        }

        /// <summary>
        /// The chain on the field from the front: every mob alternates two colours other than the
        /// hero's, then `colours` (null keeps that mob's) are laid from index `first`.
        /// </summary>
        static List<MobSimple> Chain(int first, params MobsInfo.MobColor?[] colours)
        {
            // The filler excludes both the hero's colour and every laid colour, so no filler mob
            // matches the ball or a laid mob. For Chain(1, meet, ball, null, ball, meet, meet),
            // meet and ball are excluded, which still leaves at least two colours to alternate.
            MobsInfo.MobColor[] filler = Others(colours.Where(c => c.HasValue).Select(c => c.Value).ToArray());
            List<MobSimple> chain = Path.Groups.Main.ToList();
            for (int i = 0; i < chain.Count; i++)
            {
                // Alternating two colours means no two neighbouring filler mobs match, so no run
                // forms by accident.
                chain[i].Color = filler[i % 2];
            }
            for (int i = 0; i < colours.Length; i++)
            {
                if (colours[i].HasValue)
                {
                    // first + i must stay within the chain on the field, or the index throws.
                    chain[first + i].Color = colours[i].Value;
                }
            }
            return chain;
        }

        static void Stop()
        {
            // Every path stops, so a shot lands on a mob that stays put and no collapse rolls the
            // chain back.
            Level._levelLogic.SetStateForAllPaths(PathController.PathStates.Stop);
        }

        // The level's life cycle.

        /// <summary>A wave of one colour plays: its chain and the hero's ball take that colour.</summary>
        [Fact]
        public void AOneColourWavePlays()
        {
            OpenLevel(level =>
            {
                ShortWave(level);
                // A colour count of 1 makes every mob of the wave, and so the hero's ball, the
                // first colour, red.
                level.Paths[0].WaveRules[0].MobsInfo.CountColor = 1;
            });

            // Play runs on a worker task with a 60-second limit, so a hang with one colour fails
            // the test instead of blocking it.
            Assert.True(System.Threading.Tasks.Task.Run(() => Play()).Wait(TimeSpan.FromSeconds(60)));
            Assert.All(Path.Groups.AllMobs(), mob => Assert.Equal(MobsInfo.MobColor.Red, mob.Color));
            Assert.Equal(MobsInfo.MobColor.Red, Path.Hero.CurrentColor);
        }

        [Fact]
        public void PrePlayShowsTheGoalAndPlayStartsTheLevelThatLeftAloneIsLostForALife()
        {
            // The faster wave reaches the end sooner, so the loss comes within the frame limits
            // below.
            OpenLevel(level => level.Paths[0].WaveRules[0].Speed = 300);
            string prePlay = TestGame.Screen();
            Assert.Contains("text _levelNumText: 3", prePlay);
            Assert.Contains("text _levelGoalText: " + "general_none".Translate(), prePlay);
            Assert.Equal(5, Lives);

            Play();

            Assert.Contains("panel Game", TestGame.Screen());
            Assert.Contains("text field: mobs ", TestGame.Screen());
            // Play spends a life at the start; losing the level afterwards does not spend another.
            Assert.Equal(4, Lives);
            // Left alone, the chain reaches the end: first the shop panel offering to continue,
            // then, unanswered, the loss popup.
            Assert.True(TestGame.RunUntil(() => Shown(PopUpManager.PopUpType.LooseShopPanel), 3000));
            Assert.True(TestGame.RunUntil(() => Shown(PopUpManager.PopUpType.Loose), 600));
            Assert.Equal(4, Lives);
            // A loss stores no score for the level and adds no stars.
            Assert.Null(Session.GetScoreInfoData(3));
            Assert.Equal(0, Session.Stars);
            // Each mob that rolled out went back to the pool once, so it still grows past its 125.
            for (int i = 0; i < 130; i++)
            {
                MobsFactory.Get();
            }
        }

        [Fact]
        public void PlayWithNoLivesLeftOpensTheLivesRefillInstead()
        {
            OpenLevel();
            while (Lives > 0)
            {
                // SpendLife is called until the count is zero, as if the lives had been used up.
                Singleton<LifeController>.Instance.SpendLife();
            }

            TestGame.Do("tap PlayButtonClicked");
            TestGame.Frames(30);

            Assert.Contains("panel RefreshLifes", TestGame.Screen());
            // Play is refused: the game stays on the map scene and shows the refill panel.
            Assert.Equal(ScenesHelper.MainMenuSceneName, ScenesHelper.CurrentSceneName);
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(100, 1)]
        [InlineData(100000, 2)]
        public void AWinStoresTheBestScoreAndCountsTheLevelsStarsOnce(int storedScore, int storedStars)
        {
            string folder = OpenLevel(ShortWave);
            if (storedScore > 0)
            {
                // A stored record and star total as left by an earlier win of level 3.
                Session.AddScoreInfoData(new ScoreInfoDataContainer { Number = 3, Score = storedScore, Stars = storedStars });
                Session.Stars = storedStars;
            }
            Play();

            ClearTheWave();
            Assert.True(TestGame.RunUntil(() => Shown(PopUpManager.PopUpType.Win), 1200));

            int score = (int)Level.ScoreController.Score;
            // Example: with 100000 stored, a cleared short wave scores less, so the best stays
            // 100000 and the stored 2 stars stand; with 0 or 100 stored, the run's score is the
            // best and is expected to earn 3 stars.
            int best = Math.Max(score, storedScore);
            int stars = best == score ? 3 : storedStars;
            Assert.Contains("text _scoreLabel: " + score, TestGame.Screen());
            Assert.Contains("text _bestLabel: " + best, TestGame.Screen());
            Assert.Equal(4, Lives);
            // Restarting on the same folder proves that the record and the star total were saved,
            // not only held in memory.
            TestGame.Restart(folder);
            GameHost.Start(false);
            Assert.Equal(best, Session.GetScoreInfoData(3).Score);
            Assert.Equal(stars, Session.GetScoreInfoData(3).Stars);
            // The star total equals the level's stars, so a replayed level's stars are not added
            // twice.
            Assert.Equal(stars, Session.Stars);
        }

        /// <summary>A win of the one level of location 1 not yet passed goes on, by Next, straight to comic 1.</summary>
        [Fact]
        public void NextAfterAWinThatOpensAComicGoesToTheComic()
        {
            OpenLevel(ShortWave);
            foreach (int number in Enumerable.Range(1, 10).Where(number => number != 3))
            {
                // Every other level of location 1 counts as passed, so winning level 3 passes the
                // last one.
                Session.AddScoreInfoData(new ScoreInfoDataContainer { Number = number, Score = 500, Stars = 1 });
            }
            Play();
            ClearTheWave();
            Assert.True(TestGame.RunUntil(() => Shown(PopUpManager.PopUpType.Win), 1200));

            // The click is raised through onClick directly, bypassing the button's active and
            // interactable checks.
            GameHost.FindActive("NextLevelButtonHandler").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

            Assert.True(TestGame.RunUntil(() => ScenesHelper.CurrentSceneName != ScenesHelper.GameSceneName, 600));
            Assert.Equal(ScenesHelper.ComicsSceneName, ScenesHelper.CurrentSceneName);
            // The comic shown is comic 1.
            Assert.Equal(1, DragComics.ComicsId);
        }

        /// <summary>At the end of the waves the level's goal (GeneralSchema) decides the win.</summary>
        [Theory]
        [InlineData(GeneralSchema.general_scores, 100, true)]
        [InlineData(GeneralSchema.general_scores, 100000, false)]
        [InlineData(GeneralSchema.general_combo, 0, true)]
        [InlineData(GeneralSchema.general_combo, 1, false)]
        [InlineData(GeneralSchema.general_combSum, 1, false)]
        [InlineData(GeneralSchema.general_time, 100, true)]
        [InlineData(GeneralSchema.general_ball, 5, true)]
        public void TheLevelsGoalDecidesTheEnd(GeneralSchema goal, int value, bool won)
        {
            OpenLevel(level =>
            {
                ShortWave(level);
                // The goal kind and its value are set before the popup reads the level.
                level.LevelSettings.generSchema = (int)goal;
                level.LevelSettings.GeneralSchemaValue = value;
            });
            Play();

            ClearTheWave();

            // Either end counts; the assertions below tell which one it was.
            Assert.True(TestGame.RunUntil(() => Shown(PopUpManager.PopUpType.Win) || Shown(PopUpManager.PopUpType.Loose), 1800));
            Assert.Equal(won, Shown(PopUpManager.PopUpType.Win));
            // A score record exists only after a win, so the loss leaves the level without one.
            Assert.Equal(won, Session.GetScoreInfoData(3) != null);
        }

        [Fact]
        public void ThePausePopupStopsTheLevelReplaysItForALifeOrGoesBackToTheMap()
        {
            OpenLevel();
            Play();
            float front = Path.Groups.Main[0].PositonInPath;

            // While the pause panel is open, the front mob does not move.
            TestGame.Do("tap Pause");
            Assert.Contains("panel Pause", TestGame.Screen());
            Assert.Equal(front, Path.Groups.Main[0].PositonInPath);
            TestGame.Do("tap OnTogglePauseClicked");
            Assert.DoesNotContain("panel Pause", TestGame.Screen());
            Assert.True(Path.Groups.Main[0].PositonInPath > front);
            TestGame.Do("tap Pause");
            Assert.Contains("panel Pause", TestGame.Screen());
            // Replay restarts the level at once and spends a life: 5, then 4 after Play, then 3.
            TestGame.Do("tap OnReplayClicked");

            Assert.DoesNotContain("panel Pause", TestGame.Screen());
            Assert.Equal(3, Lives);
            // The restarted level has no mobs in its wave until the first wave rolls in again.
            Assert.Equal(0, Path.Groups.CountInWave());
            Assert.True(TestGame.RunUntil(() => Path.State == PathController.PathStates.MoveForward, 1200));

            TestGame.Do("tap Pause");
            TestGame.Do("tap OnBackToMapClicked");
            // Sixty frames give the map scene time to load.
            TestGame.Frames(60);

            string map = TestGame.Screen();
            Assert.Equal(ScenesHelper.MainMenuSceneName, ScenesHelper.CurrentSceneName);
            Assert.Contains("panel Company", map);
            Assert.DoesNotContain("panel Game", map);
        }

        /// <summary>The PrePlay popup tells the level's goal by its GameSchema and GeneralSchema.</summary>
        [Theory]
        [InlineData(2, GeneralSchema.general_time, "general_wujin", " 60 秒 ")]
        [InlineData(1, GeneralSchema.general_time, "60 秒 内", "general_time")]
        [InlineData(1, GeneralSchema.general_combo, "general_combo", "  combo x 60")]
        [InlineData(1, GeneralSchema.general_ball, "60 发 内", "general_ball")]
        [InlineData(1, GeneralSchema.general_scores, "达成 60 分", "")]
        [InlineData(1, GeneralSchema.general_combSum, "Combo总和达到 60", "")]
        public void PrePlayTellsTheLevelsGoal(int gameSchema, GeneralSchema goal, string first, string second)
        {
            OpenLevel(level =>
            {
                level.LevelSettings.GameSchema = gameSchema;
                level.LevelSettings.generSchema = (int)goal;
                level.LevelSettings.GeneralSchemaValue = 60;
            });

            // The goal line is the translation of the first key followed by that of the second,
            // then a newline.
            Assert.Contains("text _levelGoalText: " + first.Translate() + second.Translate() + "\n", TestGame.Screen());
        }

        /// <summary>When the time runs out, 10 caps buy 10 more seconds; with fewer the level is lost.</summary>
        [Theory]
        [InlineData(10, true)]
        [InlineData(9, false)]
        public void WhenTimeRunsOutCapsBuyMoreTime(int caps, bool continued)
        {
            OpenLevel(level =>
            {
                level.LevelSettings.generSchema = (int)GeneralSchema.general_time;
                // A 2-second time limit runs out soon after the level starts.
                level.LevelSettings.GeneralSchemaValue = 2;
            });
            Session.Gold = caps;
            TestGame.Do("tap PlayButtonClicked");
            // When the time runs out, the game pauses behind the Deadui popup.
            Assert.True(TestGame.RunUntil(() => ScenesHelper.CurrentSceneName == ScenesHelper.GameSceneName && Shown(PopUpManager.PopUpType.Deadui), 600));
            Assert.True(Singleton<PauseManager>.Instance.IsPausing);

            // With 10 caps the purchase spends all of them; with 9 nothing is spent and the shop
            // opens instead.
            TestGame.Do("tap btnIapTime");
            TestGame.Frames(60);

            Assert.Equal(continued ? 0 : caps, Session.Gold);
            if (continued)
            {
                Assert.True(Shown(PopUpManager.PopUpType.Pause));
                TestGame.Do("tap OnTogglePauseClicked");
                Assert.False(Singleton<PauseManager>.Instance.IsPausing);
                // The timer reads 00:10 or 00:09, depending on whether a second has passed by the
                // time it is read.
                Assert.Matches("text TextTime: 00:(10|09)", TestGame.Screen());
                Assert.True(TestGame.RunUntil(() => Path.State == PathController.PathStates.MoveForward, 600));
            }
            else
            {
                Assert.True(Shown(PopUpManager.PopUpType.Shop));
                // Closing nothing in the shop, the level is lost within 400 frames.
                Assert.True(TestGame.RunUntil(() => Shown(PopUpManager.PopUpType.Loose), 400));
                Assert.Null(Session.GetScoreInfoData(3));
            }
        }

        // The mechanics.

        [Fact]
        public void TheFirstWaveRollsInAlongThePathAndWalksToItsEnd()
        {
            OpenLevel();
            Play();

            List<MobSimple> chain = Path.Groups.Main.ToList();
            Assert.True(chain.Count >= 6);
            // The wave holds 11 + 4 × 2 + 2 × 3 = 25 mobs, more than the six or so on the field at
            // first.
            Assert.Equal(11 + 4 * 2 + 2 * 3, Path.Groups.CountInWave());
            // The front mob stands on the first line of the path, drafted in as far as the wave says.
            Assert.InRange(chain[0].PositonInPath, 470f, 500f);
            // The first line runs along y = 330 from x = -480, so the front mob's x is its path
            // position minus 480; at position 480 it stands at x 0.
            Assert.Equal(-480 + chain[0].PositonInPath, chain[0].CoorScreen.x, 2);
            Assert.Equal(330, chain[0].CoorScreen.y, 2);
            float front = chain[0].PositonInPath;
            TestGame.Frames(60);
            // Sixty frames move the front 50 units along the path, checked to the nearest whole
            // unit.
            Assert.Equal(front + 50f, chain[0].PositonInPath, 0);
            // On the frame it turns the corner at (440, 330) it stands on the line going down.
            Assert.True(TestGame.RunUntil(() => chain[0].CurrentLine.Index == 1, 600));
            // The corner is at x = 440, so a mob already on the second line keeps that x.
            Assert.Equal(440, chain[0].CoorScreen.x, 2);
        }

        /// <summary>A shot makes a run of the hero's colour; a run of the minimum (3) collapses, a shorter one stays.</summary>
        [Theory]
        [InlineData(2, true)]
        [InlineData(1, false)]
        public void ARunOfTheMinimumCollapsesAndScores(int sameAround, bool collapses)
        {
            OpenLevel();
            Play();
            // The chain is frozen so the shot lands on the mob measured and nothing rolls back
            // afterwards.
            Stop();
            MobsInfo.MobColor ball = Path.Hero.CurrentColor;
            // Index 2 takes the ball's colour, and index 4 takes it too when sameAround is 2;
            // shooting index 3 then makes three in a row, or only two.
            List<MobSimple> chain = Chain(2, ball, null, sameAround == 2 ? ball : (MobsInfo.MobColor?)null);

            Shoot(chain[3]);

            Assert.Equal(ball, chain[3].Color);
            Assert.Equal(collapses ? chain.Count - 3 : chain.Count, Path.Groups.CountMobsOnScreen());
            Assert.Equal(!collapses, chain[2].CanBeKilled);
            // A run of three scores 3 × 3 × 10 = 90; a run that stays scores nothing.
            Assert.Equal(collapses ? 3 * 3 * 10 : 0, Level.ScoreController.Score);
        }

        [Fact]
        public void ACollapseRollsTheFrontBackAndItsMeetingMakesACombo()
        {
            OpenLevel();
            Play();
            MobsInfo.MobColor ball = Path.Hero.CurrentColor;
            MobsInfo.MobColor meet = Others()[2];
            // From the front: 1 meet, 2 ball, 3 filler, 4 ball, 5 and 6 meet. Shooting 3 makes 2
            // to 4 collapse, the front rolls back, and 1 meets 5 and 6 as a run of three.
            List<MobSimple> chain = Chain(1, meet, ball, null, ball, meet, meet);

            Shoot(chain[3]);
            // The chain is not stopped, so the front's roll back plays out over frames until mob 1
            // is gone.
            Assert.True(TestGame.RunUntil(() => !chain[1].CanBeKilled, 120));

            Assert.False(chain[5].CanBeKilled);
            Assert.False(chain[6].CanBeKilled);
            // Mob 0 matches nothing, so it stays on the field.
            Assert.True(chain[0].CanBeKilled);
            // The combo's three mobs score twice over: 3 x 3 x 10 x 2.
            Assert.Equal(90 + 180, Level.ScoreController.Score);
            // The first collapse and the meeting make two in a row.
            Assert.Equal(2, SKGamehelp.ComboCount);
        }

        /// <summary>The bonus mob at the back of a run the player clears; returns the chain.</summary>
        static List<MobSimple> ClearWithBonus(MobsInfo.BonusMobType bonus, bool stopped)
        {
            // A wave drafted this far in puts at least 18 mobs on the field, enough for chain[17]
            // in the Spectr test.
            OpenLevel(level => level.Paths[0].WaveRules[0].DraftPosition = 1500);
            Play();
            if (stopped)
            {
                Stop();
            }
            MobsInfo.MobColor ball = Path.Hero.CurrentColor;
            // Mobs 9 and 11 take the ball's colour around a filler at 10, so a shot at 10 makes
            // three in a row.
            List<MobSimple> chain = Chain(9, ball, null, ball);
            Path.BonusMobsController.ConvertToBonusMob(chain[11], bonus);
            // The conversion completes over frames; the shot waits until the bonus is in place.
            Assert.True(TestGame.RunUntil(() => chain[11].BonusType == bonus, 60));

            Touch(chain[10]);
            // The bonus mob is at the back of the collapsing run, so its effect starts when it
            // dies.
            Assert.True(TestGame.RunUntil(() => !chain[11].CanBeKilled, 60));
            return chain;
        }

        [Fact]
        public void ABombBlastsTheMobsWithinItsRadius()
        {
            List<MobSimple> chain = ClearWithBonus(MobsInfo.BonusMobType.Bomb, true);
            TestGame.Frames(60);

            // 74 behind the bomb is within its radius (100 + a mob's 36); 148 is not.
            Assert.False(chain[12].CanBeKilled);
            Assert.True(chain[13].CanBeKilled);
            // Mob 8 is in front of the run, outside the blast.
            Assert.True(chain[8].CanBeKilled);
        }

        [Fact]
        public void AStopperHoldsTheChainForItsTime()
        {
            List<MobSimple> chain = ClearWithBonus(MobsInfo.BonusMobType.Stopper, false);
            float rear = chain[12].PositonInPath;

            // The chain is not stopped here, so the state seen is the Stopper's own.
            Assert.Equal(PathController.PathStates.BonusStopper, Path.State);
            TestGame.Frames(100);
            // The mob behind the cleared run stays put for 100 frames.
            Assert.Equal(rear, chain[12].PositonInPath);
            // The hold ends within 60 more frames and the chain moves forward again.
            Assert.True(TestGame.RunUntil(() => Path.State == PathController.PathStates.MoveForward, 60));
            TestGame.Frames(30);
            Assert.True(chain[12].PositonInPath > rear);
        }

        [Fact]
        public void AReverseRollsTheChainBack()
        {
            List<MobSimple> chain = ClearWithBonus(MobsInfo.BonusMobType.Reverce, false);
            float rear = chain[12].PositonInPath;

            Assert.Equal(PathController.PathStates.BonusReverse, Path.State);
            TestGame.Frames(60);
            // Sixty frames of reverse move the rear mob back along the path.
            Assert.True(chain[12].PositonInPath < rear);
            Assert.True(TestGame.RunUntil(() => Path.State == PathController.PathStates.MoveForward, 600));
        }

        [Fact]
        public void ATrapColoursTheMobsNearIt()
        {
            List<MobSimple> chain = ClearWithBonus(MobsInfo.BonusMobType.Trap, true);
            MobsInfo.MobColor trap = chain[11].Color;
            TestGame.Frames(10);

            // Within ten frames the mob right behind the trap takes its colour; the next one does
            // not.
            Assert.Equal(trap, chain[12].Color);
            Assert.NotEqual(trap, chain[13].Color);
        }

        [Fact]
        public void ASpectrMakesTheNextShotColourFiveMobs()
        {
            List<MobSimple> chain = ClearWithBonus(MobsInfo.BonusMobType.Spectr, true);
            // Clearing the Spectr bonus arms the hero's next shot with a radius of 2.
            Assert.Equal(2, Path.Hero.SpectrRadius);
            MobsInfo.MobColor ball = Path.Hero.CurrentColor;
            MobsInfo.MobColor beyond = chain[17].Color;

            Shoot(chain[14]);

            // The shot at 14 colours two mobs on each side, 12 to 16, five in all.
            Assert.Equal(new[] { ball, ball, ball, ball, ball }, chain.Skip(12).Take(5).Select(m => m.Color));
            Assert.Equal(beyond, chain[17].Color);
            // The radius is spent on that one shot.
            Assert.Equal(0, Path.Hero.SpectrRadius);
        }

        [Fact]
        public void AnInfectoidRecoloursMobsWhileItLives()
        {
            OpenLevel();
            Play();
            Stop();
            // No colours are laid, so the whole chain alternates two colours and no shot or run
            // changes it.
            List<MobSimple> chain = Chain(0);
            MobsInfo.MobColor[] before = chain.Select(m => m.Color).ToArray();
            Path.BonusMobsController.ConvertToBonusMob(chain[2], MobsInfo.BonusMobType.Infectoid);

            // Nothing changes for 170 frames; by 210 frames the Infectoid has recoloured at least
            // one mob.
            TestGame.Frames(170);
            Assert.Equal(before, chain.Select(m => m.Color));
            TestGame.Frames(40);
            Assert.NotEqual(before, chain.Select(m => m.Color));
        }

        /// <summary>Stars for a score against the level's Star1..3, also when the score jumps past several.</summary>
        [Theory]
        [InlineData(99, 0)]
        [InlineData(100, 1)]
        [InlineData(1000, 2)]
        [InlineData(9000, 3)]
        public void StarsCountTheThresholdsTheScoreReached(int score, int stars)
        {
            // Fresh gives a clean state; the score controller is used without a level running.
            TestGame.Fresh();
            var controller = new ScoreController();
            // Thresholds 100, 1000 and 2000: 99 reaches none, 100 one, 1000 two, and 9000, jumping
            // past all three at once, counts 3.
            controller.Init(new LevelSettings { Star1 = 100, Star2 = 1000, Star3 = 2000 });

            controller.Score = score;

            Assert.Equal(stars, controller.GetCurrentStarsCount());
        }
    }
}
