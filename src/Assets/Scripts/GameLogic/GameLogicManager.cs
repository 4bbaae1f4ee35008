/*
 * Runs one level session on top of a LevelController: the constructor creates the controller and
 * initialises the mob factory, Init binds the end-of-game handler and starts the level, Tick
 * forwards each frame, and DeInit removes the binding. When the controller raises its end-of-game
 * event, the game is paused and either the win path or the loss path runs. The win path updates
 * the best score and star total, shows the win pop-up and saves the profile. The loss path shows
 * the loss pop-up. Level start, restart, finish and failure go to the event trackers, and a timed
 * analytics event keyed by the level number begins in Init and ends on either outcome.
 */
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;

namespace Assets.Scripts.GameLogic
{
    /// <summary>
    /// Класс управляет контроллером уровня и обрабатывает пользовательский ввод от стрельбы
    /// </summary>
    public class GameLogicManager : Singleton<GameLogicManager>, ITickable
    {
        public LevelController _levelController;
        public static bool IsShouldShowRate;
		public static bool IsHaveRate = false;
        public GameLogicManager()
        {
            // The controller exists from construction, so LevelController can be read before Init
            // is called.
            _levelController = new LevelController();
            MobsFactory.Init();
        }

        public void Init(Level startedLevel)
        {
            // DeInit removes this same handler, so Init and DeInit should be called in pairs; a
            // second Init without DeInit attaches the handler twice and it then runs twice per
            // event.
            this.LevelController.EventEndGame += OnGameEndHandler;

            _levelController.Init(startedLevel);
            _levelController.Reset();

            Singleton<EventsTrackersManager>.Instance.CallLevelStartedEvent(_levelController.LevelNumber);
            // Begins a timed analytics event keyed by the level number; OnWinGame and OnLooseGame
            // end the event under the same key.
            Umeng.Analytics.EventBegin("che-" + _levelController.LevelNumber);
        }

        public void DeInit()
        {
            this.LevelController.EventEndGame -= OnGameEndHandler;

            _levelController.DeInit();

            base.DeInit();
        }

        #region ITickable

        public void Tick()
        {
            _levelController.Tick();
        }

        #endregion

        /// <summary>
        /// Запускает бонус
        /// </summary>
        /// <param name="type">Тип бонуса</param>
        public void ActivateBonus(BonusType type)
        {
            _levelController.StartBunus(type);
        }

        public void Restart()
        {
            // The restart is reported with the score read before Reset is called.
            Singleton<EventsTrackersManager>.Instance.CallLevelRestartedEvent(_levelController.LevelNumber, (int)_levelController.ScoreController.Score);
            _levelController.Reset();
        }

        /// <summary>
        /// state is true for a win and false for a loss. The game is paused before either pop-up is
        /// shown, and the ad button text is refreshed only when its instance exists.
        /// </summary>
        private void OnGameEndHandler(bool state)
        {
            Singleton<PauseManager>.Instance.PauseGame();
            if (state)
            {
                OnWinGame();
            }
            else
            {
                OnLooseGame();
            }

            if(SKUIBtnAd.ins != null)
                SKUIBtnAd.ins.updateText();
        }

        private void OnWinGame()
        {
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Win);
            
            var uiWinPopUp = SingletonGameObject<PopUpManager>.Instance.GetComponentByPopUpType<UIWinPopUp>(PopUpManager.PopUpType.Win);

            var gameSession = SingletonGameObject<Profile>.Instance.GameSessionContainer;

            var currentLevel = gameSession.CurrentLevel.LevelSettings.Number;
            var score = (int)_levelController.ScoreController.Score;
            var stars = _levelController.ScoreController.GetCurrentStarsCount();

            ScoreInfoDataContainer scoreContainer = gameSession.GetScoreInfoData(currentLevel);

            // A stored record is replaced only by a strictly higher score, and its stars are
            // swapped in the session total, not added. With a stored 500 points and 2 stars, a new
            // 700 points and 3 stars changes the total by -2 + 3 = +1; a new score of 500 or less
            // changes nothing.
            if (scoreContainer != null)
            {
                if (scoreContainer.Score < score)
                {
                    gameSession.Stars -= scoreContainer.Stars;
                    scoreContainer.Score = score;
                    scoreContainer.Stars = stars;
                    gameSession.Stars += scoreContainer.Stars;
                }
            }
            else
            {
                // This is the first completion of the level, so the record is built from this run
                // and its stars are added to the total in full.
                scoreContainer = gameSession.AddScoreInfoData(new ScoreInfoDataContainer
                                                                {
                                                                    Number = currentLevel,
                                                                    Score = score,
                                                                    Stars = stars
                                                                });
                gameSession.Stars += stars;
            }
            
            uiWinPopUp.CurrentLevel = currentLevel;
            // BestLabel shows the stored record, which equals this run's score only when the run
            // created or beat the record.
            uiWinPopUp.BestLabel = scoreContainer.Score;
            uiWinPopUp.ScoreLabel = score;
            uiWinPopUp.StarCount = stars;

			Singleton<EventsTrackersManager>.Instance.CallLevelFinishedEvent(_levelController.LevelNumber,  (int)_levelController.ScoreController.Score);
			Umeng.Analytics.EventEnd("che-" + _levelController.LevelNumber);
            SingletonGameObject<Profile>.Instance.Save();
        }

        private void OnLooseGame()
        {
            // The score controller is taken before EndGame is called and supplies the failed-level
            // score below. Unlike the win path, this path calls EndGame and does not save the
            // profile.
            var scoreController = _levelController.ScoreController;
            _levelController.EndGame();
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Loose);
            
            var uiLoosePopUp = SingletonGameObject<PopUpManager>.Instance.GetComponentByPopUpType<UILoosePopUp>(PopUpManager.PopUpType.Loose);

            var gameSession = SingletonGameObject<Profile>.Instance.GameSessionContainer;
            uiLoosePopUp.CurrentLevel = gameSession.CurrentLevel.LevelSettings.Number;
            
			Singleton<EventsTrackersManager>.Instance.CallLevelFailedEvent(_levelController.LevelNumber,  (int)scoreController.Score);
			Umeng.Analytics.EventEnd("che-" + _levelController.LevelNumber);
        }

        public bool ShowSpecialTutorial(bool show = true)
        {
            return _levelController.ShowSpecialTutorial(show);
        }

        public int CurrentWave {
            get { return _levelController.CurrentWave; }
        }

        /// <summary>
        /// Возвращает контроллер текущего уровня
        /// </summary>
        public LevelController LevelController
        {
            get { return _levelController; }
        }
    }
}
