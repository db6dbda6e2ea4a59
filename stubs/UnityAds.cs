// Stand-in for the Unity Ads SDK, which can't be reached here: never ready until a test marks it so, and a
// shown interstitial is a line on the console.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool ready;
        public static void Initialize(string gameId) => Debug.Log("Unity Ads: started");
        public static bool IsReady() => ready;
        public static void Show() => Debug.Log("Unity Ads: interstitial shown");
    }
}
