/*
 * Sends GameAnalytics design events for revives, scores, run-count milestones, deaths and
 * interstitials, and forwards score and pause events to the Tenjin wrapper. Each static event
 * helper first checks the GDPR opt-in and sends nothing without it.
 */
using GameAnalyticsSDK;
using Sirenix.OdinInspector;
using UnityEngine;

public class AnalyticsController : MonoBehaviour
{
    [Required]
    public GameSettings gameSettings;

    public void Initialize(GameController gameController)
    {
        gameSettings = gameController.gameSettings;
        AnalyticsTenjin.OnInitialize();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        AnalyticsTenjin.OnApplicationPause(pauseStatus);
    }

    internal static void OnReviveClicked()
    {
        if (TelbetorPromo.IsTelbetorGdprOptin()) GameAnalytics.NewDesignEvent("AdShown:RewardedVideo:Revive");
    }
    /// <summary>
    /// Only successful revives are logged; a declined revive sends nothing.
    /// </summary>
    internal static void OnRevive(bool success)
    {
        if (TelbetorPromo.IsTelbetorGdprOptin() && success) GameAnalytics.NewDesignEvent("Revive");
    }

    internal static void Score(int score)
    {
        if (TelbetorPromo.IsTelbetorGdprOptin())
        {
            // The score goes both into the event name and into its value, so each distinct score
            // becomes its own event.
            GameAnalytics.NewDesignEvent("Score:" + score, score);
            AnalyticsTenjin.Score(score);
        }
    }
    internal static void PlayCount(int playCount)
    {
        if (!TelbetorPromo.IsTelbetorGdprOptin()) return;
        // Only the listed milestones are sent. For example, 25 sends "RunsPlayed:25", while 7
        // sends nothing.
        switch (playCount)
        {
            case 0:
            case 1:
            case 2:
            case 5:
            case 10:
            case 25:
            case 50:
            case 100:
            case 1000:
                GameAnalytics.NewDesignEvent("RunsPlayed:" + playCount);
                break;
        }
    }
    internal static void OnDeath(string roomName)
    {
        if (TelbetorPromo.IsTelbetorGdprOptin()) GameAnalytics.NewDesignEvent("DeathLevel:" + roomName);
    }
    internal static void OnInterstitialShow()
    {
        if (TelbetorPromo.IsTelbetorGdprOptin()) GameAnalytics.NewDesignEvent("AdShown:Interstitial");
    }
}
