// Stand-in for the ad and billing service (Priretro.Ads.AdsController). No ads are fetched:
// videos are available, an interstitial tells its listener "show" then "hide", a rewarded video
// tells "incentivized_result_complete"; both say when their audio starts and stops. The no-ads
// purchase answers unpaid; only a test's own call can set it.
using System;

namespace Priretro.Ads
{
    public class AdsController
    {
        public delegate void InterstitialDelegate(string adState, string adTag);
        public delegate void RewardedVideoDelegate(string adState, string adTag);
        public delegate void BannerDelegate(string adState, string adTag);

        public static AdsController instance { get; internal set; } = new AdsController();

        public bool purchasedNoAds { get; internal set; }
        /// <summary>An interstitial is due once this many rounds have been played since the last one.</summary>
        public int adsRate = 3;
        /// <summary>Where the banner is: "top", "bottom", "hidden" or "none".</summary>
        public string banner = "none";
        internal bool _RewardedAvailable = true;
        int _Plays;
        internal InterstitialDelegate _Interstitial;
        RewardedVideoDelegate _Rewarded;
        BannerDelegate _Banner;

        public void setInterstitialListener(InterstitialDelegate listener) => _Interstitial = listener;
        public void setRewardVideoListener(RewardedVideoDelegate listener) => _Rewarded = listener;
        public void setBannerListener(BannerDelegate listener) => _Banner = listener;

        public void IncreaseRealGamePlays() => _Plays++;
        public int getRealGamePlays() => _Plays;
        public bool RewardedVideoAvailable() => _RewardedAvailable;

        public void showGameOverInterstitial()
        {
            Console.WriteLine("Ad: interstitial");
            _Plays = 0;
            _Interstitial?.Invoke("show", "GameOver");
            _Interstitial?.Invoke("audio_starting", "GameOver");
            _Interstitial?.Invoke("audio_finished", "GameOver");
            _Interstitial?.Invoke("hide", "GameOver");
        }

        public void showGiveCoinsRewardedVideo()
        {
            if (!_RewardedAvailable)
                return;
            Console.WriteLine("Ad: rewarded video");
            _Rewarded?.Invoke("audio_starting", "Reward");
            _Rewarded?.Invoke("audio_finished", "Reward");
            _Rewarded?.Invoke("incentivized_result_complete", "Reward");
        }

        public void ShowBannerTop() => ShowBanner("top");
        public void ShowBannerBottom() => ShowBanner("bottom");
        public void HideBanner() => banner = "hidden";
        public void DestroyBanner() => banner = "none";
        public void ShowTestSuite() => Console.WriteLine("Ad: mediation test suite");

        void ShowBanner(string position)
        {
            banner = position;
            _Banner?.Invoke("loaded", position);
        }
    }
}
