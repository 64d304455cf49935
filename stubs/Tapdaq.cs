// Stand-in for the Tapdaq ad SDK (Tapdaq.AdManager, TDCallbacks, TDAdEvent): its events fire as
// the SDK's would, at once: config loaded on Init, ad available after a load, will-display and
// closed around a show.
using System;

namespace Tapdaq
{
    public class TDAdEvent
    {
        public string adType, tag;
        public TDAdEvent(string adType, string tag) { this.adType = adType; this.tag = tag; }
    }

    public static class TDCallbacks
    {
        public static event Action TapdaqConfigLoaded;
        public static event Action<TDAdEvent> AdAvailable, AdWillDisplay, AdClosed;

        internal static void ConfigLoaded() => TapdaqConfigLoaded?.Invoke();
        internal static void Available(TDAdEvent e) => AdAvailable?.Invoke(e);
        internal static void Show(TDAdEvent e)
        {
            AdWillDisplay?.Invoke(e);
            AdClosed?.Invoke(e);
        }
    }

    public static class AdManager
    {
        public static void Init() => TDCallbacks.ConfigLoaded();
        public static void LoadInterstitialWithTag(string tag) => TDCallbacks.Available(new TDAdEvent("INTERSTITIAL", tag));
        public static void ShowInterstitial(string tag)
        {
            Console.WriteLine("Tapdaq: interstitial " + tag);
            TDCallbacks.Show(new TDAdEvent("INTERSTITIAL", tag));
        }
    }
}
