/*
 * Runs the in-level HUD: it activates the stored plane, starts the ad SDKs and the gameplay
 * banner, counts the level timer down and handles the panel buttons. When the timer reaches zero,
 * Update shows the fail panel and schedules Ads, which shows one interstitial and stops time.
 * ButtonFunc is the entry point for the Pause, Resume, Restart, Next and MainMenu buttons, and
 * each scene-changing case sets Time.timeScale back to 1. Banners are tracked by the labels
 * gamePlay, game and game1, which CheckPoints also shows and removes.
 */
using System;
using admob;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Aeroplane;
using Object = UnityEngine.Object;

public class GuiManager : MonoBehaviour
{
    public GameObject pausePanel, failPanel, player;

    public Scrollbar starter;

    /// <summary>
    /// Seconds left, displayed truncated, so 12.7 shows as 12.
    /// </summary>
    public float timer;
    public Text timerText;

    /// <summary>
    /// Indexed by the planeNo pref, which reads as 0 when unset; only that plane is activated, so
    /// the array needs an entry at that index.
    /// </summary>
    public GameObject[] planes;
    private int index;
    
    public AudioSource music;

    /// <summary>
    /// Each flag is cleared after its first interstitial: adBool for the Pause button and adBool1
    /// for the timeout.
    /// </summary>
    private bool adBool, adBool1;

    void Awake()
    {
        // A true MainMenu.musicWala keeps the music paused; Start checks it again.
        if (MainMenu.musicWala == true)
        {
            music.Pause();
        }

        if (MainMenu.audiowala == true)
        {
            AudioListener.pause = true;
        }

        index = PlayerPrefs.GetInt("planeNo");
        planes[index].SetActive(true);
    }

