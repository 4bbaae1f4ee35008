/*
 * A map button that opens a comics scene. It adds a comics ID to the map level button and takes
 * drag events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIComicsLevelButton : UIMapLevelButton, IDragHandler {

    public int ComicsID { get; set; }

	public void OnComicsButtonPressed() {
        // The button opens when it is the current open button, or when the comics is already
        // behind the player. With ComicsID 2 it opens from level 21 on, since 2 * 10 = 20 < 21.
        if ((Current && IsOpen) || ComicsID * 10 < SingletonGameObject<LocationsController>.Instance.CurrentLevelNumber) {
            var currentSession = SingletonGameObject<Profile>.Instance.GameSessionContainer;
            // LastViewedComics only grows, so reopening an older comics leaves it unchanged.
            if (currentSession.LastViewedComics < ComicsID) {
                currentSession.LastViewedComics = ComicsID;
            }

            DragComics.ComicsId = ComicsID;
            ScenesHelper.LoadSceneWithWaitingScreenAsync ("Comics", comicSceneName => {
                SingletonGameObject<UIFrontendManager>.Instance.gameObject.SetActive(false);
            }, 2);
        } else if (ComicsID == SingletonGameObject<LocationsController>.Instance.GetLastOpenedLocationID()) {
			UIOpenLocation.Location = ComicsID+1;
			SingletonGameObject<PopUpManager>.Instance.SetActiveByType(PopUpManager.PopUpType.OpenLocation, true);
		}
	}

    #region IDragHandler implementation
    /// <summary>
    /// Because this component implements IDragHandler, Unity's event system delivers drags to it
    /// instead of to a handler higher up the hierarchy.
    /// </summary>
    public virtual void OnDrag(PointerEventData eventData)
    {
    }
    #endregion
}
