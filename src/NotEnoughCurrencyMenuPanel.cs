/*
 * Refreshes the linked menu's reward label once, when this component starts.
 */
using UnityEngine;

public class NotEnoughCurrencyMenuPanel : MonoBehaviour
{
    //---------------------UI elements---------------------
    public NotEnoughCurrencyMenu menu;

    void Start ()
    {
        menu.OnEnablePanel ();
    }
}
