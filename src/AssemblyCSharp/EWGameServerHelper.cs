/*
 * Fetches the shop's bonus and IAP JSON from a base URL read from the GAME_SHOP_SERVER_URL
 * environment variable, using query paths tagged with the system language. GetShopData starts a
 * coroutine on ServerDataManager that requests the bonus path, waits for it, then requests the IAP
 * path, and only then hands both texts to the callback. Each request goes through the binder's
 * SendRequest, which passes the response text to a setter lambda that stores it in a local string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
    public class EWGameServerHelper : IGameServerHelper
    {
        /// <summary>
        /// Read on every access, so a changed variable affects the next request; when it is unset
        /// the request URL is the query path alone.
        /// </summary>
        private static string ServerUrl { get { return Environment.GetEnvironmentVariable("GAME_SHOP_SERVER_URL") ?? string.Empty; } } // ends with "/"
        private static readonly string BonusQueryPath;
        private static readonly string IapQueryPath;

        public EWGameServerHelper()
        {
            ServerBinder = new EWServerBinder();
        }

        /// <summary>
        /// Runs once before the type is first used, so LocaleManager's instance must already supply
        /// SystemLanguage by then, and a later language change leaves these paths as they are.
        /// </summary>
        static EWGameServerHelper()
        {
            BonusQueryPath = string.Format(
                "bonuses?lang={0}",
                SingletonGameObject<LocaleManager>.Instance.SystemLanguage);

            IapQueryPath = string.Format(
                "caps_pack/app_store?lang={0}",
                SingletonGameObject<LocaleManager>.Instance.SystemLanguage);
        }


        #region IGameServerHelper

        public IServerBinder ServerBinder { get; private set; }

        public void CheckeExistenceProfileData(string playerID, Action<bool, DateTime?> callback = null)
        {
        }

        public void GetUsersProfilesBytes(List<string> usersIDs, Action<bool, Dictionary<string, byte[]>> callback = null)
        {
        }

        public void GetUsersIDsByFacebookIDsAsync(List<string> facebookFriendsIDs, Action<bool, Dictionary<string, string>> callback = null)
        {
        }

        public void GetFacebookIDsByUsersIDsAsync(List<string> usersIDs, Action<bool, Dictionary<string, string>> callback = null)
        {
        }

        public void GetActualBalanceVersion(Action<bool, int> callback = null)
        {
        }

        public void GetLocationsDataBalanceData(string actualVersion, Action<bool, string> callback = null)
        {
        }

        public void GetAllUsersIDs(Action<bool, Dictionary<string, string>> callback = null)
        {
        }

        public void GetShopData(Action<string, string> callBack = null)
        {
            SingletonGameObject<ServerDataManager>.Instance.StartCoroutine(LoadAllShopData(callBack));
        }


        /// <summary>
        /// Both strings start empty and are overwritten by the setters; the callback receives the
        /// bonus text first and the IAP text second.
        /// </summary>
        private IEnumerator LoadAllShopData(Action<string, string> callBack)
        {
            var bonusServerJson = string.Empty;
            var iapServerJson = string.Empty;

            yield return SingletonGameObject<ServerDataManager>.Instance.StartCoroutine(
                GetShopJson(s => bonusServerJson = s, BonusQueryPath));
            yield return SingletonGameObject<ServerDataManager>.Instance.StartCoroutine(
                GetShopJson(s => iapServerJson = s, IapQueryPath));

            callBack.SafeInvoke(bonusServerJson, iapServerJson);
        }


        private IEnumerator GetShopJson(Action<string> setter, string path)
        {
            var www = new WWW(ServerUrl + path);

            yield return
                SingletonGameObject<ServerDataManager>.Instance.StartCoroutine(ServerBinder.SendRequest(www, setter));

            www.Dispose();
        }
        #endregion
    }
}
