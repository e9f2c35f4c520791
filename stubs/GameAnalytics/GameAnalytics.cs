// Stand-in for the GameAnalytics SDK: prints each design event.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            // Only logs; the real SDK sends the event.
            Debug.Log("GameAnalytics: " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("GameAnalytics: " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
        }
    }
}
