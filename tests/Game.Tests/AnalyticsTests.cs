namespace Game.Tests
{
    using System;
    using System.Linq;
    using Assets.Scripts.GameLogic;
    using UnityEngine;
    using Xunit;
    using static Game.Tests.TestGame;

    /// <summary>The analytics events reach the Localytics and Umeng stand-ins.</summary>
    public class AnalyticsTests
    {
        /// <summary>Level 3's pre-play popup, opened as the map's level button opens it, then Play until the wave rolls in.</summary>
        static void Play()
        {
            PopUpManager.Instance.SetActiveByType(PopUpManager.PopUpType.PrePlay);
            PopUpManager.Instance.GetComponentByPopUpType<UIPrePlay>(PopUpManager.PopUpType.PrePlay).Init(1, 3);
            TestGame.Frames(30);
            TestGame.Do("tap PlayButtonClicked");
            Assert.True(TestGame.RunUntil(() => ScenesHelper.CurrentSceneName == ScenesHelper.GameSceneName && Level.pathController != null
                && Path.State == PathController.PathStates.MoveForward, 1200));
        }

        static string Tagged(string name)
        {
            return Localytics.Events.Single(e => e.StartsWith("tagEventWithAttributes " + name + " "));
        }

        /// <summary>
        /// A start, then level 3 played from its pre-play popup: won by clearing its wave, then
        /// restarted from the win popup and lost by leaving it alone. Each event carries the shared
        /// context and the run's score with the stored best.
        /// </summary>
        [Fact]
        public void AStartAWinAndALossLeaveTheirEventsWithTheirParameters()
        {
            TestGame.Fresh();
            Localytics.Events.Clear();
            Umeng.Analytics.Events.Clear();
            GameHost.Start(false);
            // Level 3 has level 1's path and no tutorial; its wave is cut to two runs of three.
            Level level = SingletonGameObject<Balance>.Instance.LocationsDataContainer.Locations[0].Levels[2];
            level.Paths[0].WaveRules[0].MobsInfo.Sequences = new[] { 0, 0, 2, 0, 0, 0 };
            level.Paths[0].WaveRules[0].Speed = 300;

            Play();
            PathController path = Level.pathController[0];
            foreach (MobSimple mob in path.Groups.AllMobs())
            {
                mob.Color = path.Hero.CurrentColor;
            }
            Vector3 point = Camera.main.WorldToScreenPoint(path.Groups.Main[1].CoorScreen);
            TestGame.Do("touch " + Mathf.RoundToInt(point.x) + " " + Mathf.RoundToInt(point.y));
            Assert.True(TestGame.RunUntil(() => Shown(PopUpManager.PopUpType.Win), 1200));
            int score = (int)Level.ScoreController.Score;
            int stars = Level.ScoreController.GetCurrentStarsCount();
            TestGame.Do("tap RestartButtonHandler");
            Assert.True(TestGame.RunUntil(() => Shown(PopUpManager.PopUpType.Loose), 4000));

            Assert.StartsWith("tagEventWithAttributes game_launched {date=", Localytics.Events.First(e => e.StartsWith("tagEvent")));
            Assert.EndsWith(",launched_time=1}", Tagged("game_launched"));
            string context = "days_from_first_launch=0,stars_quantity=";
            Assert.Equal("tagEventWithAttributes level3_started {" + context + "0,iaps_quantity=0,game_score=0,best_score=0}", Tagged("level3_started"));
            Assert.Equal("tagEventWithAttributes level3_finished {" + context + stars + ",iaps_quantity=0,game_score=" + score + ",best_score=" + score + "}", Tagged("level3_finished"));
            Assert.Equal("tagEventWithAttributes level_ended {" + context + stars + ",iaps_quantity=0,level_number=3,window=win,user_action=restarted,stars_guined=" + stars + "}", Tagged("level_ended"));
            Assert.Equal("tagEventWithAttributes level3_restarted {" + context + stars + ",iaps_quantity=0,game_score=" + score + ",best_score=" + score + "}", Tagged("level3_restarted"));
            Assert.Equal("tagEventWithAttributes level3_failed {" + context + stars + ",iaps_quantity=0,game_score=0,best_score=" + score + "}", Tagged("level3_failed"));
            Assert.Equal(new[] { "StartLevel che-3", "EventBegin che-3", "FinishLevel che-3", "EventEnd che-3", "FailLevel che-3", "EventEnd che-3" },
                Umeng.Analytics.Events.Where(e => e.EndsWith(" che-3")).ToArray());
        }
    }
}
