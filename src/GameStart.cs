/*
 * Builds the whole game in code. Boot runs once before the first scene loads: it makes the
 * materials and the template objects (rooms, door, ball, score text, particles) under a hidden
 * holder that survives loads, adds a persistent audio object, and hooks sceneLoaded. On every load
 * BuildScene creates the camera and controllers, and BuildUI, BuildGemsScreen and BuildShop wire
 * the canvas, menus and buttons to them. All of these point at the same templates kept in the
 * static fields. The helpers at the end create children; Node adds a RectTransform under a
 * RectTransform parent, so UI parts get one throughout.
 */
using System.Collections.Generic;
using Alrenix.Framework;
using DG.Tweening;
using DoozyUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's start: builds the prefabs once at boot and the scene on every load, wired as the
/// scene file would wire it.
/// </summary>
public static class GameStart
{
    /// <summary>
    /// Holder of every template; BuildRoom, BuildBall and Boot's own objects are parented here.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// Set once in Boot; each BuildScene hands these same objects to its new controllers.
    /// </summary>
    static GameObject firstRoom, door, ball, scoreText, sparkle;
    static GameObject[] easyRooms, hardRooms, streakParticles, scoreBursts;
    static Material floorMaterial, wallMaterial, targetMaterial, hitMaterial, gemMaterial, lockedMaterial;
    static Material[] skinMaterials;

    /// <summary>
    /// Runs once per launch, before the first scene; each later load gets only BuildScene, through
    /// the sceneLoaded hook below.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Boot()
    {
        // Prefabs sit under an inactive parent kept across loads, as assets do.
        GameObject holder = new GameObject("Prefabs");
        // Inactive from the start, so components on the children never run Awake, Start or Update
        // while they serve as templates.
        holder.SetActive(false);
        // Without this, a scene load would destroy the templates while the static fields still
        // refer to them.
        Object.DontDestroyOnLoad(holder);
        prefabs = holder.transform;

        floorMaterial = NewMaterial("Floor", Color.gray);
        wallMaterial = NewMaterial("Wall", Color.white);
        targetMaterial = NewMaterial("Target", Color.red);
        hitMaterial = NewMaterial("Target Hit", Color.green);
        gemMaterial = NewMaterial("Gem", Color.blue);
        lockedMaterial = NewMaterial("Locked", Color.black);
        skinMaterials = new[] { NewMaterial("Classic", Color.white), NewMaterial("Gold", Color.yellow), NewMaterial("Ruby", Color.red), NewMaterial("Like", Color.blue), NewMaterial("Follow", Color.green) };
        foreach (Material skin in skinMaterials)
            skin.mainTexture = new Texture2D(1, 1) { name = skin.name };

        // The second argument is the gem spot and the rest are targets. The first room gets no
        // targets and no gem, and of the four others only "Easy Gem" has a gem, at (0, 0.5, 6).
        firstRoom = BuildRoom("First (Room)", null);
        easyRooms = new[] { BuildRoom("Easy 1 (Room)", null, new Vector3(-2f, 0.5f, 8f), new Vector3(2f, 0.5f, 8f)), BuildRoom("Easy Gem (Room)", new Vector3(0f, 0.5f, 6f), new Vector3(-3f, 0.5f, 7f), new Vector3(3f, 0.5f, 7f)) };
        hardRooms = new[] { BuildRoom("Hard 1 (Room)", null, new Vector3(-3f, 0.5f, 8f), new Vector3(0f, 0.5f, 9f), new Vector3(3f, 0.5f, 8f)), BuildRoom("Hard 2 (Room)", null, new Vector3(-2f, 0.5f, 6f), new Vector3(2f, 0.5f, 7f), new Vector3(0f, 0.5f, 9f)) };

        // Child 0 is the right door and child 1 the left, as RoomSpawner expects.
        door = Node("Door", prefabs);
        // Each half is 4.5 wide and centred 2.25 from the door's origin, so together they span x
        // -4.5 to 4.5, the floor's width.
        Box("Right Door", door.transform, new Vector3(2.25f, 0.5f, 0f), new Vector3(4.5f, 1f, 0.5f), wallMaterial);
        Box("Left Door", door.transform, new Vector3(-2.25f, 0.5f, 0f), new Vector3(4.5f, 1f, 0.5f), wallMaterial);

        ball = BuildBall();

        scoreText = Node("Score Text", prefabs);
        TextMeshScore score = scoreText.AddComponent<TextMeshScore>();
        score.mesh = scoreText.AddComponent<TextMesh>();
        score.mirror = Node("Score Text Mirror", scoreText.transform).AddComponent<TextMesh>();
        scoreText.AddComponent<AutoDeactivateGameObject>().activateAfterSeconds = 1f;

        streakParticles = new[] { Particles("Streak Particles 1", prefabs), Particles("Streak Particles 2", prefabs) };
        scoreBursts = new[] { Particles("Score Burst 1", prefabs), Particles("Score Burst 2", prefabs) };
        sparkle = Particles("Sparkle", prefabs);
        sparkle.AddComponent<AutoDeactivateGameObject>().activateAfterSeconds = 1f;

        // Sound outlives scene loads.
        GameObject audio = new GameObject("Audio");
        audio.AddComponent<AudioController>();
        audio.AddComponent<DontDestroyOnLoad>();

        // Subscribed once, it also fires on the first load, since Boot runs before that load; each
        // load thus builds a fresh camera, controller set and canvas.
        SceneManager.sceneLoaded += (scene, mode) => BuildScene();
    }

