/*
 * Drives the launched game through scene reloads, relaunches, ad callbacks, banner calls and
 * pooled clip playback. After each step it checks the singletons, the saved counters, the audio
 * levels and the time scale. Each test starts from Launch. The checks read state through static
 * instance properties and ObscuredPrefs, so they rely on those singletons surviving the scene
 * loads.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Priretro.Ads;
using Priretro.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsAudioTests : Play
{
    [Fact]
    public void OneAdManagerAndOneAudioControllerLiveAcrossReloadsAndLaunchesAreCounted()
    {
        Launch();
        AdManager2 ads = AdManager2.instance;
        // Loading scene 0 and then scene 1, with short waits, would make any duplicate managers
        // appear; the three Single checks then prove that one of each survives.
        SceneManager.LoadScene(0);
        Wait(0.1f);
        SceneManager.LoadScene(1);
        Wait(0.1f);
        Assert.Same(ads, AdManager2.instance);
        Assert.Single(Object.FindObjectsOfType<AdManager2>());
        Assert.Single(Object.FindObjectsOfType<AudioController>());
        Assert.Single(Object.FindObjectsOfType<AnalyticsController>());
        // GPS reads 1 after the first launch and 2 after Relaunch, so it counts launches rather
        // than scene loads.
        Assert.Equal(1, ObscuredPrefs.GetInt("GPS"));
        Relaunch();
        Assert.Equal(2, ObscuredPrefs.GetInt("GPS"));
        Assert.True(MusicController.instance._Source.isPlaying);
    }

    [Fact]
    public void RewardButtonsAreWiredAgainOnEachLoadOfTheGameScene()
    {
        Launch();
        GameManager.instance.Restart();
        Wait(1);
        Click("UpgradeOpen");
        Click("ShopFreeGems");
        Assert.Equal(50, GameManager.instance._Gems);
        Assert.Equal(0.7f, MusicController.instance._Source.volume);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void AdsMuteTheAudioAndFreezeTimeWhileTheyShow()
    {
        Launch();
        float[] seen = new float[4];
        // The game's own listener is kept before it is replaced, so the wrapper below can forward
        // each callback and the game still reacts as it normally would.
        AdsController.InterstitialDelegate game = AdsController.instance._Interstitial;
        int i = 0;
        AdsController.instance.setInterstitialListener((state, tag) =>
        {
            game(state, tag);
            // Callbacks whose state starts with audio record the listener volume, and the others
            // record the time scale, so four readings cover both the effect and its undoing.
            if (i < 4)
                seen[i++] = state.StartsWith("audio") ? AudioListener.volume : Time.timeScale;
        });
        AdManager2.instance.ShowInterstitial();
        // The first two readings are zero, meaning muted or frozen. The last two are full volume
        // and the restored 1.6 time scale.
        Assert.Equal(new[] { 0f, 0f, 1f, 1.6f }, seen);
        AdManager2.instance.ShowBannerTop();
        Assert.Equal("top", AdsController.instance.banner);
        AdManager2.instance.HideBanner();
        Assert.Equal("hidden", AdsController.instance.banner);
        AdManager2.instance.ShowBanner();
        Assert.Equal("bottom", Heyzap.HZBannerAd.shownAt);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CrossPromoLoadsAndShowsOnlyWhenTheTFKeyExists(bool key)
    {
        if (key)
        {
            ObscuredPrefs.SetInt("TF", 1);
            // Save makes the TF key persist before the launch reads it.
            ObscuredPrefs.Save();
        }
        Launch(true);
        Assert.Equal(key, Log.ToString().Contains("Tapdaq: interstitial CrossPromo"));
        Assert.Equal(1.6f, Time.timeScale);
    }

    [Fact]
    public void PlayClipSoundsTheClipOfItsIndexAndGoesBackToThePool()
    {
        Launch();
        int free = ObjectPooling.instance.GetCount("AudioStuff");
        GameManager.instance.PlayClip(0);
        AudioSource source = Object.FindObjectsOfType<AudioSource>().Single(a => a.clip != null && a.clip.name == "Teleporter");
        Assert.Equal(0.8f, source.volume);
        Assert.Equal(free - 1, ObjectPooling.instance.GetCount("AudioStuff"));
        // The clip returns to the pool after half a game second. Dividing by the 1.6 time scale
        // converts that to the wait, and 0.05 is added as margin.
        Wait(0.5f / 1.6f + 0.05f);
        Assert.Equal(free, ObjectPooling.instance.GetCount("AudioStuff"));
    }
}
