/*
 * Drives the game end to end: each test opens a GameSession, sends text commands (click, tap,
 * wait, drag, key, mouse, pause, resume, answer) through Do, and matches the printed output it
 * returns. Play, HitRoom and RunOut chain commands into common steps, and TargetsInView returns
 * target screen points that later taps reuse. A session opened with an earlier session's folder
 * sees that session's saves, so the tests dispose the first session before opening the second.
 * Taps and positions are in pixels, with (540, 960) the centre of a 1080 by 1920 screen.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test plays one part of the game as it starts: a child process fed the README's commands.
/// </summary>
public class PlayTests
{
    [Fact]
    public void LaunchGivesStartGemsOnceAndShowsScoresWithLowAmbience()
    {
        using var game = new GameSession();
        string first = game.Do("show");
        Assert.Contains("Gems: 50", first);
        Assert.Contains("High Score: 0", first);
        Assert.Contains("Last Score: 0", first);
        Assert.Contains("Audio: ambience ambient", first);
        Assert.Contains("Audio: Ambient volume 0.3", first);
        Assert.DoesNotContain("Promo: request promo", first);
        // The first session ends here so that the second one reads the saves it left behind.
        game.Dispose();

        using var again = new GameSession(game.folder);
        string second = again.Do("show");
        Assert.Contains("Gems: 50", second);
        Assert.Contains("Promo: request promo", second);
    }

    [Fact]
    public void PlayCountsTheRunShowsTheTutorialAndTapsLaunchBalls()
    {
        using var game = new GameSession();
        // The wait lets the run start; RunsPlayed reports finished runs, so the first run logs 0
        // and the ambience rises from 0.3 to full volume.
        string play = game.Do("click Play", "wait 1.5", "show");
        Assert.Contains("GameAnalytics: RunsPlayed:0", play);
        Assert.Contains("Audio: Ambient volume 1.0", play);
        Assert.Contains("Tutorial: Tap the floor", play);
        Assert.Contains("Balls Left: 3", play);
        Assert.Equal(2, game.TargetsInView().Count);

        // Tapping the floor launches a ball, which hides the tutorial and spends one of the three
        // balls.
        string tap = game.Do("tap 540 1200", "show");
        Assert.DoesNotContain("Tutorial:", tap);
        Assert.Contains("Balls Left: 2", tap);
    }

    [Fact]
    public void FinishedRoomOpensTheNextDoorMovesTheCameraAndKeepsThreeRooms()
    {
        using var game = new GameSession();
        game.Play();
        game.HitRoom();
        string look = game.Do("wait 3", "look");

        // Each room has one floor, so three floors show that only three rooms are kept after the
        // camera moves on.
        Assert.Equal(3, Regex.Matches(look, "Floor at").Count);
        // The door passed through stands open, off the room's sides.
        Assert.Matches(@"Right Door at \(1290, 240\)", look);
        Assert.NotEmpty(game.TargetsInView());
        Assert.DoesNotContain("Target Hit", look);
    }

    [Fact]
    public void BallIsLaunchedAtTheTapAndLeavesThroughThePit()
    {
        using var game = new GameSession();
        game.Play();
        // The pattern accepts any y from 1000 to 1999, because the ball has only moved part of the
        // way up from the tap at 1560 after half a second.
        Assert.Matches(@"Ball\(Clone\) at \(540, 1\d\d\d\)", game.Do("tap 540 1560", "wait 0.5", "look"));
        // A ball that hits nothing is gone within three seconds and is not returned, so the count
        // drops from 3 to 2.
        Assert.DoesNotContain("Ball(Clone)", game.Do("wait 3", "look"));
        Assert.Contains("Balls Left: 2", game.Do("show"));
    }

    [Fact]
    public void HitsCloseTargetsReturnTheBallAndAddTheStreak()
    {
        using var game = new GameSession();
        game.Play();
        var targets = game.TargetsInView();
        // The first hit scores 1 and the second, on a streak of x2, scores +2, so the score is 1 +
        // 2 = 3. Each hit returns its ball, so the count stays at 3.
        string hits = game.Do($"tap {targets[0].x} {targets[0].y}", "wait 2", $"tap {targets[1].x} {targets[1].y}", "wait 1", "show");
        Assert.Contains("Audio: play targetClose", hits);
        Assert.Contains("Audio: play multiplierStreak2", hits);
        Assert.Contains("Score: 3", hits);
        Assert.Contains("Streak: x2", hits);
        Assert.Contains("Score Text(Clone): +2", hits);
        Assert.Contains("Balls Left: 3", hits);
    }

    [Fact]
    public void MagnetPullsABallThatWouldMissIntoTheTarget()
    {
        using var game = new GameSession();
        game.Play();
        var (x, y) = game.TargetsInView()[0];
        // One and a half units beside the target: the ball alone would pass it.
        string shot = game.Do($"tap {(x < 540 ? x + 180 : x - 180)} {y}", "wait 2");
        Assert.Contains("Audio: play targetClose", shot);
    }

    [Fact]
    public void BallThroughAGemClaimsItOnce()
    {
        using var game = new GameSession();
        game.Play();
        // The gem is in the first room or the next one, so the room is finished only when it is
        // missing.
        if (!game.Do("look").Contains("Gem at (540, 960)"))
            game.HitRoom();
        Assert.Contains("Gem at (540, 960)", game.Do("wait 2", "look"));

        // A tap straight below the centre sends the ball up through the gem at (540, 960), adding
        // 5 to the starting 50.
        string claim = game.Do("tap 540 1560", "wait 2", "show");
        Assert.Contains("Audio: play currencyClaim", claim);
        Assert.Contains("Gems: 55", claim);
        // A second shot along the same line must not claim the gem again.
        Assert.DoesNotContain("currencyClaim", game.Do("tap 540 1560", "wait 2"));
    }

    [Fact]
    public void GameOverSavesScoresSendsEventsAndOffersRevive()
    {
        using var game = new GameSession();
        game.Play();
        var (x, y) = game.TargetsInView()[0];
        game.Do($"tap {x} {y}", "wait 2");
        string over = game.RunOut();
        // One hit gives a score of 1; the death level reads Easy1 or EasyGem, depending on which
        // room the run ended in.
        Assert.Contains("GameAnalytics: Score:1 1", over);
        Assert.Contains("Tenjin: event Score 1", over);
        Assert.Matches("GameAnalytics: DeathLevel:Easy(1|Gem)", over);
        Assert.Contains("[button] Revive", over);

        // No Skip is clicked, so the test relies on the revive offer giving way to the Restart
        // menu within the six seconds.
        string menu = game.Do("wait 6", "click Restart", "wait 0.5", "show");
        Assert.Contains("High Score: 1", menu);
        Assert.Contains("Last Score: 1", menu);
    }

    [Fact]
    public void ReviveAddsBallsAndSkipEndsTheRun()
    {
        using var game = new GameSession();
        game.Play();
        game.RunOut();
        // Reviving plays a rewarded ad and refills the balls to 3, and the run goes on without the
        // Restart menu.
        string revive = game.Do("click Revive", "wait 1", "show");
        Assert.Contains("Ad: showing incentivized", revive);
        Assert.Contains("GameAnalytics: Revive", revive);
        Assert.Contains("Balls Left: 3", revive);
        Assert.DoesNotContain("[button] Restart", revive);

        // The one revive is used, so the next game over goes straight to the out-of-balls menu.
        string end = game.Do("wait 7") + game.RunOut();
        Assert.DoesNotContain("[button] Revive", end);
        Assert.Contains("[button] Restart", end);
    }

    [Fact]
    public void SkipShowsTheOutOfBallsMenuAndRestartReloadsKeepingSaves()
    {
        using var game = new GameSession();
        game.Play();
        game.HitRoom();
        game.Do("wait 3");
        game.RunOut();
        // Skipping ends the run, so the count of finished runs becomes 1.
        string skip = game.Do("click Skip", "wait 0.5", "show");
        Assert.Contains("GameAnalytics: RunsPlayed:1", skip);
        Assert.Contains("[button] Restart", skip);

        string reload = game.Do("click Restart", "wait 0.5", "show");
        Assert.Contains("[element] MainMenu", reload);
        Assert.Contains("Balls Left: 3", reload);
        // The reload starts no new ambience; that line appears only at launch.
        Assert.DoesNotContain("Audio: ambience", reload);
        // The first room, dealt again in the same launch, completes like the first time.
        game.Play();
        game.HitRoom();
        Assert.DoesNotContain("Target Hit", game.Do("wait 3", "look"));
        // Run output and Skip output are joined because the count can appear in either.
        Assert.Contains("GameAnalytics: RunsPlayed:2", game.RunOut() + game.Do("click Skip", "wait 0.5"));
    }

    [Fact]
    public void InterstitialWaitsForItsDelayAndPausesTheGame()
    {
        using var game = new GameSession();
        game.Play();
        // A game over soon after launch shows no interstitial; only after the Restart and the
        // six-second wait does the next game over show one.
        Assert.DoesNotContain("Ad: showing interstitial", game.RunOut() + game.Do("click Skip", "wait 0.5"));

        game.Do("click Restart", "wait 6");
        game.Play();
        string late = game.RunOut() + game.Do("click Skip", "wait 0.5");
        Assert.Contains("GameAnalytics: AdShown:Interstitial", late);
        Assert.Contains("Ad: showing interstitial", late);
        // The ambience must be paused while the interstitial plays and resumed after it.
        Assert.Contains("Audio: pause Ambient", late);
        Assert.Contains("Audio: unpause Ambient", late);
    }

    [Fact]
    public void BannersShowTheMediationSuiteOpensAndRemovedAdsStayAway()
    {
        using var game = new GameSession();
        // The banner is reported loaded within the first 0.1 seconds.
        Assert.Contains("Received banner state: loaded", game.Do("wait 0.1"));
        Assert.Contains("Ad: mediation test suite", game.Do("click Ads Console"));

        // A player who bought the premium version: the saved flag the purchase sets.
        string folder = Directory.CreateTempSubdirectory("game").FullName;
        Directory.CreateDirectory(Path.Combine(folder, "save"));
        // The flag is a JSON map of strings, the same format KeyValueFile reads and writes.
        File.WriteAllText(Path.Combine(folder, "save", "es2.txt"), "{\"removeads\": \"1\"}");
        using var premium = new GameSession(folder);
        // Seven seconds would be enough for a banner to show, so none showing proves the flag
        // suppresses it.
        Assert.DoesNotContain("Ad: banner shown", premium.Do("wait 7"));
        premium.Play();
        Assert.DoesNotContain("interstitial", premium.RunOut() + premium.Do("click Skip", "wait 0.5"));
    }

    [Fact]
    public void CarouselSnapsToPanelsAndSelectingASkinDressesNewBalls()
    {
        using var game = new GameSession();
        string start = game.Do("wait 0.5", "look");
        // Panels sit 300 pixels apart, so the next panel's centre is at 840.
        Assert.Contains("Panel Ball at (540, 960): Classic", start);
        Assert.Contains("Panel Ball at (840, 960): Locked (Instance)", start);

        // Dragged most of the way to the random panel, it snaps there and selects it.
        string random = game.Do("drag Carousel 250", "wait 1", "look");
        Assert.Contains("Audio: play ballSelect", random);
        Assert.Contains("Panel Ball at (540, 960): Random", random);

        game.Dispose();

        using var again = new GameSession(game.folder);
        // The selected skin survives a relaunch.
        Assert.Contains("Panel Ball at (540, 960): Random", again.Do("wait 0.5", "look"));
        again.Do("click Buy", "wait 2.5");
        // The bought skin is Gold or Ruby and becomes the selection, so the first ball launched
        // after Play wears it.
        Assert.Matches(@"Ball\(Clone\) at \(\d+, \d+\): (Gold|Ruby)", again.Do("click Play", "wait 1", "tap 540 1200", "wait 0.1", "look"));
    }

    [Fact]
    public void BuyingUnlocksARandomSkinAndRaisesThePrice()
    {
        using var game = new GameSession();
        string shop = game.Do("wait 0.5", "show");
        // The first skin costs 50, exactly the starting gems.
        Assert.Contains("Buy Price: Random skin 50", shop);
        Assert.DoesNotContain("Buy Indicator", shop);

        string bought = game.Do("click Buy", "wait 2.5", "look", "show");
        Assert.Contains("Audio: play ballUnlocking", bought);
        Assert.Matches(@"Panel Ball at \(540, 960\): (Gold|Ruby)", bought);
        // Buying spends all 50 gems and raises the price to 60, so the next Buy cannot be afforded
        // and opens the not-enough-gems screen.
        Assert.Contains("Gems: 0", bought);
        Assert.Contains("Buy Price: Random skin 60", bought);

        string poor = game.Do("click Buy", "show");
        Assert.Contains("[element] NotEnoughCurrencyScreen", poor);
        Assert.Contains("Gems Header: Not enough gems", poor);
        game.Dispose();

        using var again = new GameSession(game.folder);
        Assert.Matches(@"Panel Ball at \(540, 960\): (Gold|Ruby)", again.Do("wait 0.5", "look"));
    }

    [Fact]
    public void LikeAndFollowOpenTheirPagesAndLeavingTheAppUnlocksTheSkin()
    {
        using var game = new GameSession();
        // Dragging 900 pixels, three panels of 300, brings the Like panel to the centre; dragging
        // back hides its button.
        string like = game.Do("wait 0.5", "drag Carousel -900", "wait 1", "show");
        Assert.Contains("[button] Like", like);
        Assert.DoesNotContain("[button] Like", game.Do("drag Carousel 900", "wait 1", "show"));
        Assert.Contains("Application.OpenURL: https://www.facebook.com/", game.Do("drag Carousel -900", "wait 1", "click Like"));
        // Pause then resume stands for leaving the app and coming back, which unlocks the skin
        // after Like.
        string unlocked = game.Do("pause", "resume", "wait 1", "look", "show");
        Assert.Contains("Audio: play ballUnlocked", unlocked);
        Assert.Contains("Panel Ball at (540, 960): Like", unlocked);
        Assert.DoesNotContain("[button] Like", unlocked);

        // One more panel along, 300 pixels, is the Follow panel.
        Assert.Contains("[button] Follow", game.Do("drag Carousel -300", "wait 1", "show"));
        Assert.Contains("Application.OpenURL: https://www.instagram.com/", game.Do("click Follow"));
        Assert.Contains("Panel Ball at (540, 960): Follow", game.Do("pause", "resume", "wait 1", "look"));
    }

    [Fact]
    public void GemsScreenRewardsAWatchedVideoAndCloses()
    {
        using var game = new GameSession();
        string open = game.Do("click Get Gems", "show");
        Assert.Contains("Gems Header: Get more gems", open);
        Assert.Contains("Gems Reward: +40", open);

        // A watched video adds 40 to the starting 50, giving 90, and the Watch Ad button then
        // stays disabled.
        string reward = game.Do("click Watch Ad", "wait 1.5", "show");
        Assert.Contains("Audio: play currencyClaim", reward);
        Assert.Contains("Gems: 90", reward);
        Assert.Contains("[button] Watch Ad (not interactable)", reward);
        Assert.DoesNotContain("NotEnoughCurrencyScreen", game.Do("click Close Gems", "show"));
    }

    [Fact]
    public void RateUsIsAskedAfterThreeRunsAndYesIsRemembered()
    {
        using var game = new GameSession();
        for (int run = 1; run <= 3; run++)
        {
            game.Play();
            game.RunOut();
            string skip = game.Do("click Skip", "wait 0.5", "show");
            // The prompt appears only after the third run, never after the first or second.
            Assert.Equal(run == 3, skip.Contains("[element] RateUsPrompt"));
            if (run < 3)
                game.Do("click Restart", "wait 0.5");
        }
        // After Yes opens the store page, the Restart menu follows, and the answer is kept so
        // later runs do not ask again.
        string yes = game.Do("click Rate Yes", "wait 0.5", "show");
        Assert.Contains("Application.OpenURL: market://details", yes);
        Assert.Contains("[button] Restart", yes);

        game.Do("click Restart", "wait 0.5");
        game.Play();
        game.RunOut();
        Assert.DoesNotContain("RateUsPrompt", game.Do("click Skip", "wait 0.5", "show"));
    }

    [Fact]
    public void BackKeyAsksToQuitOnlyInTheMenu()
    {
        using var game = new GameSession();
        game.Play();
        // During play Escape opens no quit dialog; a fresh session is then used to test the menu.
        Assert.DoesNotContain("Dialog:", game.Do("key Escape"));
        game.Dispose();

        using var menu = new GameSession();
        Assert.Contains("Dialog: Quit game - Are you sure you want to stop playing? [Yes] [No]", menu.Do("key Escape"));
        Assert.Contains("Application.Quit", menu.Do("answer Yes"));
    }

    [Fact]
    public void BackKeyGoesOnlyToTheScreenOnTop()
    {
        using var game = new GameSession();
        // With the gems screen open, Escape closes only that screen and shows no quit dialog.
        string back = game.Do("click Get Gems", "key Escape", "show");
        Assert.Contains("Audio: play screenOut", back);
        Assert.DoesNotContain("NotEnoughCurrencyScreen", back);
        Assert.DoesNotContain("Dialog:", back);
    }

    [Fact]
    public void AnalyticsConnectsTenjinAndCountsRunMilestones()
    {
        using var game = new GameSession();
        Assert.Contains("Tenjin: connect", game.Play());
        Assert.Contains("Tenjin: connect", game.Do("pause", "resume"));
        Assert.Contains("RunsPlayed:1", game.RunOut() + game.Do("click Skip", "wait 0.5"));
    }

    [Fact]
    public void AmbiencePausesAndAudioMutesWhileAnAdPlays()
    {
        using var game = new GameSession();
        string ad = game.Do("click Get Gems", "click Watch Ad");
        // IndexOf gives -1 for a missing line, so the check needs every line present and unmute
        // after mute, resume after pause.
        int pause = ad.IndexOf("Audio: pause Ambient"), mute = ad.IndexOf("Audio: global volume 0.0");
        int unmute = ad.IndexOf("Audio: global volume 1.0"), resume = ad.IndexOf("Audio: unpause Ambient");
        Assert.True(pause >= 0 && mute >= 0 && unmute > mute && resume > pause, ad);
    }

    [Fact]
    public void CursorHandShowsOnScreenAndHidesOffIt()
    {
        using var game = new GameSession();
        // The hand shows for points on the screen, including the far corner at (1080, 1920), and
        // hides at an x of -5, off the left edge.
        Assert.Contains("Hand: hand", game.Do("mouse 100 200", "show"));
        Assert.DoesNotContain("Hand: hand", game.Do("mouse -5 200", "show"));
        Assert.Contains("Hand: hand", game.Do("mouse 1080 1920", "show"));
    }
}
