/*
 * Runs a gameplay scene. Start marks the game as started, swaps the frontend UI for the game HUD,
 * frees unused assets, and initializes GameLogicManager with the profile's current level. Update
 * ticks that manager once per frame. OnDestroy clears the started flag and de-initializes the
 * manager.
 */
using Assets.Scripts.GameLogic;

using UnityEngine;

public class GameSceneLauncher : MonoBehaviour
{
    private GameLogicManager _gameLogicManager;
    private bool _isKillApp;

    private void Start()
    {
        SingletonGameObject<GameManager>.Instance.IsGameStarted = true;
        SingletonGameObject<UIFrontendManager>.Instance.Deactivate();
        SingletonGameObject<UIHUDManager>.Instance.Activate();
        SingletonGameObject<UIHUDManager>.Instance.SetActiveByType(UIHUDManager.HUDPanelType.Game);

        Resources.UnloadUnusedAssets();

        Level levelData = SingletonGameObject<Profile>.Instance.GetContainer<GameSessionDataContainer>().CurrentLevel;
        _gameLogicManager = Singleton<GameLogicManager>.Instance;
        _gameLogicManager.Init(levelData);
    }

    private void Update()
    {
        _gameLogicManager.Tick();
    }
		
    private void OnDestroy()
    {
        // Instance is only touched while IsWasDestroyed is false, so teardown order between this
        // object and GameManager does not matter here.
        if (!SingletonGameObject<GameManager>.IsWasDestroyed)
        {
            SingletonGameObject<GameManager>.Instance.IsGameStarted = false;
        }
		
        // Unity calls OnApplicationQuit before OnDestroy on shutdown. So DeInit runs when this
        // scene is unloaded, but not when the application exits.
        if (!_isKillApp)
        {
            _gameLogicManager.DeInit();
        }
    }
		
    private void OnApplicationQuit()
    {
        _isKillApp = true;
    }
}
