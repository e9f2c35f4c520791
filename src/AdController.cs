/*
 * Runs the game's Heyzap ads. Initialize starts the SDK, registers display listeners for the
 * enabled ad kinds, preloads ads, and starts a loop that keeps re-fetching ads and retrying the
 * bottom banner. Static Is…Available and Show… helpers let other code request interstitial, video,
 * offer wall or rewarded ads. The listeners turn the SDK's state strings into pausing and
 * unpausing the game, audio muting, tracker updates and UnityEvents. Static members reach the
 * component through the instance field that Initialize sets, so Initialize must run before any of
 * them. A rewarded request keeps its callback until the SDK reports a complete or incomplete
 * result.
 */
#pragma warning disable CS0618 // Type or member is obsolete
using System;
using System.Collections;
using System.Collections.Generic;
using Heyzap;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class AdController : MonoBehaviour
{
    const string heyzapID = "YOUR_HEYZAP_PUBLISHER_ID";

    /// <summary>
    /// Bit flags that are combined with | and tested by TestFlag. Values start at 2 (1 &lt;&lt; 1),
    /// so zero means that no kind is selected.
    /// </summary>
    [Flags]
    public enum Preload
    {
        Video = 1 << 1,
        Incentivized = 1 << 2,
        Interstitial = 1 << 3,
        OfferWall = 1 << 4,
        Banners = 1 << 5,
    }
    const Preload all = Preload.Video | Preload.Incentivized | Preload.Interstitial | Preload.OfferWall | Preload.Banners;
    /// <summary>
    /// Kinds whose listeners get registered. A fetch needs the kind to be set both here and in
    /// automaticPreloading.
    /// </summary>
    public Preload uses = Preload.Video | Preload.Incentivized | Preload.Interstitial | Preload.OfferWall | Preload.Banners;
    /// <summary>
    /// Left at its default of zero, neither the first preload nor the periodic preload fetches
    /// anything.
    /// </summary>
    public Preload automaticPreloading;
    public bool showBanners = true;
    public bool showAds = true;

    /// <summary>
    /// Set by ShowIncentivized and cleared by the first complete or incomplete result, so each
    /// callback runs at most once. A second request made before a result replaces the first
    /// callback.
    /// </summary>
    private Action<bool> incentivizedCallback;

    /// <summary>
    /// Set when a banner reports "loaded" and cleared on "error". DoLoadBanner only requests a
    /// banner while this is false.
    /// </summary>
    bool bannerIsShowing;

    private static AdController instance;
    private GameController gameController;
    private GameSettings gameSettings;
    public AdData data => gameSettings.adController;
    public AdData.InterStitialData interstitials => data.interstitials;
    private RunTracker tracker => gameController.tracker;

    [FoldoutGroup("Rewarded", 99)]
    public UnityEvent onRewardedViewed;
    [FoldoutGroup("Rewarded")]
    public UnityEvent onRewardedCancel;
    [FoldoutGroup("Ad Events", 98)]
    public UnityEvent onShow;
    [FoldoutGroup("Ad Events")]
    public UnityEvent onHide;
    [FoldoutGroup("Ad Events")]
    public UnityEvent onFailShow;
    [FoldoutGroup("Ad Events")]
    public UnityEvent onAvailable;
    [FoldoutGroup("Ad Events")]
    public UnityEvent onPreloadFail;
    [FoldoutGroup("Audio Needed",97)]
    [InfoBox("true = ad needs audio, false = ad no longer needs audio")]
    public BoolEvent onAudio;

    internal void Initialize(GameController gameController)
    {
        this.gameController = gameController;
        this.gameSettings = gameController.gameSettings;
        instance = this;

        if (gameController.AdsDisabled)
            this.showBanners = false;

        // With ads off, the SDK is never started and no listener is set. TestFlag then returns
        // false for every flag, so the static preload and interstitial paths do nothing.
        if (!showAds)
        {
            return;
        }

        // If setting the key throws, the failure is logged and startup carries on.
        try {
            AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        } catch {
            Debug.Log("Failed to set AppLovin key!");
        }

        var HeyzapFlags = 1;
        Heyzap.HeyzapAds.Start(heyzapID, HeyzapFlags);
        
        if (TestFlag(uses, Preload.Video))
        {
            HZVideoAd.SetDisplayListener(this.AdState);
        }
        if (TestFlag(uses, Preload.Incentivized))
        {
            HZIncentivizedAd.SetDisplayListener(this.AdState);
        }
        if (TestFlag(uses, Preload.Interstitial))
        {
            HZInterstitialAd.SetDisplayListener(this.ListenInterstitial);
        }
        if (TestFlag(uses, Preload.OfferWall))
        {
        }
        if (TestFlag(uses, Preload.Banners))
        {
            HZBannerAd.SetDisplayListener(this.BannerState);
        }

        // Example: with uses set to every kind and automaticPreloading set to Video|Interstitial,
        // the mask is 2|8 = 10, so only video and interstitial ads are fetched.
        PreloadAds(uses & automaticPreloading);
        
		if (showBanners)
        	this.LoadBanner();

        // WaitForSeconds runs on scaled time, so this loop stalls while Pause holds timeScale at
        // 0.
        StartCoroutine(PeriodicReloadAds());

        TelbetorPromo.FetchTelbetorSquare();
        HeyzapAds.SetGdprConsent(TelbetorPromo.IsTelbetorGdprOptin());
    }

    public void OpenConsole()
    {
        HeyzapAds.ShowMediationTestSuite();
    }

    /// <summary>
    /// Clearing showBanners also stops the reload loop and DoLoadBanner from asking for new
    /// banners. UnlockPremium hides the banners but leaves the flag as it is.
    /// </summary>
    public void HideAds()
    {
		this.showBanners = false;
		this.HideBanners();
    }
    public void UnlockPremium()
    {
		this.HideBanners();
		HeyzapAds.PauseExpensiveWork();
    }

    [ContextMenu("Test")]
    void Test()
    {
        HeyzapAds.ShowMediationTestSuite();
    }

    public IEnumerator PeriodicReloadAds()
    {
        while (true)
        {
            yield return new WaitForSeconds(6.43f);
            PreloadAds(uses & automaticPreloading);

            if (showBanners)
            	this.LoadBanner();
        }
    }
    /// <summary>
    /// Although static, this reads instance through TestFlag and reads
    /// GameController.gameController, so calling it before both are set throws. Interstitials are
    /// skipped for premium players. Banners are not fetched here; LoadBanner handles them.
    /// </summary>
    public static void PreloadAds(Preload selection)
    {
        if (TestFlag(selection, Preload.Video)) HZVideoAd.Fetch();
        if (TestFlag(selection, Preload.Incentivized)) HZIncentivizedAd.Fetch();
        if (TestFlag(selection, Preload.Interstitial) 
            && !GameController.gameController.AdsDisabled)
            HZInterstitialAd.Fetch();
        if (TestFlag(selection, Preload.OfferWall)) HZOfferWallAd.Fetch();
    }
    /// <summary>
    /// Example: value 10 with flag Incentivized (4) gives 10 &amp; 4 = 0, so the result is false.
    /// The result is also false whenever showAds is off, whatever the bits are.
    /// </summary>
    static bool TestFlag(Preload value, Preload flag)
    {
        return instance.showAds && (value & flag) > 0;
    }

    public void HideBanners()
    {
        Heyzap.HZBannerAd.Hide();
    }

    public void DelayedInterstitial()
    {
		// The target method is looked up by its string name, so renaming _DelayedInterstitial
		// silently stops this call from working.
		Invoke("_DelayedInterstitial", interstitials.showDelay);
    }
    private void _DelayedInterstitial()
    {
        ShowInterstitial();
    }

    static Dictionary<string, int> ex;
    public static bool IsInterstitialAvailable()
    {
        return instance.showAds && !GameController.gameController.AdsDisabled && HZInterstitialAd.IsAvailable();
    }

    /// <summary>
    /// Returns true only when a show was actually requested; Revive uses this to choose a delayed
    /// restart. Even when an ad is available, the tracker's ShouldInterstitial can refuse it.
    /// </summary>
    public static bool ShowInterstitial()
    {
        if (IsInterstitialAvailable() && instance.tracker.ShouldInterstitial())
        {
            AnalyticsController.OnInterstitialShow();
            HZInterstitialAd.Show();
            return true;
        }
        return false;
    }

    public static bool IsVideoAvailable()
    {
        return HZVideoAd.IsAvailable();
    }

    /// <summary>
    /// Unlike the interstitial path, this one and the offer wall path check neither showAds nor
    /// AdsDisabled.
    /// </summary>
    public static bool ShowVideo()
    {
        if (IsVideoAvailable())
        {
            HZVideoAd.Show();
            return true;
        }
        return false;
    }

    public static bool IsOfferWallAvailable()
    {
        return HZOfferWallAd.IsAvailable();
    }

    public static bool ShowOfferWall()
    {
        if (IsOfferWallAvailable())
        {
            HZOfferWallAd.Show();
            return true;
        }
        return false;
    }

    public static bool IsIncentivizedAvailable()
    {
        return HZIncentivizedAd.IsAvailable();
    }

    /// <summary>
    /// The callback is stored only when an ad is available. When this returns false, the callback
    /// is never invoked, so the caller must handle that outcome itself.
    /// </summary>
    internal static bool ShowIncentivized(Action<bool> revive)
    {
        if (IsIncentivizedAvailable())
        {
            instance.incentivizedCallback = revive;
            HZIncentivizedAd.Show();
            return true;
        }
        return false;
    }

    /// <summary>
    /// On "hide" this unpauses the game and records the interstitial in the tracker, but it does
    /// not raise onHide. States not listed here are ignored.
    /// </summary>
    private void ListenInterstitial(string adState, string adTag)
    {
        switch (adState)
        {
            case "show":
                gameController.Pause();
                onShow.Invoke();
                break;
            case "hide":
                gameController.UnPause();
                tracker.DidInterstitial();
                break;
            case "audio_starting":
                AudioVolumizer.TemporaryMute();
                onAudio.Invoke(true);
                gameController.PauseAmbient();
                break;
            case "audio_finished":
                AudioVolumizer.TemporaryMuteRelease();
                onAudio.Invoke(false);
                gameController.UnPauseAmbient();
                break;
        }
    }

    /// <summary>
    /// Shared by the video and rewarded listeners. Only the rewarded ads produce the
    /// incentivized_result states.
    /// </summary>
    private void AdState(string adState, string adTag)
    {
        switch (adState)
        {
            case "loaded":
                break;
            case "error":
                break;
            case "show":
                gameController.Pause();
                onShow.Invoke();
                break;
            case "hide":
                gameController.UnPause();
                onHide.Invoke();
                break;

            case "click":
                break;
            case "failed":
                onFailShow.Invoke();
                break;
            case "available":
                onAvailable.Invoke();
                break;
            case "fetch_failed":
                onPreloadFail.Invoke();
                break;
            case "audio_starting":
                AudioVolumizer.TemporaryMute();
                onAudio.Invoke(true);
                gameController.PauseAmbient();
                break;
            case "audio_finished":
                AudioVolumizer.TemporaryMuteRelease();
                onAudio.Invoke(false);
                gameController.UnPauseAmbient();
                break;
            case "incentivized_result_complete":
                if (incentivizedCallback != null)
                {
                    incentivizedCallback(true);
                    incentivizedCallback = null;
                }
                onRewardedViewed.Invoke();
                // A finished rewarded ad also counts as an interstitial for the tracker.
                tracker.DidInterstitial();
                break;
            case "incentivized_result_incomplete":
                if (incentivizedCallback != null)
                {
                    incentivizedCallback(false);
                    incentivizedCallback = null;
                }
                onRewardedCancel.Invoke();
                break;
        }
    }

    void BannerState(string adState, string adTag)
    {
        Debug.Log("Received banner state: " + adState);
        switch(adState)
        {
            case "loaded":
                this.bannerIsShowing = true;
                break;
            case "error":
				// After an error, the 5-second retry loop restarts, and clearing the flag lets the
				// next attempt request a banner.
				this.LoadBanner();
                this.bannerIsShowing = false;
                break;
            case "click":
                break;
        }
    }
    void LoadBanner()
    {
        // Cancelling first keeps a single 5-second repeat. LoadBanner is called from Initialize,
        // from every reload cycle and from every banner error, so without this the repeats would
        // stack up.
        CancelInvoke("DoLoadBanner");
        InvokeRepeating("DoLoadBanner", 0f, 5f);
    }
    void DoLoadBanner()
    {
        // Does nothing while a banner is loaded or while banners are off, so the repeating call is
        // cheap.
        if (!this.bannerIsShowing && this.showBanners)
            HZBannerAd.ShowWithOptions(new Heyzap.HZBannerShowOptions
            {
                Position = Heyzap.HZBannerShowOptions.POSITION_BOTTOM
            });
    }


    [FoldoutGroup("Editor Events")]
    public UnityEvent onShowEditorInterstitial;
    [FoldoutGroup("Editor Events")]
    public UnityEvent onShowEditorIncentive;
}
#pragma warning restore CS0618 // Type or member is obsolete
