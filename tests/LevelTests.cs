/*
 * Checks the level scripts end to end: each test builds a level through Level, drives it with
 * engine frames, hits, touches and HUD buttons, and asserts on the scene's objects, the stored
 * prefs, the engine's time and audio values, the banners showing and the console lines that
 * sounds, vibration and ad networks write. Fresh resets the static state and sends the console
 * into log, and Lines searches that log, so counting a message means counting matching lines. A
 * frame advances game time by 0.1 s times timeScale, so delayed actions only come due while
 * timeScale is above zero.
 */
using System;
using System.IO;
using System.Linq;
using admob;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityStandardAssets.Vehicles.Aeroplane;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a level built by the example's Level, driven as the example drives it: Level's frames,
/// hits and touches and the HUD's ButtonFunc, from a fresh engine state.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Receives everything written to the console since the last Fresh; Debug.Log writes there, so
    /// sounds, vibration, ads and scene loads all land here.
    /// </summary>
    StringWriter log;

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts from Fresh.
    /// </summary>
    public LevelTests() => Fresh();

    void Fresh()
    {
        Engine.Reset();
        // With these three flags false, StartApp, which has no readiness flag, is the only network
        // left to show an interstitial.
        Advertisement.ready = AppLovin.ready = HZInterstitialAd.ready = false;
        // The Admob instance is static and Engine.Reset doesn't touch it, so banners left by the
        // last test are cleared here.
        Admob.Instance().banners.Clear();
        MainMenu.audiowala = MainMenu.musicWala = Tutorial.timersBool = false;
        Console.SetOut(log = new StringWriter());
    }

    /// <summary>
    /// The one frame of 0.1 s runs Awake, Start and a first Update, so prefs and switches must be
    /// set before this is called.
    /// </summary>
    static Level Start(bool landing = false, string scene = "Level0")
    {
        Level level = new Level(landing, scene);
        Engine.Frame(0.1f);
        return level;
    }

    /// <summary>
    /// Hits the checkpoints in array order with a frame after each, since the checkpoint test sees
    /// the next one show only after a frame.
    /// </summary>
    static void FlyThroughCheckpoints(Level level)
    {
        foreach (GameObject checkpoint in level.checkpoints)
        {
            level.Hit(checkpoint);
            Engine.Frame(0.1f);
        }
    }

    static bool Banner(string name) => Admob.Instance().banners.Contains(name);

    static bool[] Showing(Level level) => level.checkpoints.Select(c => c.activeSelf).ToArray();

    /// <summary>
    /// Trims each line, which drops a carriage return from Windows line ends, and keeps those that
    /// contain text; Single and Empty on the result count occurrences.
    /// </summary>
    string[] Lines(string text) => log.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Contains(text)).ToArray();

    [Fact]
    public void LevelStart_FlysTheStoredPlaneOnceTheStarterMovesAndStartsTheAds()
    {
        PlayerPrefs.SetInt("planeNo", 1);
        Level level = Start();

        Assert.Same(level.planes[1], level.gui.player);
        Assert.False(level.planes[0].activeSelf);
        AeroplaneController controller = level.planes[1].GetComponent<AeroplaneController>();
        // After a second with the starter untouched, the controller stays off; moving the starter
        // to 0.3 and running one frame turns it on.
        Level.Wait(1);
        Assert.False(controller.enabled);
        level.gui.starter.value = 0.3f;
        Engine.Frame(0.1f);
        Assert.True(controller.enabled);
        foreach (string network in new[] { "Unity Ads", "AppLovin", "Heyzap", "StartApp" })
            Assert.NotEmpty(Lines(network + ": started"));
        Assert.True(Banner("gamePlay"));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LevelStart_KeepsThePlayersSoundChoices(bool landing)
    {
        MainMenu.musicWala = MainMenu.audiowala = true;
        Start(landing);
        Level.Wait(1);

        Assert.NotEmpty(Lines("level music paused"));
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void Countdown_ShowsWholeSecondsThenFailsAndShowsAnInterstitial()
    {
        Level level = Start();
        Assert.Equal("59", level.timerText.text);
        // Start's frame leaves 59.9 s, shown as 59; 595 more frames leave about 0.4 s, shown as 0,
        // and the next 5 frames reach the end.
        Level.Wait(59.5);
        Assert.Equal("0", level.timerText.text);
        Assert.False(level.failPanel.activeSelf);

        Level.Wait(0.5);
        Assert.True(level.failPanel.activeSelf);
        Assert.False(Banner("gamePlay"));
        Assert.True(AudioListener.pause);
        // The interstitial comes between 1.3 and 1.5 s after the fail, so game time must still run
        // until then; timeScale is 0 only afterwards.
        Level.Wait(1.3);
        Assert.Empty(Lines("interstitial shown"));
        Level.Wait(0.2);
        Assert.Single(Lines("interstitial shown"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Countdown_HoldsDuringTheTutorialAndWhileTimeIsStopped()
    {
        Level level = Start();
        // Exact equality holds only if no frame takes anything off the timer: with timersBool set,
        // and after Pause, where a timeScale of 0 makes deltaTime 0.
        float timer = level.gui.timer;
        Tutorial.timersBool = true;
        Level.Wait(2);
        Assert.Equal(timer, level.gui.timer);

        Tutorial.timersBool = false;
        level.gui.ButtonFunc("Pause");
        Level.Wait(2);
        Assert.Equal(timer, level.gui.timer);
    }

    [Fact]
    public void PauseAndResume_SwapBannersPanelAudioAndTime()
    {
        Level level = Start();
        level.gui.ButtonFunc("Pause");

        Assert.False(Banner("gamePlay"));
        Assert.True(Banner("game") && Banner("game1"));
        Assert.True(level.pausePanel.activeSelf);
        Assert.True(AudioListener.pause);
        // The pause interstitial shows at once, without waiting for a frame.
        Assert.Single(Lines("interstitial shown"));
        Assert.Equal(0, Time.timeScale);

        level.gui.ButtonFunc("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Banner("gamePlay"));
        Assert.False(Banner("game") || Banner("game1"));
        Assert.False(AudioListener.pause);
        Assert.False(level.pausePanel.activeSelf);
    }

    [Theory]
    [InlineData("Restart", "Level3")]
    [InlineData("Next", "LevelSelection")]
    [InlineData("MainMenu", "MainMenu")]
    public void LeavingTheLevel_RestoresTimeRemovesPauseBannersAndLoadsTheScene(string button, string scene)
    {
        // Restart has to ask for the scene the level was built with, Level3 here.
        Level level = Start(scene: "Level3");
        level.gui.ButtonFunc("Pause");
        level.gui.ButtonFunc(button);

        Assert.Equal(1, Time.timeScale);
        Assert.False(Banner("game") || Banner("game1"));
        Assert.Equal(scene, Application.sceneAsked);
    }

    [Fact]
    public void Buttons_ANameThatMatchesNoCaseChangesNothing()
    {
        Level level = Start();
        level.gui.ButtonFunc("Pause");
        // Quit matches no button, so the paused state stays as Pause left it and no scene is asked
        // for.
        level.gui.ButtonFunc("Quit");

        Assert.Equal(0, Time.timeScale);
        Assert.True(level.pausePanel.activeSelf);
        Assert.True(Banner("game") && !Banner("gamePlay"));
        Assert.True(AudioListener.pause);
        Assert.Null(Application.sceneAsked);
    }

    [Fact]
    public void FlightCheckpoints_ShowOneAtATimeAndCountEachHitOnce()
    {
        Level level = Start();
        Assert.Equal(new[] { true, false, false }, Showing(level));

        // Two hits in one frame count once.
        level.Hit(level.checkpoints[0]);
        level.Hit(level.checkpoints[0]);
        Engine.Frame(0.1f);

        Assert.Equal(new[] { false, true, false }, Showing(level));
        Assert.Single(Lines("Vibrate"));
        // A flight level's first counter reads 3 after one checkpoint, where the landing test
        // expects 2; the second counter reads 1 in both.
        Assert.Equal("3", level.counter1.text);
        Assert.Equal("1", level.counter2.text);
    }

    [Fact]
    public void Stars_AddScorePlayTheSoundAndGoAShortWhileLater()
    {
        Level level = Start();
        level.Hit(level.star);

        Assert.Equal(100, PlayerPrefs.GetInt("score"));
        Assert.Single(Lines("pickup sound plays"));
        // Destroy's delay is over 0.1 s and at most 0.2 s of game time: the star is still active
        // after one frame, gone after two, and no longer found by its tag.
        Engine.Frame(0.1f);
        Assert.True(level.star.activeSelf);
        Engine.Frame(0.1f);
        Assert.False(level.star.activeSelf);
        Assert.Null(GameObject.FindGameObjectWithTag("Star"));
    }

    [Fact]
    public void FlightComplete_RewardsOnceUnlocksTheNextLevelThenShowsAnInterstitial()
    {
        Level level = Start(scene: "Level4");
        FlyThroughCheckpoints(level);
        Level.Wait(1);

        Assert.True(level.completePanel.activeSelf);
        Assert.Equal(100, PlayerPrefs.GetInt("Reward"));
        Assert.Single(Lines("completion sound plays"));
        Assert.False(Banner("gamePlay"));
        // The unlock key is levle plus the next level's number: Level4 unlocks levle5, and in the
        // landing test Level0 unlocks levle1.
        Assert.Equal(1, PlayerPrefs.GetInt("levle5"));
        Assert.Empty(Lines("interstitial shown"));

        // No interstitial 1 s after the last checkpoint's frame, but one within a further 0.6 s,
        // when the pause banners show and time stops.
        Level.Wait(0.6);
        Assert.True(Banner("game") && Banner("game1"));
        Assert.Single(Lines("interstitial shown"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void FlightComplete_OfLevel9ReportsTheAchievement()
    {
        Level level = Start(scene: "Level9");
        FlyThroughCheckpoints(level);

        // Assert.Single fails unless exactly one achievement was reported, and its progress must
        // be 100.
        Assert.Equal(100.0, Assert.Single(Social.progress).Value);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Crash_AnythingButTheRunwayExplodesThenFailsAndStopsTime(bool landing)
    {
        Level level = Start(landing);
        // The model is the separate object that Level gave the script as player, which the crash
        // hides.
        GameObject model = landing ? level.gui.player.GetComponent<LandinClassCheckPoints>().player
            : level.gui.player.GetComponent<CheckPoints>().player;
        Rigidbody body = level.gui.player.GetComponent<Rigidbody>();

        // Touching the runway must not crash the plane, even 4 s later.
        level.Touch(level.runway);
        Level.Wait(4);
        Assert.True(model.activeSelf);
        Assert.False(level.failPanel.activeSelf);

        level.Touch(level.ground);
        Assert.False(model.activeSelf);
        Assert.Single(Lines("explosion sound plays"));
        Assert.True(level.explosionEffect.activeSelf);
        Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
        // The fail panel comes between 1.9 and 2.1 s after the crash, when the plane's constraints
        // are lifted again.
        Level.Wait(1.9);
        Assert.False(level.failPanel.activeSelf);

        Level.Wait(0.2);
        Assert.True(level.failPanel.activeSelf);
        Assert.True(AudioListener.pause);
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
        Level.Wait(1.5);
        Assert.Single(Lines("interstitial shown"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void LandingLevel_CountsDownCheckpointsAndCompletesOnTheParkingSpot()
    {
        // On a landing level, completion comes at once on the parking spot, interstitial included,
        // with no delay.
        Level level = Start(landing: true, scene: "Level0");
        level.Hit(level.checkpoints[0]);
        Engine.Frame(0.1f);
        Assert.Equal(new[] { false, true, false }, Showing(level));
        Assert.Equal("2", level.counter1.text);
        Assert.Equal("1", level.counter2.text);

        level.Hit(level.spot);
        Assert.True(level.completePanel.activeSelf);
        Assert.True(AudioListener.pause);
        Assert.Equal(1, PlayerPrefs.GetInt("levle1"));
        Assert.Equal(100, PlayerPrefs.GetInt("Reward"));
        Assert.False(Banner("gamePlay"));
        Assert.True(Banner("game") && Banner("game1"));
        Assert.Single(Lines("interstitial shown"));
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// For each screen and each network in its order: with only that network and the ones after it ready,
    /// that network shows, once however often the screen comes back; then with "ads" at 1, none shows.
    /// </summary>
    [Theory]
    [InlineData("timeout", "Heyzap,Unity Ads,AppLovin,StartApp")]
    [InlineData("flight crash", "Heyzap,Unity Ads,AppLovin,StartApp")]
    [InlineData("landing crash", "Heyzap,Unity Ads,AppLovin,StartApp")]
    [InlineData("pause", "Unity Ads,AppLovin,Heyzap,StartApp")]
    [InlineData("flight complete", "Unity Ads,AppLovin,Heyzap,StartApp")]
    [InlineData("park", "Unity Ads,AppLovin,Heyzap,StartApp")]
    public void Interstitials_FollowTheScreensOrderOncePerScreenAndNoneWhenAdsAreOff(string screen, string order)
    {
        string[] networks = order.Split(',');
        // Runs one round per network, each with one fewer ready at the front, plus a last round
        // where none is ready and ads is 1; for pause, first = 2 readies Heyzap and StartApp and
        // expects only Heyzap's line.
        for (int first = 0; first <= networks.Length; first++)
        {
            // Each round needs its own engine, prefs, banners and log.
            Fresh();
            string[] ready = networks.Skip(first).ToArray();
            Advertisement.ready = ready.Contains("Unity Ads");
            AppLovin.ready = ready.Contains("AppLovin");
            HZInterstitialAd.ready = ready.Contains("Heyzap");
            if (first == networks.Length)
                PlayerPrefs.SetInt("ads", 1);
            // The landing crash and park screens need a landing level, which has the parking spot.
            Level level = Start(screen == "landing crash" || screen == "park");

            Show(level, screen);
            // Showing the screen again needs running game time, since a timeScale of 0 would
            // freeze the waits.
            Time.timeScale = 1;
            Show(level, screen);

            // Take(1) expects the first ready network's line exactly once, or no line when ready
            // is empty in the ads-off round.
            Assert.Equal(ready.Take(1).Select(network => network + ": interstitial shown"), Lines("interstitial shown"));
        }
    }

    static void Show(Level level, string screen)
    {
        switch (screen)
        {
            case "timeout":
                Level.Wait(60);
                break;
            case "flight crash":
            case "landing crash":
                level.Touch(level.ground);
                break;
            case "pause":
                level.gui.ButtonFunc("Pause");
                break;
            case "flight complete":
                FlyThroughCheckpoints(level);
                break;
            case "park":
                level.Hit(level.spot);
                break;
        }
        // Four seconds covers each screen's delayed interstitial, the longest being the crash's
        // fail after about 2 s followed by its interstitial within 1.5 s more.
        Level.Wait(4);
    }
}
