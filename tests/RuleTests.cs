/*
 * Runs the game's rules and small components against the engine inside the test process, one xUnit
 * fact per behaviour. Each fact starts a fresh scene and builds just the objects it needs, then
 * advances time with InProcess.Run or drives input through Host. Assertions check state at chosen
 * moments, so the run lengths are picked to fall on either side of each delay or duration. Objects
 * are often created inactive and switched on only once their fields are set.
 */
using Alrenix.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the game rests on, and its small parts, run on the engine in this process.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Unity defers Awake and OnEnable for components added to an inactive object until it is
    /// activated, so callers can fill fields before any startup code reads them.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void RoomDeckDealsEachRoomOncePerRoundAndNeverTwiceInARow()
    {
        InProcess.NewScene();
        GameObject[] rooms = { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        // The deck gets its own copy of the array, so the deck's array and the test's reference
        // array are separate objects.
        var deck = new RunTracker.RoomDeck { rooms = (GameObject[])rooms.Clone() };
        GameObject last = null;
        for (int round = 0; round < 40; round++)
        {
            // With three rooms, each round deals three times, and the sorted comparison below
            // checks that those three are exactly a, b and c once each.
            var dealt = rooms.Select(_ => deck.GetNext()).ToList();
            Assert.Equal(rooms.OrderBy(r => r.name), dealt.OrderBy(r => r.name));
            // Compares the first room of this round with the last room of the previous round, so a
            // repeat is also caught across the boundary between rounds.
            Assert.NotSame(last, dealt[0]);
            last = dealt[2];
        }
    }

    [Fact]
    public void InterstitialIsDueAgainOnlyAfterTheDelayBetween()
    {
        InProcess.NewScene();
        var settings = new GameObject("settings").AddComponent<GameSettings>();
        settings.adController.interstitials.delayBetween = 1f;
        RunTracker tracker = RunTracker.Check(settings);
        // The clock has already run 0.1 before the interstitial is recorded.
        InProcess.Run(0.1f);

        tracker.DidInterstitial();
        Assert.False(tracker.ShouldInterstitial());
        // Only 0.9 of the 1.0 delay has passed since DidInterstitial, so nothing is due yet.
        // Another 0.2 brings it to 1.1, past the delay.
        InProcess.Run(0.9f);
        Assert.False(tracker.ShouldInterstitial());
        InProcess.Run(0.2f);
        Assert.True(tracker.ShouldInterstitial());
    }

    [Fact]
    public void ShufflesPermuteOnlyTheirRangeAndPicksReachEveryItem()
    {
        var list = Enumerable.Range(0, 10).ToList();
        int[] array = list.ToArray();
        for (int i = 0; i < 20; i++)
        {
            // The range is start inclusive and end exclusive: Shuffle(2, 7) may reorder only
            // indices 2 to 6.
            list.Shuffle(2, 7);
            array.Shuffle(2, 7);
            foreach (IList<int> shuffled in new IList<int>[] { list, array })
            {
                // Indices 0, 1, 7, 8 and 9 must still hold their original values after every
                // shuffle.
                Assert.Equal(new[] { 0, 1, 7, 8, 9 }, shuffled.Where((_, index) => index < 2 || index >= 7));
                // Sorting the five shuffled slots must give back 2 to 6, so nothing is lost or
                // duplicated.
                Assert.Equal(new[] { 2, 3, 4, 5, 6 }, shuffled.Skip(2).Take(5).OrderBy(n => n));
            }
        }
        var picked = new HashSet<int>();
        for (int i = 0; i < 100; i++)
        {
            picked.Add(list.GetRandom());
            picked.Add(array.GetRandom());
            // The filtered sequence uses the IEnumerable overload, which can only yield 5 to 9.
            // The list and array picks must still cover 0 to 4.
            picked.Add(array.Where(n => n > 4).GetRandom());
            // The out index must point at the element that was returned.
            int value = array.GetRandom(out int id);
            Assert.Equal(array[id], value);
        }
        Assert.Equal(Enumerable.Range(0, 10), picked.OrderBy(n => n));
    }

    [Fact]
    public void SplitSeedsAndSavedStatesReplayTheSameDraws()
    {
        int first = RandomGen.CreateSplitSeed(42);
        int next = RandomGen.CreateSplitSeed();
        // Reseeding with 42 restarts the sequence, so the first seed repeats. The seedless call
        // that follows it then matches the earlier seedless call too.
        Assert.Equal(first, RandomGen.CreateSplitSeed(42));
        Assert.Equal(next, RandomGen.CreateSplitSeed());

        // Restoring a saved generator state must replay the same draw.
        UnityEngine.Random.State saved = RandomGen.seed;
        float value = RandomGen.value;
        RandomGen.seed = saved;
        Assert.Equal(value, RandomGen.value);
    }

    [Fact]
    public void RoomsComeFromTheHardestGroupTheSpawnCountHasReached()
    {
        InProcess.NewScene();
        // The prefabs parent stays inactive, so rooms and the door parented under it are inactive
        // in the hierarchy and serve only as templates.
        Transform prefabs = Inactive("prefabs").transform;
        GameObject Room(string name)
        {
            var room = new GameObject(name).AddComponent<Room>();
            room.transform.SetParent(prefabs);
            room.startPoint = new GameObject("start");
            room.endPoint = new GameObject("end");
            // Each room is 12 long from start point to end point, which gives the 12-unit step in
            // the expected z positions.
            room.endPoint.transform.position = new Vector3(0, 0, 12);
            room.startPoint.transform.SetParent(room.transform);
            room.endPoint.transform.SetParent(room.transform);
            return room.gameObject;
        }
        var door = new GameObject("door");
        door.transform.SetParent(prefabs);
        new GameObject("right").transform.SetParent(door.transform);
        new GameObject("left").transform.SetParent(door.transform);

        // The controller is left inactive so its own startup never runs. The spawner only receives
        // it along with its tracker.
        var gameController = Inactive("game").AddComponent<GameController>();
        gameController.tracker = RunTracker.Check(new GameObject("settings").AddComponent<GameSettings>());
        var spawner = new GameObject("spawner").AddComponent<RoomSpawner>();
        spawner.door = door;
        spawner.firstRoom = Room("First");
        // The groups open at spawn counts 0, 2 and 4. With startAmount 6, index 0 is the first
        // room, index 1 is Easy, indices 2 and 3 are Mid and indices 4 and 5 are Hard: each room
        // comes from the last group whose threshold the index has reached.
        spawner.difficultyGroups = new[] { new DifficultyGroup("Easy", 0, new[] { Room("Easy") }), new DifficultyGroup("Mid", 2, new[] { Room("Mid") }), new DifficultyGroup("Hard", 4, new[] { Room("Hard") }) };
        spawner.startAmount = 6;
        spawner.Initialize(gameController);

        Room[] spawned = UnityEngine.Object.FindObjectsOfType<Room>();
        // The "(Clone)" suffix that Unity adds to instantiated copies is stripped before comparing
        // names.
        Assert.Equal(new[] { "First", "Easy", "Mid", "Mid", "Hard", "Hard" }, spawned.Select(r => r.name.Replace("(Clone)", "")));
        Assert.Equal(new[] { 0f, 12f, 24f, 36f, 48f, 60f }, spawned.Select(r => r.transform.position.z));
    }

    [Fact]
    public void StreakRisesByOnePerScoreUpToFiveAndStartsOverAfterAReset()
    {
        InProcess.NewScene();
        var scoring = new GameObject("scoring").AddComponent<ScoringSequence>();
        // Seven scores in a row give 1 to 5 and then stay at 5. After ResetSequence the count
        // starts again from 1.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 5, 5 }, Enumerable.Range(0, 7).Select(_ => scoring.AddScoredForSequence(null)));
        scoring.ResetSequence();
        Assert.Equal(1, scoring.AddScoredForSequence(null));
    }

    [Fact]
    public void AnalyticsSendsOnlyMilestonesAndOnlyWithOptIn()
    {
        // Feeds play counts 0 to 1000 and keeps the text after the last colon of each printed
        // line. Only the milestone counts may appear.
        string milestones = InProcess.Printed(() => Enumerable.Range(0, 1001).ToList().ForEach(AnalyticsController.PlayCount));
        Assert.Equal("0 1 2 5 10 25 50 100 1000", string.Join(" ", milestones.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(':').Last().Trim())));

        // With opt-in off, none of the four events may print anything. The finally block puts the
        // flag back to true so later tests still see opt-in.
        TelbetorPromo.gdprOptin = false;
        try
        {
            Assert.Equal("", InProcess.Printed(() =>
            {
                AnalyticsController.PlayCount(5);
                AnalyticsController.OnDeath("Room");
                AnalyticsController.OnRevive(true);
                AnalyticsController.OnInterstitialShow();
            }));
        }
        finally
        {
            TelbetorPromo.gdprOptin = true;
        }
    }

    [Fact]
    public void SavedValuesFallBackToTheirDefaultsAndResetDeletesThem()
    {
        var number = new SaveSettingFloat { key = "test float", defaultValue = 0.5f };
        var text = new SaveSettingString { key = "test text", defaultValue = "none" };
        // Deleting first clears any value a previous run stored under these keys, so the defaults
        // are really exercised.
        number.Delete();
        text.Delete();
        Assert.Equal(0.5f, number.Value);
        Assert.Equal("none", text.ToString());
        number.Value = 2.25f;
        text.Value = "saved";
        // A new instance that shares only the key reads the stored value, so storage is per key,
        // not per instance.
        Assert.Equal(2.25f, new SaveSettingFloat { key = "test float" }.Value);
        Assert.Equal("saved", new SaveSettingString { key = "test text" }.Value);
        number.Delete();
        Assert.Equal(0.5f, number.Value);

        var gameController = Inactive("game").AddComponent<GameController>();
        gameController.highScore.Value = 9;
        gameController.recordPlayCount.Value = 1;
        gameController.currency.Value = 70;
        // After the reset, high score and currency read 0 while the record play count reads -1.
        gameController.ResetAllStats();
        Assert.Equal(0, (int)gameController.highScore);
        Assert.Equal(-1, (int)gameController.recordPlayCount);
        Assert.Equal(0, (int)gameController.currency);
    }

    [Fact]
    public void BackKeyReachesOnlyTheHighestPriorityHandlers()
    {
        InProcess.NewScene();
        var pressed = new List<string>();
        GameObject Handler(string name, int priority)
        {
            // The handler is configured while inactive and then activated, so its priority is set
            // before it becomes active.
            var handler = Inactive(name).AddComponent<BackButton>();
            handler.Priority = priority;
            handler.OnBackButton.AddListener(() => pressed.Add(name));
            handler.gameObject.SetActive(true);
            return handler.gameObject;
        }
        Handler("menu", 0);
        var popups = new[] { Handler("popup", 2), Handler("popup too", 2) };

        Host.Execute("key Escape");
        // Both priority-2 handlers fire, in creation order, and the priority-0 menu is skipped.
        Assert.Equal(new[] { "popup", "popup too" }, pressed);
        pressed.Clear();
        Array.ForEach(popups, popup => popup.SetActive(false));
        // With the popups deactivated, the menu is now the highest priority and receives the key.
        Host.Execute("key Escape");
        Assert.Equal(new[] { "menu" }, pressed);
    }

    [Fact]
    public void BallCountsAsStoppedOnceStillForTheDelayButNeverOnTheLowFloor()
    {
        InProcess.NewScene();
        PlayerData.instance = new GameObject("player").AddComponent<PlayerData>();
        // A ball lifetime of 0 and a stopped delay of 0.5 are used below.
        PlayerData.instance.settings = new PlayerConfig { ballLifetime = 0, ballStoppedMovingDelay = 0.5f };
        var floor = new GameObject("floor").AddComponent<BoxCollider>();
        // The floor spans y from -1 to 0, so its top surface is at y = 0.
        floor.size = new Vector3(20, 1, 20);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        Ball NewBall(float height)
        {
            GameObject go = Inactive("ball");
            // The x offset of height times 10 places the balls at x = 5 and x = 3. With radii 0.5
            // and 0.3 they never touch each other, and each one rests exactly on the floor top.
            go.transform.position = new Vector3(height * 10, height, 0);
            go.AddComponent<SphereCollider>().radius = height;
            var ball = go.AddComponent<Ball>();
            ball.rigid = go.AddComponent<Rigidbody>();
            ball.rigid.useGravity = false;
            ball.mirror = new GameObject("mirror");
            ball.shadowPlane = new GameObject("shadow");
            go.SetActive(true);
            return ball;
        }
        Ball resting = NewBall(0.5f), low = NewBall(0.3f);

        // At 0.4 the resting ball has not yet been still for the 0.5 delay. At 0.9 it has, while
        // the low ball still never counts as stopped.
        InProcess.Run(0.4f);
        Assert.False(resting.stoppedMoving);
        InProcess.Run(0.5f);
        Assert.True(resting.stoppedMoving);
        Assert.False(low.stoppedMoving);

        // Pushing the ball clears the stopped flag within 0.1.
        resting.AddForce(Vector3.right, 5);
        InProcess.Run(0.1f);
        Assert.False(resting.stoppedMoving);
    }

    [Fact]
    public void SmallComponentsSwitchLayersFixQueuesSurviveLoadsDrainAndShowScores()
    {
        InProcess.NewScene();
        var zone = new GameObject("zone").AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.gameObject.AddComponent<SwitchLayer>();
        var ball = new GameObject("ball") { tag = "Ball", layer = 10 };
        // The ball moves at 4 units a second from x = -2. The default 1-unit trigger box spans x
        // from -0.5 to 0.5, so the ball overlaps it while its centre is between -1 and 1. At 0.5
        // it sits at x = 0, inside, on layer 11. At 1.0 it sits at x = 2, outside, back on layer
        // 10.
        ball.transform.position = new Vector3(-2, 0, 0);
        ball.AddComponent<SphereCollider>().radius = 0.5f;
        var body = ball.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = new Vector3(4, 0, 0);
        InProcess.Run(0.5f);
        Assert.Equal(11, ball.layer);
        InProcess.Run(0.5f);
        Assert.Equal(10, ball.layer);

        var shared = new Material(Shader.Find("Standard"));
        GameObject fixedObject = Inactive("fix");
        var fix = fixedObject.AddComponent<AlphaDepthFix>();
        fix.rend = fixedObject.AddComponent<MeshRenderer>();
        fix.rend.sharedMaterial = shared;
        fixedObject.SetActive(true);
        // The renderer ends up with a material at queue 3001 while the shared Standard material
        // keeps its 2000, so the change lands on a separate material, not the shared one.
        Assert.Equal(3001, fix.rend.sharedMaterial.renderQueue);
        Assert.Equal(2000, shared.renderQueue);

        var kept = new GameObject("kept").AddComponent<DontDestroyOnLoad>();
        var reviveButton = new GameObject("revive").AddComponent<ReviveButton>();
        reviveButton.heartIcon = reviveButton.gameObject.AddComponent<Image>();
        // With a 2-second empty duration, the fill is about half after 1 second and exactly 0
        // after 2.1 seconds.
        reviveButton.emptyDuration = 2f;
        reviveButton.StartDraining();
        InProcess.Run(1f);
        Assert.InRange(reviveButton.heartIcon.fillAmount, 0.45f, 0.55f);
        InProcess.Run(1.1f);
        Assert.Equal(0f, reviveButton.heartIcon.fillAmount);

        var score = new GameObject("score").AddComponent<TextMeshScore>();
        score.mesh = score.gameObject.AddComponent<TextMesh>();
        score.mirror = new GameObject("mirror").AddComponent<TextMesh>();
        // SetScore prefixes "+" and writes the same text to both the mesh and its mirror.
        score.SetScore("4");
        Assert.Equal("+4", score.mesh.text);
        Assert.Equal("+4", score.mirror.text);

        InProcess.NewScene();
        // After a new scene, the object marked DontDestroyOnLoad still exists, while the revive
        // button compares equal to null because Unity has destroyed it.
        Assert.True(kept != null);
        Assert.True(reviveButton == null);
    }

    [Fact]
    public void AnimationsPlayForwardBackwardAndAfterDelaysRaisingTheirEvents()
    {
        InProcess.NewScene();
        var animator = new GameObject("animator").AddComponent<AlrenixAnimator>();
        AlrenixAnimationWrapper settings = animator.animationWrapper;
        // With a 0.5 start delay and a 0.5 duration, the forward run ends at 1.0. At 0.4 the
        // target is still at scale one, at 0.75 it is part way, and at 1.1 it is at the end
        // values.
        settings.duration = 0.5f;
        settings.startDelay = 0.5f;
        settings.animateScale = settings.animateColor = true;
        settings.fromScale = Vector3.zero;
        settings.toScale = new Vector3(2, 2, 2);
        settings.fromColor = Color.red;
        settings.toColor = Color.green;
        // The multi animator's object is named "Pop", the string the event trigger below refers
        // to.
        var multi = new GameObject("Pop").AddComponent<AlrenixMultiAnimator>();
        multi.animator = animator;

        GameObject target = Inactive("target");
        target.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { color = Color.white };
        var activator = target.AddComponent<AlrenixAnimationActivator>();
        activator.multiAnimations = new[] { multi };
        var events = new List<string>();
        activator.OnStarted.AddListener(() => events.Add("started"));
        activator.OnFinished.AddListener(() => events.Add("finished"));
        target.SetActive(true);
        Host.Frame();
        activator.DoAnimate();
        Color Colour() => target.GetComponent<MeshRenderer>().sharedMaterial.color;

        InProcess.Run(0.4f);
        Assert.Equal(Vector3.one, target.transform.localScale);
        InProcess.Run(0.35f);
        Assert.InRange(target.transform.localScale.x, 0.2f, 1.8f);
        InProcess.Run(0.35f);
        Assert.Equal(new Vector3(2, 2, 2), target.transform.localScale);
        Assert.Equal(Color.green, Colour());
        Assert.Equal(new[] { "started", "finished" }, events);

        // Running backwards without a delay reaches the from values, zero scale and red, within
        // 0.55.
        activator.DoAnimateBackwardsWithoutDelay();
        InProcess.Run(0.55f);
        Assert.Equal(Vector3.zero, target.transform.localScale);
        Assert.Equal(Color.red, Colour());

        activator.DoAnimateWithoutDelay();
        InProcess.Run(0.55f);
        // With the new 0.3 delay, scale is still 2 at 0.25. By 0.85 the 0.3 delay plus the 0.5
        // duration have passed and scale is back to zero.
        activator.DoAnimateBackwardsWithNewDelay(0.3f);
        InProcess.Run(0.25f);
        Assert.Equal(new Vector3(2, 2, 2), target.transform.localScale);
        InProcess.Run(0.6f);
        Assert.Equal(Vector3.zero, target.transform.localScale);

        GameObject button = Inactive("button");
        var trigger = button.AddComponent<LoadAnimationRuntimeEventTrigger>();
        trigger.eventTrigger = button.AddComponent<EventTrigger>();
        trigger.types = new[] { EventTriggerType.PointerClick };
        trigger.animationStrings = new[] { "Pop" };
        button.SetActive(true);
        // The first click comes while "Pop" is inactive. The final check after the second click
        // shows the trigger then animates the button itself to full scale.
        multi.gameObject.SetActive(false);
        Host.Execute("click button");
        InProcess.Run(0.2f);
        multi.gameObject.SetActive(true);
        Host.Execute("click button");
        InProcess.Run(1.1f);
        Assert.Equal(new Vector3(2, 2, 2), button.transform.localScale);
    }

    [Fact]
    public void ParticlePoolsAreFoundByNameSpawnOnEnableAndReuseDeactivatedCopies()
    {
        InProcess.NewScene();
        var spark = new GameObject("spark");
        // Parenting the spark under an inactive object keeps the template itself out of play.
        spark.transform.SetParent(Inactive("prefabs").transform);
        spark.AddComponent<AutoDeactivateGameObject>().activateAfterSeconds = 0.5f;
        GameObject pools = Inactive("pools");
        pools.AddComponent<ParticlePoolManager>();
        var pool = new GameObject("Sparks").AddComponent<ObjectPool>();
        pool.transform.SetParent(pools.transform);
        pool.prefab = spark;
        pools.SetActive(true);
        InProcess.Run(0.1f);

        var finder = new GameObject("finder").AddComponent<ParticlePoolFinder>();
        finder.particleName = "Sparks";
        var at = new GameObject("at");
        at.transform.position = new Vector3(1, 2, 3);
        // The first spawn creates the pool's first child at the target position. The component on
        // the spark then switches it off after 0.5, so it is inactive by 0.6.
        finder.Spawn(at);
        Transform copy = pool.transform.GetChild(0);
        Assert.True(copy.gameObject.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), copy.position);
        InProcess.Run(0.6f);
        Assert.False(copy.gameObject.activeSelf);

        GameObject onEnable = Inactive("on enable");
        onEnable.AddComponent<OnEnableParticleInstantiate>().particlePool = pool;
        // Activation spawns from the pool and reuses the deactivated copy instead of making a new
        // one.
        onEnable.SetActive(true);
        Assert.True(copy.gameObject.activeSelf);
        // The only copy is active now, so this spawn must add a second child.
        finder.Spawn(at);
        Assert.Equal(2, pool.transform.childCount);
    }
}
