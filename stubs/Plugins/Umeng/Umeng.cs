// Stand-in for the Umeng analytics SDK (not on this machine): records the events it is given; online config answers as an offline device does, with no value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        /// <summary>Every report the game made, in order, as "Method arg arg...". Tests read it.</summary>
        public static readonly List<string> Events = new List<string>();

        public static string AppKey;
        public static string ChannelId;

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            AppKey = appKey;
            ChannelId = channelId;
            Record("StartWithAppKeyAndChannelId", appKey, channelId);
        }

        public static void onResume(string appKey, string channelId) { Record("onResume", appKey, channelId); }

        public static void onPause() { Record("onPause"); }

        public static void onKillProcess() { Record("onKillProcess"); }

        public static void EventBegin(string eventId) { Record("EventBegin", eventId); }

        public static void EventEnd(string eventId) { Record("EventEnd", eventId); }

        /// <summary>No server answers here, so no online parameter ever arrives.</summary>
        public static void UpdateOnlineConfig() { }

        /// <summary>As the SDK answers for a key it has no value for: an empty string.</summary>
        public static string GetConfigParamForKey(string key) { return string.Empty; }

        internal static void Record(string method, params object[] args)
        {
            string entry = string.Join(" ", new[] { method }.Concat(args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))));
            Events.Add(entry);
            Debug.Log("Umeng: " + entry);
        }
    }

    public static class GA
    {
        public enum PaySource
        {
            baiduduoku,
            sanliuling
        }

        public static void StartLevel(string level) { Analytics.Record("StartLevel", level); }

        public static void FinishLevel(string level) { Analytics.Record("FinishLevel", level); }

        public static void FailLevel(string level) { Analytics.Record("FailLevel", level); }

        public static void Buy(string item, int amount, double price) { Analytics.Record("Buy", item, amount, price); }

        public static void Use(string item, int amount, double price) { Analytics.Record("Use", item, amount, price); }

        public static void Pay(double cash, PaySource source, double coin) { Analytics.Record("Pay", cash, source, coin); }
    }
}
