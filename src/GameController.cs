/*
 * Central scene controller. Awake creates the run tracker, publishes the static gameController
 * reference, and then initializes the spawner, player, ads, analytics and rate-us components in
 * that order, passing each one this instance. It keeps persistent stats in keyed SaveSettingInt
 * fields and runs the start, game-over and revive flow. Pause and UnPause freeze or resume time
 * and physics and toggle a blocking canvas; the ad listeners call these and the ambient pause pair
 * around each ad.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using Facebook.Unity;
using Sirenix.Utilities;

[DefaultExecutionOrder(-1)] // Enforce a script execution even when running in the editor from different start scenes (used for testing)
public class GameController : MonoBehaviour
{
    public static GameController gameController;
    [FoldoutGroup("Scene Links", -10), Required]
    public GameSettings gameSettings;
    [FoldoutGroup("Scene Links"), Required]
    public RateUsController rateUs;
    [FoldoutGroup("Scene Links"), Required]
    public PlayerData player;
    [FoldoutGroup("Scene Links"), Required]
    public AdController ads;
    [FoldoutGroup("Scene Links"), Required]
    public AnalyticsController analytics;
    [FoldoutGroup("Scene Links"), Required]
    public RoomSpawner roomSpawner;
    [FoldoutGroup("Scene Links"), Required]
    public GameObject canvasBlock;
    internal RunTracker tracker;

    [BoxGroup("State info"), ReadOnly] private bool isGameOver;
    [BoxGroup("State info"), ReadOnly] private bool isStarted;
    public bool IsGameOver { get => isGameOver; private set => isGameOver = value; }
    public bool IsStarted { get => isStarted; private set => isStarted = value; }
    /// <summary>
    /// Example: with revivesAllowed at 1, one revive raises hasRevived to 1, and CanRevive becomes
    /// false.
    /// </summary>
    [BoxGroup("Revive"), ReadOnly]
    public bool CanRevive => gameSettings.revivesAllowed > hasRevived;
    [BoxGroup("Revive"), ReadOnly] private int hasRevived = 0;
    [BoxGroup("State info"), ReadOnly] private bool recordPlayCountEvent;

    /// <summary>
    /// True if player has unlocked premium version.
    /// </summary>
    public bool AdsDisabled { get { return removeAds.Value != 0; } set { removeAds.Value = value ? 1 : 0; } }

    [BoxGroup("Debug Settings")]
    public bool isTestLevelScene;

    [FoldoutGroup("Save Data", 999), InlineProperty] public SaveSettingInt highScore = new SaveSettingInt { key = "PPHighScore", defaultValue = 0 };
    [FoldoutGroup("Save Data"), InlineProperty] public SaveSettingInt lastScore = new SaveSettingInt { key = "PPLastScore", defaultValue = 0 };
    /// <summary>
    /// The default of -1 tells LoadGame that this is the first playthrough.
    /// </summary>
    [FoldoutGroup("Save Data"), InlineProperty] public SaveSettingInt recordPlayCount = new SaveSettingInt { key = "recordPlayCount", defaultValue = -1 };
    [FoldoutGroup("Save Data"), InlineProperty] public SaveSettingInt runsTotal = new SaveSettingInt { key = "playcount", defaultValue = 0 };
    [FoldoutGroup("Save Data"), InlineProperty] public SaveSettingInt currency = new SaveSettingInt { key = "currency", defaultValue = 0 };
    [FoldoutGroup("Save Data"), InlineProperty] public SaveSettingInt removeAds = new SaveSettingInt { key = "removeads", defaultValue = 0 };

    [FoldoutGroup("Save Data"), Button(ButtonSizes.Medium)]
    public void ResetAllStats()
    {
        highScore.Delete();
        lastScore.Delete();
        recordPlayCount.Delete();
        runsTotal.Delete();
        currency.Delete();
        removeAds.Delete();
    }

    private bool isFirstPlaythrough;
    private bool wasAmbientPlaying;

    public void Awake()
    {
        // The tracker must exist before ads.Initialize, because AdController reaches it through
        // this controller.
        this.tracker = RunTracker.Check(gameSettings);
        // Set before the Initialize calls, because the ad preload during ads.Initialize reads
        // GameController.gameController.AdsDisabled.
        gameController = this;
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        roomSpawner.Initialize(this);
        player.Initialize(this);
        ads.Initialize(this);
        analytics.Initialize(this);
        rateUs.Initialize(this);
        
    }

    /// <summary>
    /// Static, so it stays false for every later GameController in the same process. That means the
    /// start currency, the promo request and the ambience only happen once per launch.
    /// </summary>
    static bool isAppStart = true;

    void Start()
    {
        LoadGame();

        if (isAppStart)
        {   
            if (isFirstPlaythrough)
                Currency.instance.AddCurrency(gameSettings.startCurrency, true);
            if (!isFirstPlaythrough)
                TelbetorPromo.RequestTelbetorPromo();
            
            isAppStart = false;

            AudioController.PlayAmbienceSound("ambient");
        }

        if (isTestLevelScene)
            StartGame();
        else
            AudioVolumizer.instance.SetVolumeLow("Ambient");
    }

    void LoadGame()
    {
        // First launch: the stored -1 sets recordPlayCountEvent and isFirstPlaythrough to true,
        // resets the high score, and stores 1. On later launches, the stored 1 makes the else
        // branch set recordPlayCountEvent to true again.
        if (recordPlayCount == -1) //-1 is first playthrough
        {
            recordPlayCountEvent = recordPlayCount == -1;
            highScore.Value = 0;
            recordPlayCount.Value = (recordPlayCountEvent ? 1 : 0);
            isFirstPlaythrough = recordPlayCountEvent;
        }
        else
        {
            recordPlayCountEvent = recordPlayCount == 1; //true if more than 1 time played
        }
    }

    void SaveGame()
    {
        var score = LevelUI.instance.currentScore;

        // The high score changes only when this run beats it, while the last score is always
        // replaced.
        if (score > highScore) highScore.Value = score;
        lastScore.Value = score;

        AnalyticsController.Score(score);
    }

    internal void UnPause()
    {
        Time.timeScale = 1;
        Physics.autoSimulation = true;
        canvasBlock.SetActive(false);
    }

    internal void Pause()
    {
        Time.timeScale = 0;
        Physics.autoSimulation = false;
        canvasBlock.SetActive(true);
    }

    internal void PauseAmbient()
    {
        wasAmbientPlaying = SingletonMonoBehaviour<AudioController>.Instance.ambienceSoundEnabled;
        // The flag is stored in PlayerPrefs so that UnPauseAmbient resumes the ambience only if it
        // was playing when the ad's audio started.
        PlayerPrefs.SetInt("wasAmbientPlaying", wasAmbientPlaying ? 1 : 0);
        if (wasAmbientPlaying)
            AudioController.PauseCategory("Ambient");
    }

    internal void UnPauseAmbient()
    {
        wasAmbientPlaying = PlayerPrefs.GetInt("wasAmbientPlaying", 0) == 1;
        if (wasAmbientPlaying)
            AudioController.UnpauseCategory("Ambient");
    }


    public void StartGame()
    {
        // The zero-run milestone is reported only when run counting is on and no run has been
        // counted yet.
        if (recordPlayCountEvent && runsTotal == 0) AnalyticsController.PlayCount(0);
        tracker.AddRun();

        isStarted = true;
        if (TutorialScript.instance)
            TutorialScript.instance.ShowTutorial();

        InputDetection.instance.StartGameBallMove();

        AudioVolumizer.instance.IncreaseVolume("Ambient");
        
        // A room with no targets is completed immediately, because no hit would ever complete it.
        if (RoomSpawner.instance.GetRoom().totalTargetCount == 0)
            RoomSpawner.instance.GetRoom().OnRoomComplete();

        
        if (CurrencyCounter.Instance)
            CurrencyCounter.Instance.OnGameStart();
        
    }

    internal void GameOver()
    {
        // Repeated calls return early, so saving and death analytics happen once until Revive
        // clears the flag.
        if (IsGameOver) return;

        IsGameOver = true;

        SaveGame();

        // Example: "Cave (Room)(Clone)" becomes "Cave (Room)", then "Cave ", then "Cave".
        var room = RoomSpawner.instance.GetRoom().name.Replace("(Clone)", string.Empty);
        room = room.Replace("(Room)", string.Empty);
        room = room.Replace(" ", string.Empty);

        AnalyticsController.OnDeath(room);
        LevelUI.instance.AnimateOutOfBalls();
    }

    internal void OnNoRevive()
    {
        // Only milestone counts produce an event inside PlayCount.
        if (recordPlayCountEvent)
            AnalyticsController.PlayCount(runsTotal);
    }

    internal void Revive(bool doRevive)
    {
        AnalyticsController.OnRevive(doRevive);
        if (!doRevive)
        {
            // If an interstitial was requested, the restart is delayed; otherwise the game
            // restarts at once.
            if (AdController.ShowInterstitial())
                Restart.instance.DelayedRestart();
            else
                Restart.instance.RestartGame();
        }
        else
        {
            hasRevived += 1;

            player.AddBalls(gameSettings.reviveBalls);
            
            // Clearing the flag lets a later GameOver run its full flow again.
            IsGameOver = false;
        }
    }

    internal void RoomFinished()
    {
        tracker.AddRoom();
    }
}
