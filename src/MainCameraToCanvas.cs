/*
 * Binds the canvas to the main camera on wake, and sends the player back to the main menu's
 * Company panel after a waiting screen.
 */
using UnityEngine;
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameLogic.Utils;

public class MainCameraToCanvas : MonoBehaviour
{
    void Awake()
    {
        // Camera.main is read once here, so a camera made main later is not picked up.
        GetComponent<Canvas>().worldCamera = Camera.main; 
    }

    public void BackToMainMenu()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
        ScenesHelper.LoadSceneWithWaitingScreenAsync(
            "MainMenu", s => { SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company); });
    }

    public void PostFacebookFinal()
    {
        Debug.Log("Post Facebook Final");
    }
  
}
