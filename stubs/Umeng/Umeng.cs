// Stands in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): every call is printed to the
// game log with its arguments instead of being sent.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Debug.Log("[Umeng] StartWithAppKeyAndChannelId " + appKey + " " + channelId);
        public static void Event(string eventId, string label) => Debug.Log("[Umeng] Event " + eventId + " " + label);
        public static void onPause() => Debug.Log("[Umeng] onPause");
        public static void onResume() => Debug.Log("[Umeng] onResume");
        public static void onKillProcess() => Debug.Log("[Umeng] onKillProcess");
    }

    public static class GA
    {
        public static void StartLevel(string level) => Debug.Log("[Umeng] StartLevel " + level);
        public static void FinishLevel(string level) => Debug.Log("[Umeng] FinishLevel " + level);
        public static void FailLevel(string level) => Debug.Log("[Umeng] FailLevel " + level);
    }
}
