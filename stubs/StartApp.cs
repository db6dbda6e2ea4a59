// Stand-in for the StartApp SDK, which can't be reached here: the scripts' fallback, so it always shows; a
// shown interstitial is a line on the console.
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void init() => Debug.Log("StartApp: started");
        public static void loadAd() { }
        public static void showAd() => Debug.Log("StartApp: interstitial shown");
    }
}
