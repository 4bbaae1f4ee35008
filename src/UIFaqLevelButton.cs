/*
 * Loads the Credits scene behind the waiting screen when open, but deactivates its own object
 * whenever it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFaqLevelButton : UIComicsLevelButton {

	public void OnFaqButtonPressed() {
        if (IsOpen) {
            SingletonGameObject<WaitingScreenController>.Instance.Activate(() => {
				ScenesHelper.LoadSceneAsync("Credits");
            }, 1);
        }
	}

    void OnEnable()
    {
        gameObject.SetActive(false);
    }

}
