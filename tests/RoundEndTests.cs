/*
 * Covers what happens after a round ends: the game-over score count-up, interstitial ads, the
 * continue offer, restart and home, the rating panel, pause, mute and the back key. Die is the
 * shared step: it lays an obstacle track, steps frames until the state leaves InGame, and then
 * waits so the game-over sequence can play. Prefs that decide the outcome are set before Launch or
 * Round so the game reads them at start.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Priretro.Ads;
using UnityEngine;
using Xunit;

public class RoundEndTests : Play
{
    /// <summary>Runs the chain into an obstacle and lets the game-over sequence play.</summary>
    static void Die(float after = 1.5f)
    {
        // The loop is capped at 300 frames, so a chain that never dies fails on the GameOver
        // assertion instead of hanging.
        Track(-15, "3", "1");
        for (int i = 0; i < 300 && MenuManager.instance._CurrentState == GameState.InGame; i++)
            Engine.Frame();
        Assert.Equal(GameState.GameOver, MenuManager.instance._CurrentState);
        Wait(after);
    }

    [Fact]
    public void GameOverCountsUpTheBoughtBonusThenDoublesAndSavesTheBest()
    {
        // The prefs are saved before Launch so that the launched game reads the bought score
        // bonus, the double charge and the round count.
        ObscuredPrefs.SetInt("ScoreBonus", 3);
        ObscuredPrefs.SetFloat("ScoreIncrease", 0.15f);
        ObscuredPrefs.SetInt("TwoTimes", 1);
        ObscuredPrefs.SetInt("RDS", 3);
        ObscuredPrefs.SetInt("T", 1);
        ObscuredPrefs.Save();
        Launch();
        Click("Play");
        Click("BoostStart");
        Wait(3);
        Die(0.1f);
        // For example, a score of 100 gives 100 + ceil(15) = 115 after the 15% bonus, and the
        // doubled, saved best is then 230.
        int score = ScoreManager.instance._ScoreInt, bonus = score + Mathf.CeilToInt(score * 0.15f);
        Assert.Equal(score.ToString(), Line("Score"));
        // The waits follow the count-up on screen: the bonus label appears, the bonused score
        // appears, and then the x2 step arrives.
        Wait(2.1f);
        Assert.Equal("+15%", Line("Bonus"));
        Wait(0.9f);
        Assert.Equal(bonus.ToString(), Line("Score"));
        Wait(2.6f);
        Assert.Equal("x2", Line("Bonus"));
        Assert.Equal((bonus * 2).ToString(), Line("Score"));
        Assert.Equal("BEST : " + bonus * 2, Line("Best"));
        Assert.Equal(bonus * 2, ObscuredPrefs.GetInt("BS"));
        Assert.Contains($"Score Score before boosters={score}, Score after boosters={bonus * 2}", KHD.FlurryAnalytics.Instance.events);
    }

    [Fact]
    public void InterstitialShowsEveryAdsRateRoundsThenTheContinueOffer()
    {
        Round(1);
        // Two extra counted plays are added before this death, and with them the round shows an
        // interstitial.
        AdsController.instance.IncreaseRealGamePlays();
        AdsController.instance.IncreaseRealGamePlays();
        Die();
        Assert.Contains("Ad: interstitial", Log.ToString());
        Assert.Contains("Freezing Timescale", Log.ToString());
        // After the ad the time scale is back to 1.6, the same value Resume restores in the pause
        // test.
        Assert.Equal(1.6f, Time.timeScale);
        Assert.Contains("[Continue]", Screen());
        Assert.Equal("bottom", AdsController.instance.banner);
    }

    [Fact]
    public void NoInterstitialOnceNoAdsWasBought()
    {
        AdsController.instance.purchasedNoAds = true;
        Round(1);
        Assert.DoesNotContain("[NoAds]", Screen());
        AdsController.instance.IncreaseRealGamePlays();
        AdsController.instance.IncreaseRealGamePlays();
        Die();
        Assert.DoesNotContain("Ad: interstitial", Log.ToString());
        Assert.Equal(2, AdsController.instance.getRealGamePlays());
        Assert.Contains("[Continue]", Screen());
    }

    [Fact]
    public void ContinueRestartsTheTrackAndBringsAFollowerBackOncePerRun()
    {
        Round(2);
        Wait(2);
        Die();
        Click("Continue");
        // Sorting by z puts the first segment of the restarted track first. The test expects six
        // segments, starting with "10" at z = -6.
        LevelManager[] track = Object.FindObjectsOfType<LevelManager>().OrderBy(l => l.transform.position.z).ToArray();
        Assert.Equal(6, track.Length);
        Assert.Equal("10", track[0].name);
        Assert.Equal(-6, track[0].transform.position.z, 2);
        Click("ContinueStart");
        Wait(0.5f);
        Assert.Equal(GameState.InGame, MenuManager.instance._CurrentState);
        Assert.Equal(10f, GameSettings._MainSpeed);
        // Continuing brings back one follower, even though the round started with two.
        Assert.Single(GameManager.instance._Followers);
        // The second death in the same run must not offer Continue again.
        Die();
        Assert.DoesNotContain("[Continue]", Screen());
        Assert.DoesNotContain("[ContinueStart]", Screen());
    }

    [Fact]
    public void ContinueOfferEndsAfterNineSeconds()
    {
        Round(1);
        Die(0.1f);
        Assert.Contains("[Continue]", Screen());
        // Waits are divided by the 1.6 time scale. About 5.94 waited seconds therefore cover 9.5 s
        // of game time, just past the offer's nine.
        Wait(9.5f / 1.6f);
        Assert.DoesNotContain("[Continue]", Screen());
    }

    [Fact]
    public void RestartGoesStraightIntoARoundAndHomeBackToTheMenu()
    {
        Round(1);
        Die();
        Click("Restart");
        Wait(1);
        Assert.Equal(GameState.InGame, MenuManager.instance._CurrentState);
        Assert.Single(GameManager.instance._Followers);
        Die();
        Click("Home");
        Wait(1);
        Assert.Equal(GameState.Pregame, MenuManager.instance._CurrentState);
        Assert.Contains("[Play]", Screen());
    }

    [Fact]
    public void RatingPanelReplacesTheRestartAfterANewBestOnceEnoughWasPlayed()
    {
        // Setting GPS and RDS beforehand means the first score above the empty best, after one
        // extra second of play, brings up the rating panel on Restart.
        ObscuredPrefs.SetInt("GPS", 2);
        ObscuredPrefs.SetInt("RDS", 10);
        Round(1);
        Wait(1);
        Die();
        Click("Restart");
        Wait(1);
        Assert.Contains("RateText", Screen());
        Assert.Equal(GameState.GameOver, MenuManager.instance._CurrentState);
        Assert.True(ObscuredPrefs.GetBool("Rated"));
    }

    [Fact]
    public void PauseFreezesTheRoundAndResumeGoesOnAtTheUsualSpeed()
    {
        Round(1);
        Wait(1);
        Click("Pause");
        int score = ScoreManager.instance._ScoreInt;
        Wait(2);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(score, ScoreManager.instance._ScoreInt);
        Assert.Equal(score.ToString(), Line("PauseScore"));
        // The prefs file is new for each test, so no best has been saved yet.
        Assert.Equal("BEST : 0", Line("PauseBest"));
        Click("Resume");
        Assert.Equal(1.6f, Time.timeScale);
        Assert.Equal(GameState.InGame, MenuManager.instance._CurrentState);
    }

    [Fact]
    public void MuteSilencesSwapsBothSpritesAndIsStillOnNextLaunch()
    {
        Launch();
        Click("Mute");
        Assert.Equal(0, AudioListener.volume);
        // Relaunch resets process-wide state but keeps the prefs file, so the volume of 0 here
        // comes from saved prefs.
        Relaunch();
        Assert.Equal(0, AudioListener.volume);
        UnityEngine.UI.Image mute = Object.FindObjectsOfType<UnityEngine.UI.Image>().Single(i => i.name == "Mute");
        Assert.Equal("Sound3", mute.sprite.name);
        // Playing clip 3 while muted must not leave a source holding the Gem clip.
        GameManager.instance.PlayClip(3);
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), a => a.clip != null && a.clip.name == "Gem");
        Click("Mute");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("Sound0", mute.sprite.name);
    }

    [Fact]
    public void BackKeyPressesEveryVisibleCloseButton()
    {
        Launch();
        Click("UpgradeOpen");
        Click("InfoOpen");
        Assert.Contains("[ShopClose]", Screen());
        Assert.Contains("[InfoClose]", Screen());
        // A single Escape press must close both the shop and the info panel.
        Engine.Key(KeyCode.Escape);
        Assert.DoesNotContain("Upgrades", Screen());
        Assert.DoesNotContain("InfoText", Screen());
    }
}
