// Stand-in for the AppLovin SDK, which can't be reached here: never ready until a test marks it so, and a
// shown interstitial is a line on the console.
using UnityEngine;

public static class AppLovin
{
    public static bool ready;
    public static void InitializeSdk() => Debug.Log("AppLovin: started");
    public static void SetSdkKey(string key) { }
    public static void PreloadInterstitial() { }
    public static bool IsPreloadedInterstitialVideo() => ready;
    public static void ShowInterstitial() => Debug.Log("AppLovin: interstitial shown");
}
