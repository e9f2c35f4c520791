// Stand-in for the Heyzap ads SDK: each format becomes available when fetched and plays at once when shown.
using UnityEngine;

namespace Heyzap
{
    public delegate void AdDisplayListener(string adState, string adTag);

    public static class HeyzapAds
    {
        /// <summary>
        /// Does nothing here; the real Start initializes the SDK.
        /// </summary>
        public static void Start(string publisherId, int flags) { }
        public static void SetGdprConsent(bool consent) { }
        public static void PauseExpensiveWork() { }

        public static void ShowMediationTestSuite()
        {
            Debug.Log("Ad: mediation test suite");
        }
    }

    /// <summary>One full-screen format; T names it (HZVideoAd is "video").</summary>
    public abstract class HZFullScreenAd<T> where T : HZFullScreenAd<T>
    {
        static bool available;
        static AdDisplayListener listener;
        static string format => typeof(T).Name.Substring(2, typeof(T).Name.Length - 4).ToLowerInvariant();

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            if (available)
                return;
            // Available at once here; a real fetch loads over the network and reports later.
            available = true;
            Report("available");
        }

        public static bool IsAvailable()
        {
            return available;
        }

        public static void Show()
        {
            if (!available)
            {
                Report("failed");
                return;
            }
            available = false;
            // The whole display runs at once here; a real ad hides only when the user closes it.
            Debug.Log("Ad: showing " + format);
            Report("show");
            Report("audio_starting");
            if (typeof(T) == typeof(HZIncentivizedAd))
                Report("incentivized_result_complete");
            Report("audio_finished");
            Report("hide");
        }

        static void Report(string state)
        {
            listener?.Invoke(state, "default");
        }
    }

    public class HZVideoAd : HZFullScreenAd<HZVideoAd> { }
    public class HZIncentivizedAd : HZFullScreenAd<HZIncentivizedAd> { }
    public class HZInterstitialAd : HZFullScreenAd<HZInterstitialAd> { }
    public class HZOfferWallAd : HZFullScreenAd<HZOfferWallAd> { }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position;
    }

    public static class HZBannerAd
    {
        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Debug.Log("Ad: banner shown");
            listener?.Invoke("loaded", "default");
        }

        public static void Hide()
        {
            Debug.Log("Ad: banner hidden");
        }
    }
}
