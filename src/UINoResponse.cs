/*
 * Closes the current popup when its button is pressed.
 */
using UnityEngine;

public class UINoResponse : MonoBehaviour
{
    public void NoResponseOnClick()
    {
        SingletonGameObject<PopUpManager>.Instance.HideCurrentIfActive(true);
    }
}
