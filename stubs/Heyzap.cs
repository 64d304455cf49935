// Stand-in for the Heyzap banner SDK (Heyzap.HZBannerAd): keeps where the banner was shown.
namespace Heyzap
{
    public class HZBannerShowOptions
    {
        public string Position;
    }

    public static class HZBannerAd
    {
        public static string shownAt;
        public static void ShowWithOptions(HZBannerShowOptions options) => shownAt = options.Position;
    }
}
