/*
 * Exercises the shops: upgrade tiers, skins, the booster popup, the reward button, the spin wheel
 * and the social buttons. Each test sets the gem balance and other prefs before launching, clicks
 * through the UI by name, and checks the gems, saved prefs, screen text and recorded events. The
 * Gems helper fixes the balance and launches in one step.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Priretro.Ads;
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
    /// <summary>
    /// The balance is saved before Launch because the game reads it at start.
    /// </summary>
    void Gems(int gems)
    {
        ObscuredPrefs.SetInt("GEM", gems);
        ObscuredPrefs.Save();
        Launch();
    }

    [Fact]
    public void UpgradeShowsTheNextTierAndPriceAndBuyingLightsItsIndicator()
    {
        // With 45 gems, buying the first tier at 20 leaves 25.
        Gems(45);
        Click("UpgradeOpen");
        Click("UpgradeGems");
        Assert.Equal("10% Gem Increase", Line("UpgradeTitle"));
        Assert.Equal("<sprite=0>20 BUY NOW", Line("Label"));
        Click("UpgradeBuy");
        Wait(1);
        Assert.Equal(25, GameManager.instance._Gems);
        Assert.Equal("25", Line("ShopGems"));
        Assert.Contains("GemTier0", string.Join(",", Object.FindObjectsOfType<UnityEngine.UI.Image>().Select(i => i.name)));
        Assert.Equal(1, ObscuredPrefs.GetInt("GemBonus"));
        Assert.Equal(0.9f, ObscuredPrefs.GetFloat("GemIncrease"), 3);
        // The next tier costs 40, so a second buy with 25 gems changes neither the balance nor the
        // tier.
        Click("UpgradeBuy");
        Wait(1);
        Assert.Equal(25, GameManager.instance._Gems);
        Assert.Equal(1, ObscuredPrefs.GetInt("GemBonus"));
        Click("UpgradeGems");
        Assert.Equal("20% Gem Increase", Line("UpgradeTitle"));
        Assert.Equal("<sprite=0>40 BUY NOW", Line("Label"));
    }

    [Theory]
    [InlineData("UpgradeScore", "<sprite=0>15 BUY NOW", "ScoreBonus")]
    [InlineData("UpgradeClones", "<sprite=0>10 BUY NOW", "StartClone")]
    [InlineData("UpgradeMaxCloner", "<sprite=0>200 BUY NOW", "MaxDup")]
    public void TooFewGemsBuyNothing(string upgrade, string price, string key)
    {
        // Nine gems is below every listed price. HasKey false shows that no pref was written at
        // all.
        Gems(9);
        Click("UpgradeOpen");
        Click(upgrade);
        Assert.Equal(price, Line("Label"));
        Click("UpgradeBuy");
        Wait(1);
        Assert.Equal(9, GameManager.instance._Gems);
        Assert.False(ObscuredPrefs.HasKey(key));
    }

    [Fact]
    public void TheTopTierIsNotOffered()
    {
        // Starting at tier 4 shows all four indicators, offers no title, and a buy leaves the 500
        // gems untouched.
        ObscuredPrefs.SetInt("GemBonus", 4);
        Gems(500);
        Click("UpgradeOpen");
        Assert.Equal(4, Object.FindObjectsOfType<UnityEngine.UI.Image>().Count(i => i.name.StartsWith("GemTier")));
        Click("UpgradeGems");
        Assert.DoesNotContain("UpgradeTitle", Screen());
        Click("UpgradeBuy");
        Assert.Equal(500, GameManager.instance._Gems);
    }

    [Fact]
    public void GemSkinCostsTwentyIsSavedAndDressesTheNextRoundsFollowers()
    {
        // The carousel offset follows the selected skin at -250 per index: skin 2 gives -500, and
        // skin 3 after buying gives -750.
        ObscuredPrefs.SetInt("CS", 2);
        Gems(25);
        Click("SkinsOpen");
        Wait(0.5f);
        RectTransform carousel = (RectTransform)Object.FindObjectsOfType<PatternShop>().Single().transform.GetChild(0);
        Assert.Equal(-500, carousel.anchoredPosition.x, 0);
        Click("3");
        Assert.Equal("<sprite=0>20 BUY NOW", Line("Label"));
        Click("SkinBuy");
        Wait(0.1f);
        // 25 gems minus the price of 20 leaves 5.
        Assert.Equal(5, GameManager.instance._Gems);
        Assert.Equal(1, ObscuredPrefs.GetInt("CU3"));
        Assert.Equal(3, ObscuredPrefs.GetInt("CS"));
        Assert.Contains("Resource:Sink:Coins:20:Shop:Skin_character_3", GameAnalyticsSDK.GameAnalytics.events);
        Assert.Contains("Skin_Character Char 3=Bought", KHD.FlurryAnalytics.Instance.events);
        Click("SkinClose");
        Click("SkinsOpen");
        Wait(0.5f);
        Assert.Equal(-750, carousel.anchoredPosition.x, 0);
        Click("SkinClose");
        StartRound();
        // The pattern sprites are read from the first follower's Body/C2 children, which the new
        // round dressed with the bought skin.
        Transform patterns = Child(Child(Followers[0], "Body").transform, "C2").transform;
        Assert.All(Enumerable.Range(0, 3), i => Assert.Equal("Pattern6", patterns.GetChild(i).GetComponent<SpriteRenderer>().sprite.name));
        Assert.Equal(0.3f, Followers[0].GetComponentInChildren<MeshRenderer>().sharedMaterial.GetColor("_MainColor").r, 2);
    }

    [Fact]
    public void LikeSkinOpensThePageAndUnlocksASecondLater()
    {
        Launch();
        Click("SkinsOpen");
        Wait(0.1f);
        Click("1");
        Assert.Equal("LIKE", Line("Label"));
        Click("SkinBuy");
        Assert.Equal("https://www.facebook.com/examplegamestudio/", Application.openedURLs.Single());
        Assert.Equal(0, ObscuredPrefs.GetInt("CU1"));
        // The wait is about 0.675 waited seconds, or one second of game time at the 1.6 scale,
        // plus a margin. After it the skin unlocks without spending gems.
        Wait(1 / 1.6f + 0.05f);
        Assert.Equal(1, ObscuredPrefs.GetInt("CU1"));
        Assert.Equal(1, GameManager.instance._CharSel);
        Assert.Equal(0, GameManager.instance._Gems);
    }

    [Fact]
    public void BoosterPopupSellsChargesThatTheNextRoundSpends()
    {
        ObscuredPrefs.SetInt("RDS", 3);
        ObscuredPrefs.SetInt("T", 1);
        // With RDS at 3 and T at 1, Play opens the booster popup, which grants 100 gems to a
        // balance of 0.
        Gems(0);
        Click("Play");
        Wait(1);
        Assert.Equal("100", Line("BoostGems"));
        Click("BuyTwoTimes");
        Click("BuyMaxClones");
        Click("BuyDoubleClone");
        // Two of the three buys succeed, spending 80 of the 100 gems. The DoubleBooster charge
        // stays at 0.
        Wait(1);
        Assert.Equal("20", Line("BoostGems"));
        Assert.Equal(20, GameManager.instance._Gems);
        Assert.Equal(1, ObscuredPrefs.GetInt("TwoTimes"));
        Assert.Equal(1, ObscuredPrefs.GetInt("MaxClones"));
        Assert.Equal(0, ObscuredPrefs.GetInt("DoubleBooster"));
        Click("BoostStart");
        Wait(0.5f);
        Assert.DoesNotContain("BoosterPopup", Screen());
        // The bought MaxClones charge starts the round with 10 followers, and both spent charges
        // are then reset to 0.
        Assert.Equal(10, GameManager.instance._Followers.Count);
        Assert.True(GameManager.instance._TwoTimesScore);
        Assert.False(GameManager.instance._DoubleCloneBooster);
        Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Image>(), i => i.name == "TwoTimesIcon");
        Assert.Equal(0, ObscuredPrefs.GetInt("TwoTimes"));
        Assert.Equal(0, ObscuredPrefs.GetInt("MaxClones"));
    }

    [Fact]
    public void RewardButtonPaysFiftyGemsAndHides()
    {
        Launch();
        Click("UpgradeOpen");
        Click("ShopFreeGems");
        Assert.Equal(50, GameManager.instance._Gems);
        Wait(0.5f);
        Assert.Equal("50", Line("ShopGems"));
        Assert.Equal("50", Line("Gems"));
        Assert.DoesNotContain("[ShopFreeGems]", Screen());
        // CheckButtons shows the reward button again while a rewarded ad is available, and hides
        // it once availability is off.
        AdManager2.instance.CheckButtons();
        Assert.Contains("[ShopFreeGems]", Screen());
        AdsController.instance._RewardedAvailable = false;
        AdManager2.instance.CheckButtons();
        Assert.DoesNotContain("[ShopFreeGems]", Screen());
    }

    [Fact]
    public void SpinStopsTheWheelOnThePrizeItPickedByWeight()
    {
        Launch();
        SpinWheel wheel = Ui("SpinWheel").GetComponent<SpinWheel>();
        // Only prize 2 has weight, so the spin must pick it, stop at 180 degrees and log "12".
        wheel.spawnList = new[] { new SpinWheel.Spawnable { prizeno = 0, weight = 0 }, new SpinWheel.Spawnable { prizeno = 1, weight = 0 },
            new SpinWheel.Spawnable { prizeno = 2, weight = 1 }, new SpinWheel.Spawnable { prizeno = 3, weight = 0 } };
        Click("WheelOpen");
        Wait(0.1f);
        Click("Spin");
        Assert.DoesNotContain("[Spin]", Screen());
        // The spin lasts 10 s of game time, which is 6.25 waited seconds at the 1.6 scale, plus a
        // margin.
        Wait(10 / 1.6f + 0.1f);
        Assert.Equal(180, wheel.transform.GetChild(0).localEulerAngles.z, 1);
        Assert.Contains("[Spin]", Screen());
        Assert.Contains("12", Log.ToString().Split('\n'));
    }

    [Fact]
    public void ShareShowsTheBestScoreAndTheOtherButtonsReachTheirServices()
    {
        // The saved best of 321 is the number the share text shows.
        ObscuredPrefs.SetInt("BS", 321);
        Launch();
        Click("Share");
        Assert.Equal("Can You Beat My Score Of: 321", Line("ShareText"));
        Click("Leaderboard");
        Assert.Equal(1, AppAdvisory.social.LeaderboardManager.shown);
        Click("Instagram");
        Assert.Equal("https://www.instagram.com/examplegamestudio/", Application.openedURLs.Single());
    }
}
