// Stand-in for the GameAnalytics plug-in: prints each event instead of sending it.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics: initialized");

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score)
            => Debug.Log($"GameAnalytics: {status} {progression01} {progression02} {score}");
    }
}
