using UnityEngine;

/// <summary>
/// The player's gems, loaded from and saved to GameController.currency.
/// </summary>
public class Currency : MonoBehaviour
{
    public static Currency instance;
    public static int currentCurrency;

    void Awake()
    {
        instance = this;
        currentCurrency = GameController.gameController.currency;
    }

    /// <summary>
    /// Instant shows the new count at once; otherwise the counter counts up to it.
    /// </summary>
    public void AddCurrency(int amount, bool instant)
    {
        currentCurrency += amount;
        GameController.gameController.currency.Value = currentCurrency;

        if (instant)
            CurrencyCounter.Instance.ShowCurrentCount();
    }
}
