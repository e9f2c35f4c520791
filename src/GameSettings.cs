/*
 * Scene-wide tuning values set in the inspector. Awake stores this component in the static
 * instance, and GameController passes its gameSettings to other components, which read the nested
 * data objects such as adController.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class GameSettings : MonoBehaviour
{
    internal static GameSettings instance;

    [Header("Ball menu")]
    /// <summary> When the BallMenu is scrolled, the selection will drag towards next unlocked ball. </summary>
    public bool snapToUnlockedBall = false;

    [Header("Controller Datas")]
    public RateUsData rateUs;
    public AdData adController;
    public PlayerConfig playerData;

    [Header("Revive")]
    public int reviveBalls = 3;
    /// <summary>
    /// GameController.CanRevive compares this with the number of revives used, so 1 allows one
    /// revive before CanRevive turns false.
    /// </summary>
    public int revivesAllowed = 1;

    [Header("Magnetization")]
    public float pullForce = 40000;
    public float pullRange = 1f;

    [Header("Currency")]
    public int startCurrency = 50;
    /// <summary>
    /// The default keys map time 0 to 0, 0.5 to 100 and 2 to 200.
    /// </summary>
    public AnimationCurve magnetOverTimePullForce = new AnimationCurve(new Keyframe(0,0), new Keyframe(0.5f,100), new Keyframe(2f,200));
    public int rewardVideoCurrency = 40;

    public int ballBuyPrice = 50;
    public int ballBuyPriceAddition = 10;

    public void Awake()
    {
        instance = this;
    }
}