    void Start()
    {
        adBool = true;
        adBool1 = true;

        if (MainMenu.musicWala == true)
        {
            music.Pause();
        }

        // Clears the pause left by the last level's panels; the player's audiowala choice below holds.
        AudioListener.pause = false;
        if (MainMenu.audiowala == true)
        {
            AudioListener.pause = true;
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Replaces any Inspector value with the object tagged Player; when a starter exists, the
        // next step calls GetComponent on it, so that object must be present.
        player = GameObject.FindGameObjectWithTag("Player");

        // With a starter scrollbar, flight control stays off until Update sees its value above 0;
        // without one, the controller keeps its own enabled state.
        if (starter != null)
        {
            player.GetComponent<AeroplaneController>().enabled = false;
        }

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        AppLovin.InitializeSdk();
        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        AppLovin.PreloadInterstitial();
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
        Heyzap.HZInterstitialAd.Fetch();
        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();
        // Shows the 280x80 bottom banner labeled gamePlay, which the Pause, timeout and
        // CheckPoints paths remove.
        Admob.Instance().showNativeBannerRelative(new AdSize(280, 80), AdPosition.BOTTOM_CENTER, 0, "YOUR_ADMOB_GAMEPLAY_AD_UNIT_ID", "gamePlay");
    }

    void Update()
    {
        // A true Tutorial.timersBool holds the countdown.
        if (Tutorial.timersBool == false)
        {
            timer -= Time.deltaTime;
        }


        // This runs on every frame once the timer is at or below zero, queueing another Ads call
        // each time. Ads sets timeScale to 0, which makes Time.deltaTime 0 and stops the timer
        // from falling further.
        if (timer <= 0)
        {
            Admob.Instance().removeNativeBanner("gamePlay");
            failPanel.SetActive(true);
            AudioListener.pause = true;
            Invoke("Ads", 1.5f);
        }
        // The cast truncates toward zero, so -0.4 shows as 0 and -1.2 shows as -1.
        int time = (int) timer;

        timerText.text = time.ToString();

        if (starter != null && starter.value > 0)
        {
            player.GetComponent<AeroplaneController>().enabled = true;
        }
    }

    /// <summary>
    /// Receives the button's name as a string; a name that matches no case does nothing.
    /// </summary>
    public void ButtonFunc(string buttonName)
    {
        switch (buttonName)
        {
            case "Pause":
                Admob.Instance().removeNativeBanner("gamePlay");
                Admob.Instance().showNativeBannerRelative(new AdSize(550, 80), AdPosition.TOP_CENTER, 0, "YOUR_ADMOB_NATIVE_AD_UNIT_ID", "game");
                Admob.Instance().showNativeBannerRelative(new AdSize(550, 80), AdPosition.BOTTOM_CENTER, 0, "YOUR_ADMOB_NATIVE_AD_UNIT_ID", "game1");
                pausePanel.SetActive(true);
                AudioListener.pause = true;
                // Pause tries Unity Ads, AppLovin, Heyzap and then StartApp, shows at most one
                // interstitial per component instance, and skips them all when the ads pref is 1.
                if (adBool == true && PlayerPrefs.GetInt("ads") != 1)
                {
                    if (Advertisement.IsReady())
                    {
                        Advertisement.Show();
                        adBool = false;
                    }
                    else if (AppLovin.IsPreloadedInterstitialVideo())
                    {
                        AppLovin.ShowInterstitial();
                        AppLovin.PreloadInterstitial();
                        adBool = false;
                    }
                    else if (Heyzap.HZInterstitialAd.IsAvailable())
                    {
                        Heyzap.HZInterstitialAd.Show();
                        Heyzap.HZInterstitialAd.Fetch();
                        adBool = false;
                    }
                    else
                    {
                        StartApp.StartAppWrapper.showAd();
                        StartApp.StartAppWrapper.loadAd();
                        adBool = false;
                    }
                }
                Time.timeScale = 0;
                break;
            case "Resume":
                // Resume undoes Pause: it restores time and audio and swaps the two pause banners
                // back for the gameplay banner.
                Time.timeScale = 1;
                Admob.Instance().removeNativeBanner("game");
                Admob.Instance().removeNativeBanner("game1");
                Admob.Instance().showNativeBannerRelative(new AdSize(280, 80), AdPosition.BOTTOM_CENTER, 0, "YOUR_ADMOB_GAMEPLAY_AD_UNIT_ID", "gamePlay");
                AudioListener.pause = false;
                pausePanel.SetActive(false);
                break;
            case "Restart":
                // Time.timeScale is global and survives a scene load, so each scene change sets it
                // to 1 first; Restart reloads the current level by its index.
                Time.timeScale = 1;
                Admob.Instance().removeNativeBanner("game");
                Admob.Instance().removeNativeBanner("game1");
                Application.LoadLevel(Application.loadedLevel);
                break;
            case "Next":
                Time.timeScale = 1;
                Admob.Instance().removeNativeBanner("game");
                Admob.Instance().removeNativeBanner("game1");
                Application.LoadLevel("LevelSelection");
                break;
            case "MainMenu":
                Admob.Instance().removeNativeBanner("game");
                Admob.Instance().removeNativeBanner("game1");
                Time.timeScale = 1;
                Application.LoadLevel("MainMenu");
                break;
        }
    }

    /// <summary>
    /// Timeout ad: it shows the two banners, then the first ready network in the order Heyzap,
    /// Unity Ads and AppLovin, falling back to StartApp, and it stops time even when nothing is
    /// shown.
    /// </summary>
    void Ads()
    {
        if (adBool1 == true && PlayerPrefs.GetInt("ads") != 1)
        {
            Admob.Instance().showNativeBannerRelative(new AdSize(550, 80), AdPosition.TOP_CENTER, 0, "YOUR_ADMOB_NATIVE_AD_UNIT_ID", "game");
            Admob.Instance().showNativeBannerRelative(new AdSize(550, 80), AdPosition.BOTTOM_CENTER, 0, "YOUR_ADMOB_NATIVE_AD_UNIT_ID", "game1");
            if (Heyzap.HZInterstitialAd.IsAvailable())
            {
                Heyzap.HZInterstitialAd.Show();
                Heyzap.HZInterstitialAd.Fetch();
                adBool1 = false;
            }
            else if (Advertisement.IsReady())
            {
                Advertisement.Show();
                adBool1 = false;
            }
            else if (AppLovin.IsPreloadedInterstitialVideo())
            {
                AppLovin.ShowInterstitial();
                AppLovin.PreloadInterstitial();
                adBool1 = false;
            }
            else
            {
                StartApp.StartAppWrapper.showAd();
                StartApp.StartAppWrapper.loadAd();
                adBool1 = false;
            }
        }
        Time.timeScale = 0;
    }
}
