/*
 * Handles the pause popup's buttons: resume, replay and back to map, plus an empty shop handler.
 */
using UnityEngine;
using System;
using Assets.Scripts.GameLogic;
using UnityEngine.UI;
public class UIPausePopUp : MonoBehaviour
{
    /// <summary>
    /// Pause button handler
    /// </summary>
    public void OnTogglePauseClicked()
    {
        SingletonGameObject<UIHUDManager>.Instance.HUD.Pause();
    }

    /// <summary>
    /// Replay level
    /// </summary>
    public void OnReplayClicked()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        // With no lives left, the replay goes back to the main menu and opens the lives refill
        // popup. Server user-data updates are blocked first, and no level-end event is sent on
        // this path.
        if (Singleton<LifeController>.Instance.Count <= 0)
        {
            SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = true;
            ScenesHelper.LoadSceneWithWaitingScreenAsync("MainMenu",
                                                         s =>
                                                         {
                SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company);
                SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.RefreshLifes, true);
                                                         });
            return;
        }
        // 数据库埋点 - 关卡事件结束（失败）
        Singleton<EventsTrackersManager>.Instance.CallLevelEndedEvent(GameLogicManager.Instance.LevelController.LevelNumber, "pause", "restarted", GameLogicManager.Instance.LevelController.ScoreController.GetCurrentStarsCount());

        GameLogicManager.Instance.Restart();
        // The combo counters and the Ticked object are reset after the restart, so the new run
        // starts from zero combos.
        SKGamehelp.ComboCount = 0;
        SKGamehelp.comboSum = 0;
        GameObject.Find("Ticked").GetComponent<Ticked>().init();
    }

    public void OnBackToMapClicked()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        // The level-end event is sent right after the scene load is started, while the level
        // controller is still read from the current game.
        ScenesHelper.LoadSceneWithWaitingScreenAsync("MainMenu",
                                                     s =>
                                                     {
            SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company);
        });
        // 数据库埋点 - 关卡事件结束（失败）
        Singleton<EventsTrackersManager>.Instance.CallLevelEndedEvent(GameLogicManager.Instance.LevelController.LevelNumber, "pause", "quit", GameLogicManager.Instance.LevelController.ScoreController.GetCurrentStarsCount());
    }

    public void OnShopClicked()
    {
    }
}
