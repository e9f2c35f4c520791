/*
 * Update walks a float shown count toward Currency.currentCurrency at countSpeed per second and
 * sends its truncated value to LevelUI, while ShowCurrentCount jumps straight to the total.
 */
using UnityEngine;

/// <summary>
/// Shows the gem count, counting toward Currency.currentCurrency.
/// </summary>
public class CurrencyCounter : MonoBehaviour
{
    public static CurrencyCounter Instance;

    /// <summary> Gems counted per second. </summary>
    public float countSpeed = 40f;

    float shownCount;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ShowCurrentCount();
    }

    public void OnGameStart()
    {
        ShowCurrentCount();
    }

    public void ShowCurrentCount()
    {
        shownCount = Currency.currentCurrency;
        LevelUI.instance.SetCurrencyCount(Currency.currentCurrency);
    }

    void Update()
    {
        if (shownCount == Currency.currentCurrency)
            return;

        // For example, at 40 per second and 60 fps each frame adds about 0.67, so a gain of 10
        // gems counts up in 0.25 s.
        shownCount = Mathf.MoveTowards(shownCount, Currency.currentCurrency, countSpeed * Time.deltaTime);
        LevelUI.instance.SetCurrencyCount((int)shownCount);
    }
}
