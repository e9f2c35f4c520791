using UnityEngine;

[System.Serializable]
public class RateUsData
{
    /// <summary> Runs played before the first prompt. </summary>
    public int runsBeforeFirstAsk = 3;
    /// <summary> Runs played before asking again after Later. </summary>
    public int runsBetweenAsks = 5;
    public string storeUrl = "market://details";
}
