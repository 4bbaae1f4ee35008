/*
 * Runs a level that was stored in TestLevelInfo as a test play. Start caps the frame rate, shows
 * the game HUD and hides any popup. When a level is set, it puts that level into the current
 * session and initialises GameLogicManager with it. Update then ticks the game logic each frame,
 * and the end of the game pauses play.
 */
using UnityEngine;
using Assets.Scripts.GameLogic;
using Assets.EditorGame.src.TestLevel;

public class SGameTest : MonoBehaviour {
    private GameLogicManager _gameLogicManager;
	// Use this for initialization
	void Start () {
        Application.targetFrameRate = 60;

        SingletonGameObject<UIHUDManager>.Instance.SetActiveByType(UIHUDManager.HUDPanelType.Game);
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);

        if(TestLevelInfo.LevelInfo != null)
        {
            _gameLogicManager = Singleton<GameLogicManager>.Instance;
            SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel = TestLevelInfo.LevelInfo;
            _gameLogicManager.Init(TestLevelInfo.LevelInfo);
            // Setting the event to null drops all earlier subscribers, so only onEndGame runs when
            // the game ends.
            Singleton<GameLogicManager>.Instance.LevelController.EventEndGame = null;
            Singleton<GameLogicManager>.Instance.LevelController.EventEndGame += this.onEndGame;
        }
	}

    void onEndGame(bool isWin)
    {
        Singleton<PauseManager>.Instance.PauseGame();
    }

    // Update is called once per frame
    void Update () {
        // Stays null when no test level was given, so nothing is ticked.
        if(_gameLogicManager != null)
        {
            _gameLogicManager.Tick();
        }  
	}
}
