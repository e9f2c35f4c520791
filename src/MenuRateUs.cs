/*
 * Tracks whether the rate-us prompt is open and which answer was given. ShowMenu clears the answer
 * and shows the prompt, the Answer methods record a choice, and OnHide turns a missing answer into
 * Later.
 */
using UnityEngine;

public class MenuRateUs : MonoBehaviour
{
    public static MenuRateUs instance;
    public bool isOpen
    {
        get;
        set;
    }

    public enum RateUsResponse
    {
        NULL, Yes, No, Later
    }
    public RateUsResponse response = RateUsResponse.NULL;

    void Awake()
    {
        instance = this;
    }

    public void ShowMenu()
    {
        isOpen = true;
        response = RateUsResponse.NULL;
        DoozyUI.UIManager.ShowUiElement("RateUsPrompt", "UI");
    }

    public void OnHide()
    {
        if (response == RateUsResponse.NULL)
            response = RateUsResponse.Later;

        // isOpen stays true for 0.3 seconds after hiding, while OnDisable clears it immediately.
        Invoke("DelayOnHide", 0.3f);
    }

    void DelayOnHide()
    {
        isOpen = false;
    }

    void OnDisable()
    {
        DelayOnHide();
    }

    public void CloseMenu()
    {
        DoozyUI.UIManager.HideUiElement("RateUsPrompt", "UI");
    }

    public void AnswerYes()
    {
        response = RateUsResponse.Yes;
    }

    public void AnswerNo()
    {
        response = RateUsResponse.No;
    }

    public void AnswerLater()
    {
        response = RateUsResponse.Later;
    }
}
