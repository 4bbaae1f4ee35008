/*
 * Login button handler that only writes a debug log.
 */
using UnityEngine;

public class UIFacebookPopUp : MonoBehaviour
{
    public void OnLoginButtonClicked()
    {
        Debug.Log("OnFacebookLoginButtonClicked()");
    }
}
