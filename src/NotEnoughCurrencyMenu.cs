/*
 * Drives a menu that offers currency for watching a rewarded ad. Update keeps the claim button
 * interactable only while an ad is available. OnButtonPress shows the ad, and a successful
 * callback leads to GrantReward, which plays effects and adds the configured amount. OnEnablePanel
 * caches the label's original text once, so the [value] placeholder can be refilled every time the
 * panel opens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using Facebook.Unity;
using I2.Loc;
using DG.Tweening;

//contains logic that handles the UI and functionality of the NotEnoughCurrency menu
public class NotEnoughCurrencyMenu : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to run Awake; a later instance overwrites it.
    /// </summary>
    public static NotEnoughCurrencyMenu Instance;

    public Text headerText;
    public Text currencyGainText;
    public Button currencyGainButton;
    public ParticleSystem currencyGainParticles;
    /// <summary>
    /// Label text captured before its first substitution, so [value] can be replaced again on later
    /// openings.
    /// </summary>
    string currencyGainBaseText;

    /// <summary>
    /// Falls back to 0 when no GameSettings instance exists, so the label and the reward both show
    /// zero.
    /// </summary>
    public int currencyGain { get { return GameSettings.instance == null ? 0 : GameSettings.instance.rewardVideoCurrency; } }

    void Awake ()
    {
        Instance = this;
    }

    void Update ()
    {
        if (AdController.IsIncentivizedAvailable())
        {
            // Checks before assigning, so the property is written only when ad availability
            // changes.
            if(!currencyGainButton.interactable)
                currencyGainButton.interactable = true;
        }
        else
        {
            if(currencyGainButton.interactable)
                currencyGainButton.interactable = false;
        }
    }

	//gets called when menu panel has opened
    public void OnPanelOpen()
    {
        AudioController.Play("screenIn");
        OnEnablePanel();
    }

    public void SetNotEnoughCurrency()
    {
        headerText.text = LocalizationManager.GetTermTranslation("not enough gems");
    }

    public void SetGetMoreCurrency()
    {
        headerText.text = LocalizationManager.GetTermTranslation("get more gems");
    }

    //gets called on every panel activated event
    public void OnEnablePanel()
    {
        KetchappPromo.RemoveKetchappSquare();
        // Caching only on the first call matters, because after replacement the label no longer
        // contains [value]; for example "Get [value]" with a gain of 50 becomes "Get 50".
        if(string.IsNullOrEmpty(currencyGainBaseText))
            currencyGainBaseText = currencyGainText.text;
        currencyGainText.text = currencyGainBaseText.Replace ("[value]", currencyGain.ToString ());
    }

    //gets called on currencyGainButton pressed event
    public void OnButtonPress()
    {
        if (AdController.IsIncentivizedAvailable())
            AdController.ShowIncentivized(OnAdShown);
    }

    public void OnAdShown (bool success)
    {
        // A failed or skipped ad grants nothing.
        if(success) GrantReward ();
    }

    //grants reward by adding currency
    public void GrantReward ()
    {
        GameController.gameController.tracker.DidInterstitial ();
        currencyGainParticles.Play ();
        AudioController.Play ("currencyClaim");
        Currency.instance.AddCurrency (currencyGain, false);
    }

    //closes the not enough currency menu
    public void Close()
    {
        AudioController.Play("screenOut");
        UIManager.HideUiElement ("NotEnoughCurrencyScreen", "UI");
    }
}
