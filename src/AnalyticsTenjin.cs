/*
 * Wraps a single Tenjin connection. OnInitialize connects, Score sends events through it, and
 * resuming the app connects again.
 */
using UnityEngine;

class AnalyticsTenjin
{
    public const string keyTenjin = "YOUR_TENJIN_API_KEY";

    private static BaseTenjin instance;

    internal static void OnInitialize()
    {
        ConnectTenjin();
    }

    static void ConnectTenjin()
    {
        instance = Tenjin.getInstance(keyTenjin);
        instance.Connect();
    }

    /// <summary>
    /// Needs OnInitialize to have run first; before that, instance is null.
    /// </summary>
    internal static void Score(int score)
    {
        instance.SendEvent("Score", score.ToString());
    }
    internal static void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
        }
        else
        {
            ConnectTenjin();
        }
    }
}
