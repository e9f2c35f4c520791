using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the balls left, launches them and ends the game when none is left and none is in play.
/// </summary>
public class PlayerData : MonoBehaviour
{
    public static PlayerData instance;

    [System.NonSerialized]
    public PlayerConfig settings;
    /// <summary> Fixed steps averaged for a ball's speed; must be at least 1. </summary>
    public int amountOfStepsForAvgVel = 5;
    /// <summary> Average distance per fixed step below which a ball counts as still. </summary>
    public float notMovingMargin = 0.005f;
    public GameObject ballPrefab;
    public Transform spawnPoint;

    int ballsLeft;
    List<Ball> ballsInPlay = new List<Ball>();

    /// <summary>
    /// Runs from GameController.Awake, before this object's own Awake, so it sets the instance too.
    /// </summary>
    internal void Initialize(GameController gameController)
    {
        instance = this;
        settings = gameController.gameSettings.playerData;
        ballsLeft = settings.startBalls;
    }

    /// <summary>
    /// The UI is awake by Start, so the count is shown here.
    /// </summary>
    void Start()
    {
        LevelUI.instance.SetBallAmount(ballsLeft);
    }

    public void LaunchBall(Vector3 point)
    {
        if (ballsLeft <= 0)
            return;

        ballsLeft--;
        LevelUI.instance.SetBallAmount(ballsLeft);

        Ball ball = Instantiate(ballPrefab, spawnPoint.position, Quaternion.identity).GetComponent<Ball>();
        ballsInPlay.Add(ball);
        ball.StartMoving(point, settings.launchSpeed);
    }

    public void AddBall()
    {
        AddBalls(1);
    }

    public void AddBalls(int amount)
    {
        ballsLeft += amount;
        LevelUI.instance.SetBallAmount(ballsLeft);
        LevelUI.instance.TriggerBallAddAnimation();
    }

    public void RemoveActiveBall(Ball ball)
    {
        ballsInPlay.Remove(ball);

        if (ballsLeft <= 0 && ballsInPlay.Count == 0)
            GameController.gameController.GameOver();
    }
}
