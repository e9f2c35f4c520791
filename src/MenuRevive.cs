/*
 * Offers a revive through a rewarded ad when balls run out. Show resets the per-offer flags and
 * skips straight away when no revive is possible. A successful ad closes the menu with revived
 * set, and any other outcome goes through OnSkip. DelayDisable runs after the close animation:
 * with intentRevive set it fires whenFullyHidden, and otherwise it shows an interstitial unless
 * the rate-us prompt was shown.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class MenuRevive : WaitForAnimations
{

    [FoldoutGroup("Scene Links", order: -10f)]
    [Required]
    public GameController gameController;

    public DOTweenAnimation menuCloseAnimation;
    public DOTweenAnimation menuFadeAnimation;
    public UnityEvent onSkip;

    bool readyForInput;
    bool revived = false;
    
    /// <summary>
    /// Set when the player chose to revive or when no revive was possible. It decides whether
    /// onSkip fires at once and whether DelayDisable fires whenFullyHidden instead of showing an
    /// interstitial.
    /// </summary>
    bool intentRevive = false;

    bool rateUsShown = false;

    public bool IsAvailable
    {
        get { return readyForInput && gameController.CanRevive; }
    }

    public void OnReviveClick()
    {
        if (IsAvailable)
        {
            intentRevive = true;
            readyForInput = false;
            if (AdController.ShowIncentivized(Callback))
            {
                StopAllCoroutines();
                AnalyticsController.OnReviveClicked();
            }
            else
            {
                OnSkip();//Not watching the ad, just progress
            }
        }
        else
        {
            OnSkip();
        }
    }

    void Callback(bool success)
    {
        if (success)
        {
            gameController.tracker.DidInterstitial(); //Set this resurrect did an ads this round

            revived = true;
            Hide();
            menuCloseAnimation.DORestartById(menuCloseAnimation.id);
            menuFadeAnimation.DOPlayBackwards();
            Invoke(nameof(DelayDisable), menuCloseAnimation.duration);
        }
        else
        {
            OnSkip();//Let the player progress
        }
    }

    void _ReviveFailed()
    {
        gameController.Revive(false);
    }

    public void AfterReviveCountdown()
    {
        // Passes whether the ad succeeded during this offer, since revived is reset on each Show.
        gameController.Revive(revived);
    }

    public void OnSkip()
    {
        readyForInput = false;
        menuCloseAnimation.DORestartById(menuCloseAnimation.id);
        menuFadeAnimation.DOPlayBackwards();
        Invoke(nameof(DelayDisable), menuCloseAnimation.duration);
        gameController.OnNoRevive();

        // When the rate-us prompt takes over, _OnSkip is handed to it and onSkip is not invoked
        // here.
        if (gameController.rateUs.HandleRateUs(_OnSkip))
        {
            rateUsShown = true;
            return;
        }
        if (intentRevive)
        {
            _OnSkip();
        }
        else
        {
            Invoke(nameof(_OnSkip), 0.01f); //So the ad callback of use_later (if any) would be called before it
        }
    }

    void _OnSkip()
    {
        onSkip.Invoke();
    }

    void DelayDisable()
    {
        if (intentRevive)
        {
            whenFullyHidden.Invoke();
            intentRevive = false;
        }
        else
        {
            if(!rateUsShown)
                AdController.ShowInterstitial();
        }
        gameObject.SetActive(false);
    }

    public override void Show()
    {
        intentRevive = false;
        revived = false;
        readyForInput = true;
        if (IsAvailable)
        {
            base.Show();
        }
        else
        {
            intentRevive = true;
            OnSkip();
        }
    }
}
