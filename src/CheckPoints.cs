/*
 * Drives one level's checkpoint run and its end states on the object that carries the player's
 * Rigidbody. Only one checkpoint in the array is shown at a time. OnTriggerEnter advances index
 * and raises checkpointHit, and Update then shows the next checkpoint, or, once index reaches the
 * array length, shows the complete panel, writes reward and level prefs, and schedules Ads2. A
 * collision with anything not tagged RunWay counts as a crash and leads through Failed to Ads.
 * Both ad methods set Time.timeScale to 0 as their last step.
 */
using admob;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityStandardAssets.Effects;

public class CheckPoints : MonoBehaviour
{
    /// <summary>
    /// Array order is route order; Start shows checkpoints[0], so the array must hold at least one
    /// element.
    /// </summary>
    public GameObject[] checkpoints;
    /// <summary>
    /// Count of checkpoints reached so far, from 0 up to checkpoints.Length; reaching the length is
    /// what marks the level complete.
    /// </summary>
    public int index;


    public GameObject completePanel, failPanel,player,explosionEffect;

    /// <summary>
    /// comAudio lets the completion reward and sound run once, while checkpointArmed and
    /// checkpointHit hand each hit from the trigger over to Update.
    /// </summary>
    bool checkpointHit, checkpointArmed,comAudio;

    /// <summary>
    /// Starts at the checkpoint count and drops by one per hit, so it holds the checkpoints still
    /// left; the texts display index instead.
    /// </summary>
    public int pointCounter;

    public Text checkPointCounterText,counter2;

    public AudioSource explosion,comSound,kring;

    /// <summary>
    /// Each flag is cleared once its method has shown an interstitial, so Ads and Ads2 each show at
    /// most one for this component's lifetime.
    /// </summary>
    private bool adBool, adBool1;

    void Awake()
    {
        // Releases any freeze so physics can move the body; Start repeats this.
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        // While MainMenu.audiowala is true, listener audio is paused here and again in every
        // Update, so an unpause elsewhere lasts at most until the next frame.
        if (MainMenu.audiowala == true)
        {
            AudioListener.pause = true;
        }
    }

    void Start()
    {
        comAudio = true;
        adBool = true;
        adBool1 = true;
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        pointCounter = checkpoints.Length;
        checkpointHit = false;
        checkpointArmed = true;
        index = 0;
        // All checkpoints start hidden and then only the first is shown; an empty array makes
        // checkpoints[0] throw IndexOutOfRangeException.
        foreach (GameObject CPoints in checkpoints)
        {
            CPoints.SetActive(false);
        }
        checkpoints[index].SetActive(true);

        // Each ad SDK is started and asked to preload here, so the ready checks in Ads and Ads2
        // can succeed later.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        AppLovin.InitializeSdk();
        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        AppLovin.PreloadInterstitial();
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
        Heyzap.HZInterstitialAd.Fetch();
        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();
    }


