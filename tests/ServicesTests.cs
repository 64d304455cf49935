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
        GameObject g = new GameObject("Analytics");
        g.SetActive(false);
        g.AddComponent<GameAnalytics>();
        g.AddComponent<AnalyticsController>();
        g.SetActive(true);

        AnalyticsController.RegisterEventGameOverWithScore(12);
        Assert.Empty(GameAnalytics.events);
        Assert.Contains("has not been initialized", Log.ToString());

        Engine.Frame();
        AnalyticsController.RegisterEventGameOverWithScore(12);
        Assert.Equal("Progression:Complete:Level:12", GameAnalytics.events.Single());
        Assert.Equal(new[] { "Coins", "Looting", "IAP", "Shop", "InGame" }, GameAnalytics.SettingsGA.ResourceCurrencies);
    }
}
