/*
 * Keeps at most one toggle and its tab page enabled at a time. Init subscribes to each non-null
 * toggle's TabSelected and opens the first one. Clicks and OpenTab both go through SetActiveTab,
 * which does nothing while Enabled is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

[Serializable]
public class UITabToggler : MonoBehaviour
{
    #region Properties


    public bool Enabled
    {
        get;
        set;
    }
    #endregion

    #region Private fields

    [SerializeField]
    private List<UITabToggle> _toggles;
    #endregion

    #region Public methods

    public void Init()
    {
        Enabled = true;

        foreach (UITabToggle toggle in _toggles)
        {
            if (toggle)
            {
                toggle.TabSelected += TabSelectedHandler;
            }
        }
        if (_toggles.Count > 0)
        {
            SetActiveTab(_toggles[0]);
        }
    }
    #endregion

    #region Private methods

    
    private void TabSelectedHandler(UITabToggle sender)
    {
        SetActiveTab(sender);
    }
    #endregion

    #region Internal methods

    //index from 0
    public void OpenTab(int index)
    {
        // Indexes at or past the count are ignored, and a negative index makes the list indexer
        // throw.
        if (index < _toggles.Count)
        {
            SetActiveTab(_toggles[index]);
        }
    }


    private void SetActiveTab(UITabToggle senderToggle)
    {
        if (senderToggle == null)
        {
            return;
        }

        if (!Enabled)
        {
            return;
        }

        // Reselecting the tab that is already open returns early, so no state changes and no
        // tab-opened event is sent.
        if (senderToggle.AssociatedTab.CurrentTabState == UITabState.Enabled)
        {
            return;
        }

        // Every toggle and page is disabled first and then the chosen pair is enabled, so the
        // chosen pair ends up as the only enabled one.
        foreach (UITabToggle toggle in _toggles)
        {
            toggle.SetTabState(UITabState.Disabled);
            toggle.AssociatedTab.SetTabState(UITabState.Disabled);
        }

        senderToggle.AssociatedTab.SetTabState(UITabState.Enabled);
        senderToggle.SetTabState(UITabState.Enabled);
        Singleton<EventsTrackersManager>.Instance.CallShopTabOpenedEvent(senderToggle.AssociatedTab.name);
    }
    #endregion
}