    /// <summary>
    /// Builds one room template 12 units long in local z. It places the start point at 0, the
    /// camera point at 6 and the end point at 12, then adds the floor, walls, pit, gap zone, one
    /// Target per position and an optional gem.
    /// </summary>
    static GameObject BuildRoom(string name, Vector3? gem, params Vector3[] targetPositions)
    {
        GameObject roomObject = Node(name, prefabs);
        Transform t = roomObject.transform;
        Room room = roomObject.AddComponent<Room>();
        room.startPoint = Node("Start Point", t);
        room.endPoint = Node("End Point", t, new Vector3(0f, 0f, 12f));
        room.cameraPoint = Node("Camera Point", t, new Vector3(0f, 0f, 6f));

        // The floor ends in a pit whose death trigger takes the balls that roll off.
        Box("Floor", t, new Vector3(0f, -0.5f, 5f), new Vector3(9f, 1f, 10f), floorMaterial);
        Box("Wall Left", t, new Vector3(-4.75f, 1f, 6f), new Vector3(0.5f, 2f, 12f), wallMaterial);
        Box("Wall Right", t, new Vector3(4.75f, 1f, 6f), new Vector3(0.5f, 2f, 12f), wallMaterial);
        // The pit spans z 10 to 12, 2 units down, just past the floor, which covers z 0 to 10.
        // With no material it is an invisible trigger.
        Box("Pit", t, new Vector3(0f, -2f, 11f), new Vector3(9f, 1f, 2f), null, true).tag = "Death";
        // A trigger 1 deep across z 9.5 to 10.5, straddling the floor's end, with SwitchLayer on
        // it.
        Box("Gap Zone", t, new Vector3(0f, 0.5f, 10f), new Vector3(9f, 1f, 1f), null, true).AddComponent<SwitchLayer>();

        room.targets = new List<Target>();
        foreach (Vector3 position in targetPositions)
        {
            // A solid 1x1x1 collider with no renderer, since its material is null; the ring child
            // does the drawing.
            GameObject targetObject = Box("Target", t, position, Vector3.one, null);
            targetObject.tag = "Target";
            Target target = targetObject.AddComponent<Target>();
            // Size zero gives the ring a renderer but no collider.
            target.ringRend = Box("Target Ring", targetObject.transform, Vector3.zero, Vector3.zero, targetMaterial).GetComponent<Renderer>();
            target.door = Box("Target Door", targetObject.transform, Vector3.zero, new Vector3(1.8f, 1.8f, 1.8f), wallMaterial);
            // Starts inactive, so its 1.8-unit box, which encloses the 1-unit target, takes no
            // part until it is activated.
            target.door.SetActive(false);
            target.hitMaterial = hitMaterial;
            target.magnet = targetObject.AddComponent<Magnet>();
            room.targets.Add(target);
        }

        if (gem != null)
        {
            GameObject gemObject = Node("Gem", t, gem.Value);
            gemObject.tag = "Currency";
            // A trigger, so balls pass through the gem and raise trigger events instead of
            // bouncing off.
            gemObject.AddComponent<SphereCollider>().isTrigger = true;
            gemObject.AddComponent<MeshRenderer>().sharedMaterial = gemMaterial;
            gemObject.AddComponent<CurrencyTarget>();
        }
        return roomObject;
    }

