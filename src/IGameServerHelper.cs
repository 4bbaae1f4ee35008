/*
 * Contract for asynchronous game-server queries over an exposed IServerBinder. Every query takes
 * an optional callback that defaults to null. Each callback's first argument is a bool, except
 * GetShopData's, which receives two strings.
 */
using System;
using System.Collections.Generic;

public interface IGameServerHelper
{
    IServerBinder ServerBinder
    {
        get;
    }

    /// <summary>
    /// The nullable DateTime lets the callback report that there is no date alongside its bool.
    /// </summary>
    void CheckeExistenceProfileData(string playerID, Action<bool, DateTime?> callback = null);

    void GetUsersProfilesBytes(List<string> usersIDs, Action<bool, Dictionary<string, byte[]>> callback = null);

    void GetUsersIDsByFacebookIDsAsync(
        List<string> facebookFriendsIDs,
        Action<bool, Dictionary<string, string>> callback = null);

    void GetFacebookIDsByUsersIDsAsync(
        List<string> usersIDs,
        Action<bool, Dictionary<string, string>> callback = null);

    void GetActualBalanceVersion(Action<bool, int> callback = null);

    /// <summary>
    /// actualVersion is a string here, while GetActualBalanceVersion reports the version as an int.
    /// </summary>
    void GetLocationsDataBalanceData(string actualVersion, Action<bool, string> callback = null);

    void GetShopData(Action<string, string> callBack = null);

	void GetAllUsersIDs(Action<bool, Dictionary<string, string>> callback = null);
}
