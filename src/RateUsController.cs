using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Asks for a rating after enough runs, again after more runs on Later, never after Yes or No.
/// </summary>
public class RateUsController : MonoBehaviour
{
    public MenuRateUs menu;

    public SaveSettingInt answered = new SaveSettingInt { key = "rateUsAnswered", defaultValue = 0 };
    /// <summary> The run count from which to ask; its default comes from RateUsData. </summary>
    public SaveSettingInt askFromRun = new SaveSettingInt { key = "rateUsAskFromRun" };

    GameController gameController;
    RateUsData data;

    internal void Initialize(GameController gameController)
    {
        this.gameController = gameController;
        data = gameController.gameSettings.rateUs;
        askFromRun.defaultValue = data.runsBeforeFirstAsk;
    }

    /// <summary>
    /// Returns false when it is not time to ask; otherwise shows the prompt, calls onClosed once it
    /// has closed, and returns true.
    /// </summary>
    internal bool HandleRateUs(Action onClosed)
    {
        if (answered.Value != 0 || gameController.runsTotal < askFromRun.Value)
            return false;

        StartCoroutine(Ask(onClosed));
        return true;
    }

    IEnumerator Ask(Action onClosed)
    {
        menu.ShowMenu();
        yield return new WaitWhile(() => menu.isOpen);

        if (menu.response == MenuRateUs.RateUsResponse.Later)
        {
            askFromRun.Value = gameController.runsTotal + data.runsBetweenAsks;
        }
        else
        {
            if (menu.response == MenuRateUs.RateUsResponse.Yes)
                Application.OpenURL(data.storeUrl);
            answered.Value = 1;
        }

        onClosed();
    }
}