    static GameObject BuildBall()
    {
        GameObject ballObject = Node("Ball", prefabs);
        ballObject.tag = "Ball";
        ballObject.layer = 10;
        ballObject.AddComponent<SphereCollider>().radius = 0.5f;
        Ball ballScript = ballObject.AddComponent<Ball>();
        ballScript.rigid = ballObject.AddComponent<Rigidbody>();
        // With gravity off and drag at 1, a launched ball keeps its height and loses speed on its
        // own.
        ballScript.rigid.useGravity = false;
        ballScript.rigid.drag = 1f;
        ballScript.renderer = ballObject.AddComponent<MeshRenderer>();
        // The ball and its mirror both start on Classic, skin 0 of the list.
        ballScript.renderer.sharedMaterial = skinMaterials[0];
        ballScript.mirror = Node("Ball Mirror", ballObject.transform);
        ballScript.mirrorRenderer = ballScript.mirror.AddComponent<MeshRenderer>();
        ballScript.mirrorRenderer.sharedMaterial = skinMaterials[0];
        ballScript.shadowPlane = Node("Ball Shadow", ballObject.transform);
        AlphaDepthFix depthFix = ballScript.shadowPlane.AddComponent<AlphaDepthFix>();
        depthFix.rend = ballScript.shadowPlane.AddComponent<MeshRenderer>();
        // The shadow gets a black material of its own, made for each ball that is built.
        depthFix.rend.sharedMaterial = NewMaterial("Shadow", Color.black);
        ballScript.shadowScale = 1f;
        ballScript.height = 0.01f;
        return ballObject;
    }

    /// <summary>
    /// Runs on every scene load and makes a new camera, game hierarchy and canvas each time,
    /// reusing the Boot templates.
    /// </summary>
    static void BuildScene()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        // Looks straight down from height 20 over z 6, the camera point of a room at the origin;
        // orthographic size 8 shows 16 units from top to bottom.
        cameraObject.transform.position = new Vector3(0f, 20f, 6f);
        cameraObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 8f;
        cameraObject.AddComponent<CameraRoomMovement>();
        Transform spawnPoint = Node("Ball Spawn", cameraObject.transform).transform;
        // Set in world space after parenting, so it starts at (0, 2, 2) and then travels with the
        // camera from room to room.
        spawnPoint.position = new Vector3(0f, 2f, 2f);

        // Built inactive, then activated controllers first, so GameController wakes first.
        GameObject game = new GameObject("Game");
        // While these roots are inactive no added component runs Awake, so every field below is
        // assigned before any Awake reads it.
        game.SetActive(false);
        GameObject canvasObject = new GameObject("Canvas", typeof(RectTransform));
        canvasObject.SetActive(false);
        Transform ui = canvasObject.transform;

        GameController gameController = Node("Game Controller", game.transform).AddComponent<GameController>();
        GameSettings settings = gameController.gameObject.AddComponent<GameSettings>();
        settings.playerData = new PlayerConfig { startBalls = 3, launchSpeed = 12f, ballLifetime = 8f };
        settings.pullRange = 2f;
        gameController.gameSettings = settings;

        PlayerData player = Node("Player", game.transform).AddComponent<PlayerData>();
        player.ballPrefab = ball;
        player.spawnPoint = spawnPoint;
        gameController.player = player;

        AdController ads = Node("Ads", game.transform).AddComponent<AdController>();
        ads.automaticPreloading = AdController.Preload.Video | AdController.Preload.Incentivized | AdController.Preload.Interstitial | AdController.Preload.OfferWall | AdController.Preload.Banners;
        gameController.ads = ads;
        gameController.analytics = Node("Analytics", game.transform).AddComponent<AnalyticsController>();

