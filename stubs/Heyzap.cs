// Stand-in for the Heyzap SDK, which can't be reached here: never ready until a test marks it so, and a
// shown interstitial is a line on the console.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static void Start(string publisherId, int flags) => Debug.Log("Heyzap: started");
    }

    public static class HZInterstitialAd
    {
        public static bool ready;
        public static void Fetch() { }
        public static bool IsAvailable() => ready;
        public static void Show() => Debug.Log("Heyzap: interstitial shown");
    }
}
