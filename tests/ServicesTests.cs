/*
 * Checks the analytics controller. The first class lets the controller start itself on its first
 * frame. The second class builds it with initOnStart off, calls the static Initialize directly,
 * and reads the events and settings recorded by the analytics classes. The last test runs the real
 * game and looks for the events the game itself sends.
 */
using System.Linq;
using GameAnalyticsSDK;
using Priretro.Analytics;
using UnityEngine;
using Xunit;

public class ServicesTests : Play
{
    [Fact]
    public void AnalyticsInitialisesOnItsFirstFrameAndRefusesEventsBefore()
    {
        // The object stays inactive until both components are added, so the controller finds the
        // analytics component when it starts.
        GameObject g = new GameObject("Analytics");
        g.SetActive(false);
        g.AddComponent<GameAnalytics>();
        g.AddComponent<AnalyticsController>();
        g.SetActive(true);

        // Before any frame has run, the event is refused and only a not-initialized message is
        // logged.
        AnalyticsController.RegisterEventGameOverWithScore(12);
        Assert.Empty(GameAnalytics.events);
        Assert.Contains("has not been initialized", Log.ToString());

        // One frame is enough for the controller to initialise itself.
        Engine.Frame();
        AnalyticsController.RegisterEventGameOverWithScore(12);
        Assert.Equal("Progression:Complete:Level:12", GameAnalytics.events.Single());
        Assert.Equal(new[] { "Coins", "Looting", "IAP", "Shop", "InGame" }, GameAnalytics.SettingsGA.ResourceCurrencies);
    }
}

public class AnalyticsRulesTests : Play
{
    /// <summary>
    /// The keys and initOnStart are set while the object is inactive, so nothing initialises until
    /// a test calls Initialize itself.
    /// </summary>
    static AnalyticsController Controller(string iosGame, string iosSecret, string androidGame, string androidSecret)
    {
        GameObject g = new GameObject("Analytics");
        g.SetActive(false);
        g.AddComponent<GameAnalytics>();
        AnalyticsController c = g.AddComponent<AnalyticsController>();
        (c.iOSGameKey, c.iOSSecretKey, c.androidGameKey, c.androidSecretKey) = (iosGame, iosSecret, androidGame, androidSecret);
        c.initOnStart = false;
        g.SetActive(true);
        return c;
    }

    [Fact]
    public void InitialiseOnceSetsPlatformKeysOnlyWhereBothAreGiven()
    {
        Application.version = "2.3";
        // The Android secret is empty, so only the iPhone platform gets keys.
        Controller("ig", "is", "ag", "");
        AnalyticsController.Initialize();
        // Calling Initialize twice must still leave five currencies and a single platform entry.
        AnalyticsController.Initialize();
        Settings s = GameAnalytics.SettingsGA;
        Assert.Equal(5, s.ResourceCurrencies.Count);
        Assert.Equal(new[] { RuntimePlatform.IPhonePlayer }, s.Platforms);
        Assert.Equal(("ig", "is", "2.3"), (s.GameKeys[0], s.SecretKeys[0], s.Build[0]));
    }

    [Fact]
    public void EventsCarryTheNamesAndValuesTheirMethodsGive()
    {
        Controller("", "", "", "");
        AnalyticsController.Initialize();
        AnalyticsController.RegisterEventTutorialStepFinished(3);
        AnalyticsController.RegisterEventGameOverWithScore(40, ProgressionStatus.Fail);
        AnalyticsController.RegisterEventGameOverWithScore(41, ProgressionStatus.Undefined);
        AnalyticsController.RegisterEventGameOverWithProgressionAndScore("W", "S", 42, ProgressionStatus.Start);
        AnalyticsController.RegisterEventUserLootedCurrencyFromIAP(500, "pack");
        AnalyticsController.RegisterEventUserSpentCurrencyInGame(20, "Skin");
        // Each method's arguments appear in order in the event text, for example step 3 becomes
        // Step_3_Finished.
        Assert.Equal(new[] { "Design:Tutorial:Step_3_Finished", "Progression:Fail:Level:40", "Progression:Undefined:Level:41",
            "Progression:Start:W:S:42", "Resource:Source:Coins:500:IAP:pack", "Resource:Sink:Coins:20:InGame:Skin" }, GameAnalytics.events);
        Assert.Contains("Level_Progress world=W, stage=S, score=42, Progression=Start", UnityEngine.Analytics.Analytics.events);
    }

    [Fact]
    public void TheGamesOwnEventsReachTheServicesDuringPlay()
    {
        Scenes.Register();
        // 6.5 s runs past the splash, which Launch waits 6.2 s for, and into the game scene.
        Wait(6.5f);
        Assert.Contains("Design:NewSceneVisit:Game", GameAnalytics.events);
        Host.Click("UpgradeOpen");
        Assert.Contains("Shop Location=StartMenu", KHD.FlurryAnalytics.Instance.events);
        Host.Click("ShopClose");
        Host.Click("Play");
        Assert.Contains("Design:Tutorial:TutorialStarted", GameAnalytics.events);
        Host.Click("Go");
        Wait(0.5f);
        // The obstacle track ends the round, so the game-over events can be checked after the
        // following wait.
        Track(-15, "3", "1");
        Wait(2);
        Assert.Contains(GameAnalytics.events, e => e.StartsWith("Progression:Complete:Level:"));
        Assert.Contains(KHD.FlurryAnalytics.Instance.events, e => e.StartsWith("Score Score before boosters="));
    }
}