        RoomSpawner spawner = Node("Room Spawner", game.transform).AddComponent<RoomSpawner>();
        spawner.door = door;
        spawner.firstRoom = firstRoom;
        spawner.difficultyGroups = new[] { new DifficultyGroup("Easy", 0, easyRooms), new DifficultyGroup("Hard", 3, hardRooms) };
        // Only the door timings and the curve are set here. cameraDuration and
        // cameraDurationFirstRoom, which CameraRoomMovement also reads, keep RoomSpawner's own
        // values.
        spawner.doorOpenDuration = 0.5f;
        spawner.doorOpenDurationFirstRoom = 0.3f;
        // Starts and ends slowly for both the door and camera moves, and reaches 1 at t 1,
        // matching Ease's final apply(1).
        spawner.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        gameController.roomSpawner = spawner;

        RateUsController rateUs = Node("Rate Us", game.transform).AddComponent<RateUsController>();
        gameController.rateUs = rateUs;

        GameObject helpers = Node("Helpers", game.transform);
        // Of these, AudioVolumizer, CurrencyCounter and SettingsMenu set their static instance in
        // Awake, which runs only once game is activated at the end.
        helpers.AddComponent<Currency>();
        helpers.AddComponent<CurrencyCounter>();
        helpers.AddComponent<AudioVolumizer>();
        helpers.AddComponent<Restart>();
        helpers.AddComponent<InputDetection>();
        helpers.AddComponent<SettingsMenu>();
        ScoringSequence scoring = helpers.AddComponent<ScoringSequence>();
        scoring.scoreStreakParticles = new List<GameObject>(streakParticles);
        scoring.scoringSequences = new List<ScoringSequence.ScoreSequence>();
        // One score sequence per burst, with only its particle effect set.
        foreach (GameObject burst in scoreBursts)
            scoring.scoringSequences.Add(new ScoringSequence.ScoreSequence { particleEffect = burst });
        scoring.scoringPrefab = scoreText;

        BallManager balls = helpers.AddComponent<BallManager>();
        // Order follows skinMaterials: Classic is unlocked from the start, Gold and Ruby cost 50
        // each, and Like and Follow are tied to the LikeFacebook and FollowInstagram criteria.
        balls.ballSkinsList = new List<BallManager.BallSkin>
        {
            new BallManager.BallSkin { material = skinMaterials[0], isUnlocked = true },
            new BallManager.BallSkin { material = skinMaterials[1], price = 50 },
            new BallManager.BallSkin { material = skinMaterials[2], price = 50 },
            new BallManager.BallSkin { material = skinMaterials[3], unlockCriteria = BallManager.UnlockCriteria.LikeFacebook },
            new BallManager.BallSkin { material = skinMaterials[4], unlockCriteria = BallManager.UnlockCriteria.FollowInstagram },
        };

        // Pools are found by name; the streak panel spawns from its pool whenever it shows.
        ParticlePoolManager poolManager = Node("Particle Pools", game.transform).AddComponent<ParticlePoolManager>();
        // Named "Sparkles" because BuildShop's ParticlePoolFinder asks for that name, so the two
        // must be renamed together.
        ObjectPool pool = Node("Sparkles", poolManager.transform).AddComponent<ObjectPool>();
        pool.prefab = sparkle;

        // Animation data used by name from UI events.
        AlrenixAnimator animator = Node("Pop Animator", game.transform).AddComponent<AlrenixAnimator>();
        AlrenixAnimationWrapper pop = animator.animationWrapper;
        pop.duration = 0.4f;
        pop.animateScale = pop.animateColor = true;
        pop.fromScale = new Vector3(0.8f, 0.8f, 0.8f);
        pop.toColor = Color.yellow;
        // Its object name "PopAnimation" is what the title's trigger passes in animationStrings,
        // so renaming it breaks that lookup.
        AlrenixMultiAnimator popAnimation = Node("PopAnimation", game.transform).AddComponent<AlrenixMultiAnimator>();
        popAnimation.animator = animator;

        // Runs while both roots are still inactive, so the UI components are also fully wired
        // before their Awake.
        BuildUI(ui, gameController, pool, popAnimation);

