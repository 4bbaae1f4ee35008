using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Progress on the world map, computed by RefreshInfo from the balance and the profile; the getters
/// read the last computation. The balance lists every level in order, and the map splits them into
/// locations of LevelsInLocation levels. Location 1 is always open; each next location opens when the
/// one before it is open and it was bought (profile LastOpenedLocation) or the profile holds the
/// stars the balance sets for it. A level is passed once the profile holds its score; the current
/// level is the first one not passed. Comic N follows location N and opens once all of its levels
/// are passed.
/// </summary>
public class LocationsController : SingletonGameObject<LocationsController>
{
    private const int LevelsInLocation = 10;

    public Action<List<LocationsControllerItem>, bool> OnDataUpdateEvent;

    public List<LocationsControllerItem> Locations { get; private set; }

    public int LevelsCount { get; private set; }

    /// <summary>
    /// The first level not passed; LevelsCount + 1 once every level is passed.
    /// </summary>
    public int CurrentLevelNumber { get; private set; }

    protected override void Init()
    {
        base.Init();
        Calculate();
    }

    /// <summary>
    /// Recomputes the map and tells the listeners whether to redraw now or on their next showing.
    /// </summary>
    public void RefreshInfo(bool isUpdateImmediately = false)
    {
        Calculate();
        OnDataUpdateEvent.SafeInvoke(Locations, isUpdateImmediately);
    }

    private void Calculate()
    {
        GameSessionDataContainer session = SingletonGameObject<Profile>.Instance.GameSessionContainer;
        LocationsDataContainer balance = SingletonGameObject<Balance>.Instance.GetContainer<LocationsDataContainer>();

        LevelsCount = balance.Locations.Sum(location => location.Levels.Count);
        Locations = new List<LocationsControllerItem>();
        CurrentLevelNumber = LevelsCount + 1;

        bool isOpened = true;
        for (int locationNumber = 1; GetLevelNumberForLocation(locationNumber) > 0; locationNumber++)
        {
            if (locationNumber > 1)
            {
                // A location without a star setting opens only by purchase.
                List<int> starsList = balance.UnlockLocationsStarsSettingsList;
                bool isEnoughStars = starsList != null && locationNumber <= starsList.Count
                    && session.Stars >= starsList[locationNumber - 1];
                isOpened = isOpened && (locationNumber <= session.LastOpenedLocation || isEnoughStars);
            }

            var item = new LocationsControllerItem { IsOpened = isOpened };
            int firstLevelNumber = GetLevelNumberForLocation(locationNumber);
            int lastLevelNumber = Math.Min(firstLevelNumber + LevelsInLocation - 1, LevelsCount);
            for (int number = firstLevelNumber; number <= lastLevelNumber; number++)
            {
                ScoreInfoDataContainer scoreInfo = session.GetScoreInfoData(number);
                item.Levels.Add(new LocationsControllerItem.Level
                {
                    Number = number,
                    Stars = scoreInfo != null ? scoreInfo.Stars : 0,
                    isOpened = isOpened,
                    isAvailable = scoreInfo != null
                });
                if (scoreInfo == null && CurrentLevelNumber > number)
                {
                    CurrentLevelNumber = number;
                }
            }
            Locations.Add(item);
        }
    }

    public bool IsLevelOpened(int levelNumber)
    {
        int locationIndex;
        int levelIndex;
        ToLocationsAndLevel(levelNumber, out locationIndex, out levelIndex);
        return levelNumber >= 1 && levelNumber <= LevelsCount && Locations[locationIndex].IsOpened;
    }

    /// <summary>
    /// Number of the last comic opened, -1 while none is.
    /// </summary>
    public int LastOpenedComics()
    {
        int lastOpenedComics = -1;
        for (int i = 0; i < Locations.Count; i++)
        {
            if (Locations[i].Levels.All(level => level.isAvailable))
            {
                lastOpenedComics = i + 1;
            }
        }
        return lastOpenedComics;
    }

    /// <summary>
    /// Number (from 1) of the last open location.
    /// </summary>
    public int GetLastOpenedLocationID()
    {
        return Locations.FindLastIndex(location => location.IsOpened) + 1;
    }

    /// <summary>
    /// Stars the balance sets for the location (numbered from 1), in order from location 1; 0 when
    /// it sets none.
    /// </summary>
    public int GetTargetStarsForLocation(int locationNumber)
    {
        List<int> starsList = SingletonGameObject<Balance>.Instance.GetContainer<LocationsDataContainer>().UnlockLocationsStarsSettingsList;
        if (starsList == null || locationNumber < 1 || locationNumber > starsList.Count)
        {
            return 0;
        }
        return starsList[locationNumber - 1];
    }

    /// <summary>
    /// Index (from 0) of the level's location.
    /// </summary>
    public int GetLocationNumberForLevel(int levelNumber)
    {
        return (levelNumber - 1) / LevelsInLocation;
    }

    /// <summary>
    /// First level of the location (numbered from 1); 0 when there is no such location.
    /// </summary>
    public int GetLevelNumberForLocation(int locationNumber)
    {
        int levelNumber = (locationNumber - 1) * LevelsInLocation + 1;
        return locationNumber >= 1 && levelNumber <= LevelsCount ? levelNumber : 0;
    }

    /// <summary>
    /// Indexes (from 0) of the level's location and of the level inside it.
    /// </summary>
    public void ToLocationsAndLevel(int levelNumber, out int locationIndex, out int levelIndex)
    {
        locationIndex = (levelNumber - 1) / LevelsInLocation;
        levelIndex = (levelNumber - 1) % LevelsInLocation;
    }
}
