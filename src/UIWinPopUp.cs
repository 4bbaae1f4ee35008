/*
 * Win popup at the end of a level. On enable it hides the _facebookButton and shows the texts of
 * pending comic and level rewards; the label properties format and parse integers, and StarCount
 * plays a star animation. The back, next and restart handlers re-enable reward display, send a
 * level-ended tracking event with the current star count and hide the popup. Back and next open
 * the Comics scene when a newer comic is unlocked, otherwise they load MainMenu; OnSceneLoaded
 * then highlights or opens the next level only after a next-level click.
 */
using Assets.Scripts.GameLogic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIWinPopUp : MonoBehaviour
{
    [SerializeField]
    private Text _bestLabel;
    [SerializeField]
    private Text _scoreLabel;
    [SerializeField]
    private Text _currentLevel;
    [SerializeField]
    private UIStarComponent _starComponent;
    [SerializeField]
    private Image _facebookButtonIco;
    [SerializeField]
    private Button _facebookButton;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Text _levelRewards;
    /// <summary>
    /// Set by the back and next handlers before MainMenu loads and read in OnSceneLoaded, so it
    /// carries the choice across the scene load.
    /// </summary>
    private bool _isNeedOpenNextLevelPopUp;

    private Canvas _canvas;
    /// <summary>
    /// Captured before the scene load, because OnSceneLoaded needs the number of the level just
    /// won.
    /// </summary>
    private int _currentLevelNumber;

    private void OnEnable()
    {
        _facebookButtonIco.enabled = false;
        _facebookButton.enabled = false;
        _levelRewards.text = Singleton<ExtraRewardManager>.Instance.ShowTextComicReward() + Singleton<ExtraRewardManager>.Instance.ShowTextLevelReward();
    }

    private void OnDisable()
    {
    }

    public int BestLabel
    {
        get
        {
            // int.Parse throws when the label holds text that is not an integer, such as the text
            // it had before a value was set.
            return int.Parse(_bestLabel.text);
        }

        set
        {
            _bestLabel.text = value.ToString();
        }
    }

    public int ScoreLabel
    {
        get
        {
            return int.Parse(_scoreLabel.text);
        }

        set
        {
            _scoreLabel.text = value.ToString();
        }
    }

    public int CurrentLevel
    {
        get
        {
            return int.Parse(_currentLevel.text);
        }

        set
        {
            _currentLevel.text = value.ToString();
        }
    }

    public int StarCount
    {
        get
        {
            return _starComponent.StarCount;
        }

        set
        {
            // Zero stars plays no animation; a value of 3 plays the animator state named Star3.
            if (value != 0)
            {
                _animator.Play(string.Format("Star{0}", value));
            }

            _starComponent.StarCount = value;
        }
    }

    public void BackToMapButtonHandler()
    {
        ExtraRewardManager.canShowLevelReward = true;
        ExtraRewardManager.CanShowComicReward = true;
        Singleton<EventsTrackersManager>.Instance.CallLevelEndedEvent(Singleton<GameLogicManager>.Instance.LevelController.LevelNumber, "win", "quit", Singleton<GameLogicManager>.Instance.LevelController.ScoreController.GetCurrentStarsCount());
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        GameSessionDataContainer container = SingletonGameObject<Profile>.Instance.GameSessionContainer;
        SingletonGameObject<LocationsController>.Instance.RefreshInfo(false);
        int lastOpenedComics = SingletonGameObject<LocationsController>.Instance.LastOpenedComics();

        // A comic unlocked since the last viewing takes priority: it is marked viewed, handed to
        // DragComics with OpenNextLevel, the HUD is hidden and the Comics scene loads, skipping
        // the MainMenu path.
        if (lastOpenedComics > container.LastViewedComics)
        {
            container.LastViewedComics = lastOpenedComics;
            DragComics.ComicsId = lastOpenedComics;
            DragComics.OpenNextLevel = true;
            SingletonGameObject<UIHUDManager>.Instance.gameObject.SetActive(false);
            ScenesHelper.LoadSceneWithWaitingScreenAsync("Comics", (string comicSceneName) => 
            {
                SingletonGameObject<UIFrontendManager>.Instance.gameObject.SetActive(false);
            }, 2);
            return;
        }

        _isNeedOpenNextLevelPopUp = false;
        _currentLevelNumber = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number;
        ScenesHelper.LoadSceneWithWaitingScreenAsync("MainMenu", OnSceneLoaded, 1);
        // Cleared right after the MainMenu load starts; the next-level handler does not touch this
        // flag.
        SingletonGameObject<ServerDataManager>.Instance.IsUpdatingUserDataByServerTransactionBloked = false;
    }

    public void NextLevelButtonHandler()
    {
        ExtraRewardManager.canShowLevelReward = true;
        ExtraRewardManager.CanShowComicReward = true;
        // Sets a static flag for the map view; of the three handlers, only this one sets it.
        UIMapLocations.isUpdateView = true;
        Singleton<EventsTrackersManager>.Instance.CallLevelEndedEvent(Singleton<GameLogicManager>.Instance.LevelController.LevelNumber, "win", "playNext", Singleton<GameLogicManager>.Instance.LevelController.ScoreController.GetCurrentStarsCount());
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        var container = SingletonGameObject<Profile>.Instance.GameSessionContainer;

        SingletonGameObject<LocationsController>.Instance.RefreshInfo(false);
        int lastOpenedComics = SingletonGameObject<LocationsController>.Instance.LastOpenedComics();
        // Also opens the comic when the level just won is the last one or beyond, e.g. level 50 of
        // 50, since there is no next level to open.
        if (lastOpenedComics > container.LastViewedComics || SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number >= SingletonGameObject<LocationsController>.Instance.LevelsCount)
        {
            container.LastViewedComics = lastOpenedComics;
            DragComics.ComicsId = lastOpenedComics;
            DragComics.OpenNextLevel = true;
            SingletonGameObject<UIHUDManager>.Instance.gameObject.SetActive(false);
            ScenesHelper.LoadSceneWithWaitingScreenAsync("Comics", (string comicSceneName) => 
                {
                    SingletonGameObject<UIFrontendManager>.Instance.gameObject.SetActive(false);
                }, 2);
            return;
        }
        _isNeedOpenNextLevelPopUp = true;
        _currentLevelNumber = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number;
        ScenesHelper.LoadSceneWithWaitingScreenAsync("MainMenu", OnSceneLoaded, 1);
    }

    /// <summary>
    /// The end event is sent before the restart, so it carries the stars of the level just won.
    /// </summary>
    public void RestartButtonHandler()
    {
        // Re-enables both reward displays, as the other two handlers do.
        ExtraRewardManager.canShowLevelReward = true;
        ExtraRewardManager.CanShowComicReward = true;
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        Singleton<EventsTrackersManager>.Instance.CallLevelEndedEvent(Singleton<GameLogicManager>.Instance.LevelController.LevelNumber, "win", "restarted", Singleton<GameLogicManager>.Instance.LevelController.ScoreController.GetCurrentStarsCount());
        Singleton<GameLogicManager>.Instance.Restart();
    }

    public void OnFacebookButtonClicked()
    { }

    /// <summary>
    /// On success, sends a progress-sharing event with the current level and the score parsed from
    /// the label. In both cases DisplayMain then hides the popup and shows this canvas again after
    /// half a second.
    /// </summary>
    private void OnFacebookMessagePostedCallback(bool isSuccess)
    {
        if (isSuccess)
        {
            var currentLevelNumber = SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number;
            Singleton<EventsTrackersManager>.Instance.CallProgressSharingFacebookEvent(currentLevelNumber, System.Convert.ToInt32(_scoreLabel.text));
        }

        DisplayMain();
    }

    private Canvas Canvas
    {
        get
        {
            return _canvas ?? (_canvas = gameObject.GetComponent<Canvas>());
        }
    }

    private void OnSceneLoaded(string sceneName)
    {
        SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company);
        // Example: after winning level 7 the next is 8; if 8 is already open, the Company panel's
        // map highlights it, otherwise the OpenLocation popup opens with the location number plus
        // one.
        int nextLevelNumber = _currentLevelNumber + 1;
        if (!_isNeedOpenNextLevelPopUp) return;
        // Nothing to show past the last level.
        if (nextLevelNumber > SingletonGameObject<LocationsController>.Instance.LevelsCount) return; 

        if (SingletonGameObject<LocationsController>.Instance.IsLevelOpened(nextLevelNumber))
        {
            UIMapLocations locations = SingletonGameObject<UIFrontendManager>.Instance.GetPanelByType(UIFrontendManager.FrontendPanelType.Company).gameObject.GetComponent<UICompany>().Locations;
            locations.HighlightNextLevel(nextLevelNumber);
        }
        else
        {
            UIOpenLocation.Location = SingletonGameObject<LocationsController>.Instance.GetLocationNumberForLevel(nextLevelNumber) + 1;
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.OpenLocation, true);
        }
    }

    /// <summary>
    /// Hides the current popup and shows this canvas again after 0.5 seconds, through
    /// DelaysManager.
    /// </summary>
    private void DisplayMain()
    {
        var popUpManager = SingletonGameObject<PopUpManager>.Instance;
        popUpManager.HideCurrentIfActive(true);

        SingletonGameObject<DelaysManager>.Instance.ScheduleAction(
            () => popUpManager.SetActiveByRenderer(Canvas, true), 0.5f, true);
    }

}