        game.SetActive(true);
        canvasObject.SetActive(true);
    }

    static void BuildUI(Transform ui, GameController gameController, ObjectPool pool, AlrenixMultiAnimator popAnimation)
    {
        Canvas canvas = ui.gameObject.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // Read once from the screen at build time; for example, 1080x1920 gives position (540,
        // 960, 0) and size (1080, 1920).
        ui.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        ((RectTransform)ui).sizeDelta = new Vector2(Screen.width, Screen.height);
        gameController.canvasBlock = Node("Canvas Block", ui);
        gameController.canvasBlock.SetActive(false);
        ui.gameObject.AddComponent<KetchappSquarePosition>();

        LevelUI level = ui.gameObject.AddComponent<LevelUI>();
        level.zoneText = Label("Score", ui, "0");
        level.roomCountText = Label("Room Score", ui, "0");
        level.ballAmountLeftText = Label("Balls Left", ui, "0");
        level.currencyCountText = Label("Gems", ui, "0");
        level.scoreAnimation = level.zoneText.gameObject.AddComponent<DOTweenAnimation>();
        level.ballNrAnimation = level.ballAmountLeftText.gameObject.AddComponent<DOTweenAnimation>();

        StreakPanel streak = ui.gameObject.AddComponent<StreakPanel>();
        streak.panel = Node("Streak Panel", ui);
        streak.panel.SetActive(false);
        streak.streakText = Label("Streak", streak.panel.transform, "");
        streak.panel.AddComponent<OnEnableParticleInstantiate>().particlePool = pool;

        TutorialScript tutorial = ui.gameObject.AddComponent<TutorialScript>();
        tutorial.tutorial = Label("Tutorial", ui, "Tap the floor to shoot a ball at the targets").gameObject;
        tutorial.tutorial.SetActive(false);

        MainMenu mainMenu = ui.gameObject.AddComponent<MainMenu>();
        mainMenu.gameController = gameController;
        // Element makes it an inactive UIElement named MainMenu in category Uncategorized. That is
        // the same default category HideUiElement uses, so the Play button's hide call finds it.
        Transform menu = Element("Main Menu", "MainMenu", "Uncategorized", ui).transform;
        mainMenu.HighScoreText = Label("High Score", menu, "");
        mainMenu.LastScoreText = Label("Last Score", menu, "");
        NewButton("Play", menu, () =>
        {
            mainMenu.StartGame();
            UIManager.HideUiElement("MainMenu");
        });
        NewButton("Ads Console", menu, mainMenu.OpenAdPanel);
        menu.gameObject.AddComponent<BackButton>().OnBackButton.AddListener(mainMenu.OnClosePrompt);

        GameObject title = Node("Title", menu);
        title.AddComponent<TextMesh>().text = "Tap Play";
        title.AddComponent<MeshRenderer>().sharedMaterial = NewMaterial("Title", Color.white);
        AlrenixAnimationActivator activator = title.AddComponent<AlrenixAnimationActivator>();
        activator.multiAnimations = new[] { popAnimation };
        activator.OnEnabledForward = true;
        LoadAnimationRuntimeEventTrigger trigger = title.AddComponent<LoadAnimationRuntimeEventTrigger>();
        trigger.eventTrigger = title.AddComponent<EventTrigger>();
        trigger.types = new[] { EventTriggerType.PointerClick };
        trigger.animationStrings = new[] { popAnimation.name };

        NotEnoughCurrencyMenu gems = BuildGemsScreen(ui);
        BuildShop(menu, gems);
        NewButton("Get Gems", menu, () =>
        {
            gems.SetGetMoreCurrency();
            // The name and category are the pair BuildGemsScreen gave its element, which is how
            // the show call finds it.
            UIManager.ShowUiElement("NotEnoughCurrencyScreen", "UI");
        });

        level.menuOutOfBalls = Node("Out Of Balls", ui).AddComponent<WaitForAnimations>();
        level.menuOutOfBalls.gameObject.SetActive(false);
        level.menuOutOfBalls.duration = 0.5f;
        // Restart.instance is read when the button is clicked, so it reaches the Restart helper
        // built on the current load.
        NewButton("Restart", level.menuOutOfBalls.transform, () => Restart.instance.RestartGame());

        MenuRevive revive = Node("Revive Menu", ui).AddComponent<MenuRevive>();
        revive.gameObject.SetActive(false);
        revive.gameController = gameController;
        revive.duration = 5f;
        revive.menuCloseAnimation = revive.gameObject.AddComponent<DOTweenAnimation>();
        // The id "close" lets a DORestartById("close") call pick out this tween among the menu's
        // two.
        revive.menuCloseAnimation.id = "close";
        revive.menuCloseAnimation.duration = 0.3f;
        revive.menuFadeAnimation = revive.gameObject.AddComponent<DOTweenAnimation>();
        Button reviveButton = NewButton("Revive", revive.transform, revive.OnReviveClick);
        ReviveButton heart = reviveButton.gameObject.AddComponent<ReviveButton>();
        heart.heartIcon = Node("Heart", reviveButton.transform).AddComponent<Image>();
        // Set equal to revive.duration, both 5 seconds.
        heart.emptyDuration = 5f;
        NewButton("Skip", revive.transform, revive.OnSkip);
        revive.onShow.AddListener(heart.StartDraining);
        // whenFullyShown runs the same OnSkip as the Skip button. The onSkip listener shows the
        // out-of-balls menu, and whenFullyHidden runs AfterReviveCountdown.
        revive.whenFullyShown.AddListener(revive.OnSkip);
        revive.whenFullyHidden.AddListener(revive.AfterReviveCountdown);
        revive.onSkip.AddListener(level.menuOutOfBalls.Show);
        level.menuRevive = revive;

        GameObject rateUsPrompt = Element("Rate Us", "RateUsPrompt", "UI", ui);
        MenuRateUs rateUs = rateUsPrompt.AddComponent<MenuRateUs>();
        rateUsPrompt.GetComponent<UIElement>().onHide.AddListener(rateUs.OnHide);
        // Listeners run in the order they were added, so each answer handler runs before
        // CloseMenu.
        NewButton("Rate Yes", rateUsPrompt.transform, rateUs.AnswerYes).onClick.AddListener(rateUs.CloseMenu);
        NewButton("Rate No", rateUsPrompt.transform, rateUs.AnswerNo).onClick.AddListener(rateUs.CloseMenu);
        NewButton("Rate Later", rateUsPrompt.transform, rateUs.AnswerLater).onClick.AddListener(rateUs.CloseMenu);
        gameController.rateUs.menu = rateUs;

        GameObject cursor = Node("Cursor Hand", ui);
        CursorHandScript hand = cursor.AddComponent<CursorHandScript>();
        hand.parentCanvas = canvas;
        // The cast holds because Node gives this child of the canvas a RectTransform.
        hand.rectTransform = (RectTransform)cursor.transform;
        hand.animator = cursor.AddComponent<Animator>();
        hand.hideOffScreen = true;
        Label("Hand", cursor.transform, "hand");
    }

    static NotEnoughCurrencyMenu BuildGemsScreen(Transform ui)
    {
        NotEnoughCurrencyMenu gems = Node("Gems Menu", ui).AddComponent<NotEnoughCurrencyMenu>();
        // The element is a child of the Gems Menu object, so showing and hiding it toggles only
        // the screen, never the menu component's object.
        GameObject screen = Element("Not Enough Gems", "NotEnoughCurrencyScreen", "UI", gems.transform);
        screen.GetComponent<UIElement>().onShow.AddListener(gems.OnPanelOpen);
        screen.AddComponent<NotEnoughCurrencyMenuPanel>().menu = gems;
        BackButton back = screen.AddComponent<BackButton>();
        back.Priority = 1;
        back.OnBackButton.AddListener(gems.Close);
        gems.headerText = Label("Gems Header", screen.transform, "");
        gems.currencyGainText = Label("Gems Reward", screen.transform, "+[value]");
        gems.currencyGainButton = NewButton("Watch Ad", screen.transform, gems.OnButtonPress);
        gems.currencyGainParticles = Particles("Gems Particles", screen.transform).GetComponent<ParticleSystem>();
        NewButton("Close Gems", screen.transform, gems.Close);
        return gems;
    }

    static void BuildShop(Transform menu, NotEnoughCurrencyMenu gems)
    {
        BuyMenu shop = Node("Shop", menu).AddComponent<BuyMenu>();
        shop.buyButton = NewButton("Buy", shop.transform, shop.OnBuyButtonPressed);
        shop.buyButtonText = Label("Buy Price", shop.buyButton.transform, "Random skin [value]");
        shop.likeButton = NewButton("Like", shop.transform, shop.OnLikeButtonPressed);
        shop.followButton = NewButton("Follow", shop.transform, shop.OnFollowButtonPressed);
        shop.likeButton.gameObject.SetActive(false);
        shop.followButton.gameObject.SetActive(false);
        shop.indicator = Label("Buy Indicator", shop.transform, "!").transform;
        shop.lockedMaterial = lockedMaterial;
        shop.snapSpeed = 0.2f;
        shop.snapSensitivity = 50f;
        shop.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        shop.animationDuration = 2f;

        shop.scrollView = Node("Carousel", shop.transform).AddComponent<ScrollRect>();
        shop.scrollView.gameObject.AddComponent<InfiniteScrollrect>();
        // The cast holds because every ancestor up to the canvas was made by Node and so has a
        // RectTransform.
        shop.scrollRect = (RectTransform)Node("Carousel Content", shop.scrollView.transform).transform;
        shop.scrollView.content = shop.scrollRect;
        // NewPanel returns its panel typed as BallPanel; the cast holds because T is
        // BallPanelRandom here.
        shop.randomPanel = (BallPanelRandom)NewPanel<BallPanelRandom>("Random Panel", shop.scrollRect);
        shop.ballPanel = NewPanel<BallPanel>("Ball Panel", shop.scrollRect).gameObject;

        // Buying also sparkles at the button, from the pool found by name.
        ParticlePoolFinder finder = shop.buyButton.gameObject.AddComponent<ParticlePoolFinder>();
        finder.particleName = "Sparkles";
        // Added after NewButton's listener, so on each click the sparkle spawns after
        // OnBuyButtonPressed runs.
        shop.buyButton.onClick.AddListener(() => finder.Spawn(shop.buyButton.gameObject));
    }

    static BallPanel NewPanel<T>(string name, Transform parent) where T : BallPanel
    {
        GameObject panelObject = Node(name, parent);
        BallPanel panel = panelObject.AddComponent<T>();
        panel.rectTransform = (RectTransform)panelObject.transform;
        panel.rectTransform.sizeDelta = new Vector2(300f, 300f);
        panel.renderer = Node("Panel Ball", panelObject.transform).AddComponent<MeshRenderer>();
        panel.mirrorRenderer = Node("Panel Ball Mirror", panelObject.transform).AddComponent<MeshRenderer>();
        panel.renderer.sharedMaterial = panel.mirrorRenderer.sharedMaterial = NewMaterial("Random", Color.gray);
        return panel;
    }

    static Material NewMaterial(string name, Color color)
    {
        // Needs the Standard shader to be in the build, since it is looked up by name at run time.
        return new Material(Shader.Find("Standard")) { name = name, color = color };
    }

    /// <summary> A new object under parent; UI objects get a RectTransform. </summary>
    static GameObject Node(string name, Transform parent, Vector3 localPosition = default)
    {
        // Only the direct parent is checked, so a chain keeps its RectTransforms as long as each
        // link was made here.
        GameObject node = parent.GetComponent<RectTransform>() != null ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        node.transform.SetParent(parent, false);
        node.transform.localPosition = localPosition;
        return node;
    }

    /// <summary> A box collider, drawn when it has a material; a zero size leaves the collider out. </summary>
    static GameObject Box(string name, Transform parent, Vector3 localPosition, Vector3 size, Material material, bool trigger = false)
    {
        GameObject box = Node(name, parent, localPosition);
        // Only an exact zero skips the collider; for example, (0, 1, 0) still adds a flat one.
        if (size != Vector3.zero)
        {
            BoxCollider collider = box.AddComponent<BoxCollider>();
            collider.size = size;
            collider.isTrigger = trigger;
        }
        if (material != null)
            box.AddComponent<MeshRenderer>().sharedMaterial = material;
        return box;
    }

    static GameObject Particles(string name, Transform parent)
    {
        GameObject particles = Node(name, parent);
        particles.AddComponent<ParticleSystem>();
        return particles;
    }

    static GameObject Element(string name, string elementName, string category, Transform parent)
    {
        GameObject element = Node(name, parent);
        // Created inactive, so the first UIManager.ShowUiElement call for it, which skips active
        // elements, activates it and invokes onShow.
        element.SetActive(false);
        UIElement uiElement = element.AddComponent<UIElement>();
        uiElement.elementName = elementName;
        uiElement.elementCategory = category;
        return element;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button NewButton(string name, Transform parent, UnityAction onClick)
    {
        Button button = Node(name, parent).AddComponent<Button>();
        // The given handler becomes the first listener, so any AddListener by the caller runs
        // after it.
        button.onClick.AddListener(onClick);
        return button;
    }
}
