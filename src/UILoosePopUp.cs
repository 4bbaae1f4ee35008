/*
 * Drives the level-failed popup. On enable it starts the shop button's animation. Its buttons
 * return to the main menu, retry the level or open the shop; each hides the current popup first,
 * and quits and restarts are reported to the event trackers. CurrentLevel reads and writes the
 * level number through a text label.
 */
using System;
using Assets.Scripts.GameLogic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UILoosePopUp : MonoBehaviour
{
    [SerializeField]
    private Text _currentLevel;

	// Use this for initialization

	void OnEnable ()
	{
	    // Requires a child named Shop carrying BonuseButtonAni; its loop count is set to 99 before
	    // the animation starts.
	    gameObject.transform.FindChild("Shop").gameObject.GetComponent<BonuseButtonAni>().LOOP_COUNT = 99;
        gameObject.transform.FindChild("Shop").gameObject.GetComponent<BonuseButtonAni>().StartTriggerAni();      
    }

    public void BackToMapButtonHandler()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        ScenesHelper.LoadSceneWithWaitingScreenAsync(
            "MainMenu", s => { SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company); });
        // The level-end event is sent right after the scene load starts, reading level number and
        // stars from the current level controller.
        Singleton<EventsTrackersManager>.Instance.CallLevelEndedEvent(
               Singleton<GameLogicManager>.Instance.LevelController.LevelNumber,
                "loose", "quit",
               Singleton<GameLogicManager>.Instance.LevelController.ScoreController.GetCurrentStarsCount()
                );
    }
    private void OnSceneLoadedCallback(string sceneName)
    {
        SingletonGameObject<UIHUDManager>.Instance.gameObject.SetActive(false);
        SingletonGameObject<UIFrontendManager>.Instance.gameObject.SetActive(true);
        SingletonGameObject<PopUpManager>.Instance.LastActiveUIPannelRenderer =
            SingletonGameObject<UIFrontendManager>.Instance.GetPanelByType(
                UIFrontendManager.FrontendPanelType.Company);
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
    }

    public void OpenShopHandler()
    {
        // The shop opens after one second; CallBack cancels that if the shop callback comes first.
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        UIShopPopup.Open(CallBack);
        // Invoke and CancelInvoke find showShop by its name as a string, so renaming that method
        // quietly breaks both.
        Invoke("showShop", 1f);

    }
    void showShop()
    {
        SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.Shop, true);
    }

    void CallBack()
    {
        CancelInvoke("showShop");
        ScenesHelper.LoadSceneWithWaitingScreenAsync(
            "MainMenu", s => { SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company); });
    }

    public void RetryButtonHandler()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        // With no lives left, returns to the menu and shows the refill popup instead of the restart.
        if (Singleton<LifeController>.Instance.Count <= 0)
        {
            ScenesHelper.LoadSceneWithWaitingScreenAsync(
                "MainMenu",
                s =>
                {
                    SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(
                        UIFrontendManager.FrontendPanelType.Company);
                    SingletonGameObject<PopUpManager>.Instance.SetActiveByType(
                        PopUpManager.PopUpType.RefreshLifes,
                        true);
                    // Besides opening the refill popup, the loaded-scene callback sets the
                    // ServerDataManager flag that blocks server updates of user data.
                    SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = true;
                });
            return;
        }

        // Reached only with at least one life; the tracked level number and stars are read after
        // Restart has run.
        Singleton<GameLogicManager>.Instance.Restart();
        Singleton<EventsTrackersManager>.Instance.CallLevelEndedEvent(
               Singleton<GameLogicManager>.Instance.LevelController.LevelNumber,
                "loose", "restarted",
               Singleton<GameLogicManager>.Instance.LevelController.ScoreController.GetCurrentStarsCount()
                );
    }

    public int CurrentLevel 
    { 
        get
        {
            // The getter gives 0 without a label, and int.Parse throws FormatException when the
            // text is not a whole number; the setter does nothing without a label.
            return (_currentLevel != null) ? int.Parse(_currentLevel.text) : 0;
        }
        set
        {
            if (_currentLevel == null)
            {
                return;
            }                
            _currentLevel.text = value.ToString();
        }
    }
}
