// Stand-in for the publisher's promo SDK: the promo square and the GDPR answer.
using UnityEngine;

public static class TelbetorPromo
{
    /// <summary>The player's GDPR answer; tests set it false to opt out.</summary>
    public static bool gdprOptin = true;

    public static bool IsTelbetorGdprOptin()
    {
        return gdprOptin;
    }

    public static void RequestTelbetorPromo()
    {
        Debug.Log("Promo: request promo");
    }

    public static void FetchTelbetorSquare()
    {
        Debug.Log("Promo: fetch square");
    }
}

public static class KetchappPromo
{
    public static void RemoveKetchappSquare()
    {
        Debug.Log("Promo: remove square");
    }
}
