using System;
using System.Collections;
using UnityEngine;

public static class DRALAVELNetworkUtils
{
    /// <summary>
    /// The address CheckInternetConnectionWithPing asks. With none set, no connection can be
    /// confirmed and the game stays offline.
    /// </summary>
    public static string PingURL = string.Empty;

    /// <summary>
    /// A coroutine: the callback gets true when the device has a network and PingURL answers
    /// without an error.
    /// </summary>
    public static IEnumerator CheckInternetConnectionWithPing(Action<bool> callback)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable || string.IsNullOrEmpty(PingURL))
        {
            callback.SafeInvoke(false);
            yield break;
        }

        WWW ping = new WWW(PingURL);
        yield return ping;

        bool isConnected = ping.error == null;
        ping.Dispose();
        callback.SafeInvoke(isConnected);
    }
}
