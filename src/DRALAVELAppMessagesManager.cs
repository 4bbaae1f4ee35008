using UnityEngine;

/// <summary>
/// Messages from the publisher, asked for when the map opens first in a run. No app messages
/// service is built into this game, so no message ever arrives and none is shown.
/// </summary>
public class DRALAVELAppMessagesManager : Singleton<DRALAVELAppMessagesManager>
{
    public void InvokeWithParams()
    {
        Debug.Log("DRALAVELAppMessagesManager: no app messages service, nothing requested");
    }

    /// <summary>
    /// Would show the message once it arrives.
    /// </summary>
    public void ShowInstanceWhenReady()
    {
    }
}
