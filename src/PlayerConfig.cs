using UnityEngine;

/// <summary>
/// Ball settings kept in GameSettings and read through PlayerData.settings.
/// </summary>
[System.Serializable]
public class PlayerConfig
{
    /// <summary> Seconds a ball lives after launch; zero or below keeps it until it leaves. </summary>
    public float ballLifetime = 8f;
    /// <summary> Seconds a ball must stay still before it counts as stopped. </summary>
    public float ballStoppedMovingDelay = 0.5f;
    public int startBalls = 3;
    public float launchSpeed = 12f;
}
