// Stand-in for the Heyzap ads SDK, which can't be had here. No ad network is reachable, so nothing is fetched
// and no ad is available; only a test's own call marks an ad fetched (fetched = true).
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
            Engine.Report("ad: Heyzap started");
        }

        /// <summary>
        /// Shows a fetched ad and uses it up; without one nothing shows.
        /// </summary>
        internal static void Show(ref bool fetched, string kind)
        {
            Engine.Report("ad: Heyzap " + kind + (fetched ? " shown" : " not fetched"));
            fetched = false;
        }
    }

    public static class HZInterstitialAd
    {
        public static bool fetched;

        public static bool IsAvailable()
        {
            return fetched;
        }

        public static void Show()
        {
            HeyzapAds.Show(ref fetched, "interstitial");
        }
    }

    public static class HZIncentivizedAd
    {
        public static bool fetched;

        public static void Show()
        {
            HeyzapAds.Show(ref fetched, "incentivized ad");
        }
    }
}
