/*
 * When the main menu scene starts, hides the HUD if it was ever initialized. Otherwise it closes
 * any active popup and shows the MainMenu frontend panel.
 */
using UnityEngine;

public class MainMenuSceneLauncher : MonoBehaviour
{
    private void Start()
    {
        if (SingletonGameObject<UIHUDManager>.IsInitialized)
        {
            SingletonGameObject<UIHUDManager>.Instance.Deactivate();
        }
        else
        {
            SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true); 
            SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.MainMenu);
        }
    }
}
