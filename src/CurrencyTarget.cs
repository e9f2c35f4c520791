using UnityEngine;

/// <summary>
/// A gem in a room; the first ball through it claims its value.
/// </summary>
public class CurrencyTarget : MonoBehaviour
{
    public int value = 5;

    [System.NonSerialized]
    public bool isClaimed;

    public void Shatter()
    {
        if (isClaimed)
            return;

        isClaimed = true;
        Currency.instance.AddCurrency(value, false);
        AudioController.Play("currencyClaim");
        gameObject.SetActive(false);
    }
}