    void Update()
    {
        if (MainMenu.audiowala == true)
        {
            AudioListener.pause = true;
        }

        // Runs once per checkpoint reached: checkpointHit is raised by the trigger and lowered here, so
        // the swap to the next checkpoint happens on the frame after the hit.
        if (checkpointHit == true && index < checkpoints.Length)
        {
            foreach (GameObject CPoints in checkpoints)
            {
                CPoints.SetActive(false);
            }
            checkpoints[index].SetActive(true);
            checkpointArmed = true;
            checkpointHit = false;
        }

        // With 3 checkpoints, the third hit raises index to 3. The swap branch above is then
        // skipped, so the last checkpoint stays shown and checkpointArmed stays false, and this
        // branch runs on every later frame.
        if (index >= checkpoints.Length)
        {
            completePanel.SetActive(true);

            // comAudio makes the reward one-time, so a stored Reward of 250 becomes 350 once; the
            // pref writes and the Invoke below have no such guard and run on each frame.
            if (comAudio == true)
            {
                int reward = PlayerPrefs.GetInt("Reward");
                reward = reward + 100;
                PlayerPrefs.SetInt("Reward", reward);
                comSound.Play();
                comAudio = false;
            }

            // Removes the gamePlay bottom banner that GuiManager shows in Start.
            Admob.Instance().removeNativeBanner("gamePlay");

            // Finishing LevelN sets the key for level N+1, so Level0 sets levle1 and Level8 sets
            // levle9; Level9 has no such key and reports achievement progress of 100 instead.
            if (Application.loadedLevelName == "Level0")
            {
                PlayerPrefs.SetInt("levle1", 1);
            }
            if (Application.loadedLevelName == "Level1")
            {
                PlayerPrefs.SetInt("levle2", 1);
            }
            if (Application.loadedLevelName == "Level2")
            {
                PlayerPrefs.SetInt("levle3", 1);
            }
            if (Application.loadedLevelName == "Level3")
            {
                PlayerPrefs.SetInt("levle4", 1);
            }
            if (Application.loadedLevelName == "Level4")
            {
                PlayerPrefs.SetInt("levle5", 1);
            }
            if (Application.loadedLevelName == "Level5")
            {
                PlayerPrefs.SetInt("levle6", 1);
            }
            if (Application.loadedLevelName == "Level6")
            {
                PlayerPrefs.SetInt("levle7", 1);
            }
            if (Application.loadedLevelName == "Level7")
            {
                PlayerPrefs.SetInt("levle8", 1);
            }
            if (Application.loadedLevelName == "Level8")
            {
                PlayerPrefs.SetInt("levle9", 1);
            }
            if (Application.loadedLevelName == "Level9")
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID", 100.0, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("1st achievement Success");
                    }
                    else
                    {
                        Debug.Log("1st achievement Failed");
                    }
                });
            }

            // Waits 1.5 s of scaled time; since this line is reached every frame several calls can
            // queue, and adBool keeps them to one interstitial.
            Invoke("Ads2", 1.5f);
        }

        // Shows the total and the reached count, for example 3 and 1 after the first hit.
        checkPointCounterText.text = checkpoints.Length.ToString();
        counter2.text = index.ToString();
    }

    void OnTriggerEnter(Collider col)
    {
        // checkpointArmed is cleared by the first checkpoint hit and restored only in Update, which
        // ignores a second checkpoint collider entered in the same frame.
        if (col.tag == "CheckPoint" && checkpointArmed == true)
        {
            Handheld.Vibrate();
            pointCounter = pointCounter - 1;
            checkpointHit = true;
            index = index + 1;
            checkpointArmed = false;
        }
        // Stars count whatever the armed state: a score of 400 becomes 500, and the star object is
        // destroyed 0.15 s later.
        if (col.tag == "Star")
        {
            int score = PlayerPrefs.GetInt("score");
            score = score + 100;
            PlayerPrefs.SetInt("score", score);
            kring.Play();
            Destroy(col.gameObject, 0.15f);
        }
    }

    /// <summary>
    /// Touching an object tagged RunWay does nothing; any other collision is treated as a crash.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag != "RunWay")
        {
            // Swaps the gameplay banner for the two banners labeled game and game1, which
            // GuiManager's Restart, Next and MainMenu cases remove.
            Admob.Instance().showNativeBannerRelative(new AdSize(550, 80), AdPosition.TOP_CENTER, 0, "YOUR_ADMOB_NATIVE_AD_UNIT_ID", "game");

            Admob.Instance().showNativeBannerRelative(new AdSize(550, 80), AdPosition.BOTTOM_CENTER, 0, "YOUR_ADMOB_NATIVE_AD_UNIT_ID", "game1");
            Admob.Instance().removeNativeBanner("gamePlay");
            player.SetActive(false);
            explosion.Play();
            // Holds the body still for the 2 s until Failed releases it; Failed then waits 1.5 s
            // more, so the ad comes 3.5 s after the crash.
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            Invoke("Failed", 2f);
            explosionEffect.SetActive(true);
        }
    }

    void Failed()
    {
        failPanel.SetActive(true);
        AudioListener.pause = true;
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        Invoke("Ads", 1.5f);
    }
    
    /// <summary>
    /// Crash-path ad: takes the first of Heyzap, Unity Ads or AppLovin that reports ready and
    /// otherwise calls StartApp with no ready check, clearing adBool1 in every branch; an ads pref
    /// of 1 skips all of them.
    /// </summary>
    void Ads()
    {
        AudioListener.pause = true;
        if (adBool1 == true && PlayerPrefs.GetInt("ads") != 1)
        {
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
        // Runs whether or not an ad was shown, so the game stays stopped under the panel until a
        // GuiManager button sets timeScale back to 1.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Completion-path ad: same single-show rule, but it shows the two native banners first and
    /// tries Unity Ads, AppLovin, Heyzap and then StartApp.
    /// </summary>
    void Ads2()
    {
        AudioListener.pause = true;
        if (adBool == true && PlayerPrefs.GetInt("ads") != 1)
        {
            Admob.Instance().showNativeBannerRelative(new AdSize(550, 80), AdPosition.TOP_CENTER, 0, "YOUR_ADMOB_NATIVE_AD_UNIT_ID", "game");
            Admob.Instance().showNativeBannerRelative(new AdSize(550, 80), AdPosition.BOTTOM_CENTER, 0, "YOUR_ADMOB_NATIVE_AD_UNIT_ID", "game1");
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
    }
}
