/*
 * Lays out the whole world map. It fills each UIMapLocation from the LocationsController data,
 * picks the current level button, and loads the comics scene when a newer comics has been
 * unlocked. Refreshes are driven by _shouldUpdate: data events either refill the map at once or
 * mark it stale, OnEnable refills a stale map, and OnDisable marks it stale again. It also turns
 * the next level's x position into a 0..1 scroll target and highlights that button.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIMapLocations : MonoBehaviour
{
	/// <summary>
	/// Starts as true so that the first OnEnable fills the map.
	/// </summary>
	private bool _shouldUpdate = true;
	[SerializeField]
    UIComicsLevelButton _lastComicsLevelButton;
    [SerializeField]
    UIFaqLevelButton _faqLevelButton;
    [SerializeField]
    List<UIMapLocation> _levels;
    bool IsCurrentSetted;

	ButtonPositions _buttonPositions;
	UIMapLevelButton _nextLevel;

    /// <summary>
    /// Static, so a single value is shared by every instance.
    /// </summary>
    public static float TargetPositionPercents;
	/// <summary>
	/// When this is set, the next UpdateView that runs out of data clears it and schedules
	/// StartPre.
	/// </summary>
	public static bool isUpdateView = false;

    public List<UIMapLocation> Locations
    {
        get
        {
            return _levels;
        }
    }

    public static float ScaleCoef
    {
        get;
        set;
    }


    // Use this for initialization
    void Start()
    {
        // Unity calls OnEnable before Start, so the first fill comes from OnEnable rather than
        // from this event.
        SingletonGameObject<LocationsController>.Instance.OnDataUpdateEvent += SheduleUpdate;

	}

	void OnDestroy()
	{
		if (!SingletonGameObject<LocationsController>.IsWasDestroyed) {
			SingletonGameObject<LocationsController>.Instance.OnDataUpdateEvent -= SheduleUpdate;
		}
		_shouldUpdate = true;
	}

	private void OnEnable() {
		if(_shouldUpdate) {
			UpdateView(SingletonGameObject<LocationsController>.Instance.Locations);
			_shouldUpdate = false;
		}
		// The comics check runs on every enable, whether or not the map was refilled.
		ShowComicsIsNeed();
	}

	private void OnDisable() {
		_shouldUpdate = true;
	}

    private void FriendsUpdate()
    {
        foreach(var mapLevel in Locations.SelectMany(location => location.Levels))
        {
            mapLevel.UpdateFriendButtonView();
        }
    }

    public void HighlightNextLevel(int levelNumber)
	{
		int currentLocationIndex = 0;
		int currentLevelIndex = 0;

		// The out indexes are applied directly to _levels and to Levels, so values out of range
		// throw.
		SingletonGameObject<LocationsController>.Instance.ToLocationsAndLevel (levelNumber, 
		                                                                       out currentLocationIndex, 
		                                                                       out currentLevelIndex);

		_nextLevel =
			_levels [currentLocationIndex].Levels [currentLevelIndex];

		// Rebuilt on each call because the bounds depend on Screen.width and the current
		// ScaleCoef.
		_buttonPositions = new ButtonPositions (ScaleCoef);

		float levelCurrentPosition = _nextLevel.transform.localPosition.x;

		TargetPositionPercents =
			_buttonPositions.GetPercents (levelCurrentPosition);

		// The handler removes itself through _nextLevel, so _nextLevel must still refer to this
		// button when the animation ends.
		_nextLevel.Decor.EventHightlighAnimationEnd += DecorOnOnHightlighAnimationEnd;

		_nextLevel.Decor.Hightlight ();
	}

	public Vector2 GetCurrentLevelPosition()
	{
		int currentLocationIndex = 0;
		int currentLevelIndex = 0;

		// Past the last level (all passed) there is no button to index, so the zero position comes
		// first.
		if (SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber 
		    > SingletonGameObject<LocationsController>.Instance.LevelsCount) {
			return Vector2.zero;
		}

		SingletonGameObject<LocationsController>.Instance.ToLocationsAndLevel (SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber, 
		                                                                       out currentLocationIndex, 
		                                                                       out currentLevelIndex);

		UIMapLevelButton nextLevel =
			_levels [currentLocationIndex].Levels [currentLevelIndex];

		// Unity's == also treats a destroyed button as null.
		if (nextLevel == null) {
			return Vector2.zero;
		}

		// This returns the world position, unlike the local x used when highlighting.
		return nextLevel.transform.position;
	}


	private void DecorOnOnHightlighAnimationEnd()
	{
		Canvas lastPopup = SingletonGameObject<PopUpManager>.Instance.LastActiveUIPannelRenderer;
		
		if (lastPopup != null) {
			// Restores raycasting on the last active popup canvas once the highlight has finished.
			lastPopup.GetComponent<GraphicRaycaster> ().enabled = true;
		}
		
		_nextLevel.Decor.EventHightlighAnimationEnd -= DecorOnOnHightlighAnimationEnd;
	}

	private void ShowComicsIsNeed()
	{
		var currentSession = SingletonGameObject<Profile>.Instance.GameSessionContainer;

		int mustViewedComics =
			SingletonGameObject<LocationsController>.Instance.LastOpenedComics ();

		// LastViewedComics is raised before loading, so later enables with the same unlocked
		// comics do nothing.
		if (mustViewedComics > currentSession.LastViewedComics) {
			currentSession.LastViewedComics = mustViewedComics;
			DragComics.ComicsId = mustViewedComics;
			DragComics.OpenNextLevel = true;

			ScenesHelper.LoadSceneWithWaitingScreenAsync(
				"Comics",
				comicSceneName => 
				{
					// Для перехода на панели \размещённые поверх этой уже имеющейся \ без выгрузки самой сцены
					SingletonGameObject<UIFrontendManager>.Instance.gameObject.SetActive(false);
				}, 2
				);
		}
	}

	void SheduleUpdate(List<LocationsControllerItem> obj, bool updateImidiatly) {
		// The obj argument is ignored and the data is reread from the singleton. When
		// updateImidiatly is false, the map is only marked stale until the next OnEnable.
		_shouldUpdate = !updateImidiatly;
		if(updateImidiatly) {
			UpdateView(SingletonGameObject<LocationsController>.Instance.Locations);
		}
	}

	public void UpdateView(List<LocationsControllerItem> locations) {
		
		// LocationID is 1-based: UI location 0 gets LocationID 1 and data entry 0.
		int currentLocationIndex =  1;

		IsCurrentSetted = false;

        _lastComicsLevelButton.ComicsID = 10;
        // Last() throws on an empty list. The final comics and the FAQ button open only when the
        // last data location is opened.
        _lastComicsLevelButton.IsOpen = locations.Last().IsOpened;
        _faqLevelButton.IsOpen = _lastComicsLevelButton.IsOpen;

		// Fill all locations with data or close if no data
		for (int locationIndex = 0; locationIndex < _levels.Count; locationIndex++) {
			UIMapLocation uiMapLocation = _levels [locationIndex];
			
			uiMapLocation.LocationID = currentLocationIndex;
			
			uiMapLocation.FillInfo(locations[currentLocationIndex-1], ref IsCurrentSetted);

			// When the data runs out, the remaining UI locations stay unfilled. With 5 entries and
			// 8 locations, the return happens once location 5 has been filled.
			if(currentLocationIndex >= locations.Count) {
                // Invoke finds StartPre by its name and runs it one second later. Renaming that
                // method breaks the call without a compile error.
                if (isUpdateView)
                {
                    isUpdateView = false;

					//防止过快进入关卡解锁关闭后 回到主界面后直接出来一个进入该关的对话框
                    Invoke("StartPre", 1);
                }
                return;
			}

			// Looks ahead one location: if no current level has been found and the next data
			// location is closed, this location's last button becomes current.
			if (!IsCurrentSetted && !locations[currentLocationIndex].IsOpened) {
				IsCurrentSetted = true;
				uiMapLocation.SetLastAsCurrent();
			}

			currentLocationIndex++;
		}
	}

    private void StartPre()
    {
        // Applies the same UmengLock rule as the map button to the next level, CurentLevel + 1.
        // int.Parse throws on a non-numeric lock.
        if (SKGamehelp.CurentLevel + 1 > int.Parse(SKGamehelp.UmengLock))
        {
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.OpenLocation, true);
        }
        else
        {
            var prePlayPopUpUI = SingletonGameObject<PopUpManager>.Instance.GetComponentByPopUpType<UIPrePlay>(PopUpManager.PopUpType.PrePlay);
            int level = SKGamehelp.CurentLevel + 1;
            prePlayPopUpUI.Init(1, level);
            Debug.Log("当前进入的关卡数：" + SingletonGameObject<Profile>.Instance.GameSessionContainer.CurrentLevel.LevelSettings.Number);
            SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.PrePlay, true);
            isUpdateView = false;
        }


    }

    public void BatchRescaleButtons(float coef)
	{
		// GetComponentsInChildren is called without includeInactive, so inactive buttons are not
		// rescaled.
		UIMapLevelButton[] mapLevelButtons = transform.GetComponentsInChildren<UIMapLevelButton>();
		foreach (UIMapLevelButton mapLevelButton in mapLevelButtons) {
			Vector3 position = mapLevelButton.transform.localPosition;
			// x and y are divided while z is restored below. With coef 2, (400, 100, 5) becomes
			// (200, 50, 5). A coef of 0 gives infinities.
			position /= coef;
			position.z = mapLevelButton.transform.localPosition.z;//Patch not for optimizations cases
			mapLevelButton.transform.localPosition = position;
		}

		UIMovieButton[] mapMovieButtons = transform.GetComponentsInChildren<UIMovieButton>();
		foreach (UIMovieButton mapMovieButton in mapMovieButtons) {
			Vector3 position = mapMovieButton.transform.localPosition;
			position /= coef;
			position.z = mapMovieButton.transform.localPosition.z;//Patch not for optimizations cases
			mapMovieButton.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Maps a button's local x to a 0..1 fraction between fixed map bounds, with each bound moved
	/// inward by half the visible width.
	/// </summary>
	public class ButtonPositions
	{
		readonly float TempButtonsMinX = 70.6f;
		readonly float TempButtonsMaxX = 2139f;
		readonly float ScreenRefWidth = 1024;

		public ButtonPositions(float coef)
		{
			
			float s = Screen.width/ScreenRefWidth * coef;
			// Screen.width cancels out and offset equals 512 / coef. At coef 1 the bounds become
			// 582.6 and 1627.
			float offset = Screen.width/ (s*2);
			
			TempButtonsMinX += offset;
			TempButtonsMaxX -= offset;
		}

		public float GetPercents(float x)
		{
			// Values beyond either bound clamp to 1 or 0. At coef 1, x = 1104.8 gives 522.2 /
			// 1044.4 = 0.5.
			if(x >= TempButtonsMaxX) return 1;
			if(x <= TempButtonsMinX) return 0;

			float fullInterval = TempButtonsMaxX - TempButtonsMinX;
			float positionInterval = x - TempButtonsMinX;

			return positionInterval/fullInterval;
		}
	}
}
