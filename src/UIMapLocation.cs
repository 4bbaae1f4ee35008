/*
 * Fills one map location's level buttons and its comics button from a LocationsControllerItem,
 * pairing data levels with buttons by index. The ref flag is shared across locations, so only the
 * first open but unavailable level on the whole map is marked current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIMapLocation : MonoBehaviour
{
    [SerializeField]
    private UIComicsLevelButton _comics;
    [SerializeField]
    List<UIMapLevelButton> _levels;

    public void FillInfo(LocationsControllerItem item, ref bool isCurrentSetted)
    {
        isOpen = item.IsOpened;

        // The loop runs over the data's levels, so _levels needs at least item.Levels.Count
        // buttons. Any extra buttons are left as they were.
        for (int i = 0; i < item.Levels.Count; i++)
        {
            LocationsControllerItem.Level itemLevel = item.Levels[i];
            UIMapLevelButton uiUIMapLevelButton = _levels[i];

            uiUIMapLevelButton.Location = LocationID;
            uiUIMapLevelButton.FillInfo(itemLevel);

            // Once the flag is set, every later button and location skips this check.
            if (uiUIMapLevelButton.IsOpen && !isCurrentSetted
                && !uiUIMapLevelButton.IsAvailable)
            {
                isCurrentSetted = true;
                uiUIMapLevelButton.Current = true;
            }
            // This runs inside the loop, so the comics button stays untouched when the item has no
            // levels. Location 3 gets ComicsID 2.
            if (_comics != null)
            {
                _comics.IsOpen = isOpen;
                _comics.ComicsID = LocationID - 1;
            }
        }
    }

    public void SetLastAsCurrent()
    {
        // Last() throws if the list is empty.
        var lastUIMapLevelButton = _levels.Last();
        lastUIMapLevelButton.Current = true;
    }

    public bool isOpen { get; set; }
    public int LocationID { get; set; }

    public int LevelCount
    {
        get
        {
            return _levels.Count;
        }
    }

    public List<UIMapLevelButton> Levels
    {
        get
        {
            return _levels;
        }
    }
}
