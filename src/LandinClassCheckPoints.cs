/*
 * Runs a checkpoint course for a physics body and ends it in success or failure. Start shows only
 * the first checkpoint and sets the counter. OnTriggerEnter counts a checkpoint hit, and on the
 * next frame Update swaps which checkpoint is shown and refreshes both counter texts. A "parked"
 * trigger shows the complete panel, writes an unlock flag, adds a reward, may show an ad and
 * freezes time. Touching anything not tagged "RunWay" explodes the player and calls Failed two
 * seconds later, which shows the fail panel, may show an ad and freezes time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityStandardAssets.CrossPlatformInput;

public class LandinClassCheckPoints : MonoBehaviour {

	public GameObject[] checkpoints;
	public int index;

	public GameObject completePanel;
	public GameObject failPanel;

	public GameObject player;
	public GameObject explosionEffect;

	bool checkpointHit;
	bool checkpointArmed;

	public int pointCounter;
	public Text checkPointCounterText;
	public Text counter2;

	public AudioSource explosion;
	bool adBool;
	bool adBool1;

	// Use this for initialization
	void Start () {
		adBool = true;
		adBool1 = true;

		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;

		// pointCounter counts down while index counts up. With 3 checkpoints the texts read 3 and
		// 0 at the start, then 2 and 1 after the first hit.
		pointCounter = checkpoints.Length;
		checkpointHit = false;
		checkpointArmed = true;
		index = 0;

		foreach (GameObject ch in checkpoints)
			ch.SetActive (false);
		
		// Needs at least one checkpoint; an empty array throws IndexOutOfRangeException here.
		checkpoints [index].SetActive (true);

		Advertisement.Initialize ("UNITY_ADS_GAME_ID");

		AppLovin.InitializeSdk ();
		AppLovin.SetSdkKey ("APPLOVIN_SDK_KEY");
	
		AppLovin.PreloadInterstitial ();

		//______________HEYZAP______________
		Heyzap.HeyzapAds.Start ("HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		Heyzap.HZInterstitialAd.Fetch ();

		//________________STARAPP___________________
		StartApp.StartAppWrapper.init();
		StartApp.StartAppWrapper.loadAd ();
	}

	// Update is called once per frame
	void Update () {

		// After the last hit, index equals checkpoints.Length, so this block is skipped. For
		// example, with 3 checkpoints the third hit sets index to 3, and 3 < 3 fails.
		// checkpointArmed then stays false, and no further checkpoint is counted.
		if (checkpointHit && (index < checkpoints.Length)) {
			foreach (GameObject ch in checkpoints)
				ch.SetActive (false);
			
			checkpoints [index].SetActive (true);
			checkpointArmed = true;
			checkpointHit = false;
		}

		checkPointCounterText.text = pointCounter.ToString ();
		counter2.text = index.ToString ();

	}


	void OnTriggerEnter(Collider col)
	{
		// checkpointArmed admits one checkpoint hit per step; it stays false until Update shows the next
		// checkpoint, so repeated trigger calls count only once.
		if (col.tag == "CheckPoint" && checkpointArmed) {
			Handheld.Vibrate ();
			pointCounter = pointCounter - 1;
			checkpointHit = true;
			index = index + 1;
			checkpointArmed = false;
		}

		if (col.tag == "parked") {
			completePanel.SetActive (true);
			admob.Admob.Instance ().removeNativeBanner ("gamePlay");
			AudioListener.pause = true;

			// The scene name picks which flag is written; a scene not listed here sets no flag.
			if (Application.loadedLevelName == "Level0") {
				PlayerPrefs.SetInt ("levle1", 1);
			}
			if (Application.loadedLevelName == "Level1") {
				PlayerPrefs.SetInt ("levle2", 1);
			}
			if (Application.loadedLevelName == "Level2") {
				PlayerPrefs.SetInt ("levle3", 1);
			}
			if (Application.loadedLevelName == "Level3") {
				PlayerPrefs.SetInt ("levle4", 1);
			}
			if (Application.loadedLevelName == "Level4") {
				PlayerPrefs.SetInt ("levle5", 1);
			}
			if (Application.loadedLevelName == "Level6") {
				PlayerPrefs.SetInt ("levle7", 1);
			}
			if (Application.loadedLevelName == "Level8") {
				PlayerPrefs.SetInt ("levle9", 1);
			}


			// GetInt returns 0 when "Reward" is unset, so the first completion stores 100.
			int c = PlayerPrefs.GetInt ("Reward");
			c = c + 100;
			PlayerPrefs.SetInt ("Reward", c);

			// The providers are tried in this order: Unity Ads, AppLovin, Heyzap, then StartApp
			// with no readiness check. Every branch clears adBool, so this object shows at most
			// one interstitial on completion, and only while the "ads" pref is not 1.
			if (adBool) {
				if (PlayerPrefs.GetInt ("ads") != 1) {
					admob.Admob.Instance ().showNativeBannerRelative (new admob.AdSize (550, 80), admob.AdPosition.TOP_CENTER, 0, "ADMOB_NATIVE_AD_UNIT_ID", "game");
					admob.Admob.Instance ().showNativeBannerRelative (new admob.AdSize (550, 80), admob.AdPosition.BOTTOM_CENTER, 0, "ADMOB_NATIVE_AD_UNIT_ID", "game1");
					if (Advertisement.IsReady ()) {
					Advertisement.Show ();
					adBool = false;
					} else if (AppLovin.IsPreloadedInterstitialVideo ()) {
						AppLovin.ShowInterstitial ();
						AppLovin.PreloadInterstitial ();
					adBool = false;
					}
					else if (Heyzap.HZInterstitialAd.IsAvailable ())
				{
					Heyzap.HZInterstitialAd.Show();
					Heyzap.HZInterstitialAd.Fetch ();
					adBool = false;
					}
					//_____________StartApp_________________
				else
				{
					StartApp.StartAppWrapper.showAd();
					StartApp.StartAppWrapper.loadAd();
					adBool = false;
				}
				}
			}
				




			// A time scale of zero halts physics and scaled time; nothing in this class restores
			// it.
			Time.timeScale = 0;

		}
	}

	void OnCollisionEnter(Collision col)
	{
		// Any contact with an object not tagged "RunWay" counts as a crash.
		if (col.gameObject.tag != "RunWay") {
			admob.Admob.Instance().removeNativeBanner ("gamePlay");
		player.SetActive (false);
		explosion.Play ();
		// FreezeAll holds the body still during the two-second delay; Failed releases the
		// constraints again.
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
		Invoke ("Failed", 2);
		explosionEffect.SetActive (true);

		}
	}

	void Failed()
	{
		failPanel.SetActive (true);
		AudioListener.pause = true;
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		// adBool1 is separate from adBool, and the provider order here starts with Heyzap, then
		// Unity Ads, AppLovin and StartApp.
		if (adBool1) {
			if (PlayerPrefs.GetInt ("ads") != 1) {
				admob.Admob.Instance().showNativeBannerRelative (new admob.AdSize (550, 80), admob.AdPosition.TOP_CENTER, 0, "ADMOB_NATIVE_AD_UNIT_ID", "game");
				admob.Admob.Instance().showNativeBannerRelative (new admob.AdSize (550, 80), admob.AdPosition.BOTTOM_CENTER, 0, "ADMOB_NATIVE_AD_UNIT_ID","game1");
				if (Heyzap.HZInterstitialAd.IsAvailable ()) {
					Heyzap.HZInterstitialAd.Show ();
					Heyzap.HZInterstitialAd.Fetch ();
					adBool1 = false;
				} else if (Advertisement.IsReady ()) {
					Advertisement.Show ();
					adBool1 = false;
				} else if (AppLovin.IsPreloadedInterstitialVideo ()) {
					AppLovin.ShowInterstitial ();
					AppLovin.PreloadInterstitial ();
					adBool1 = false;
				} else {
					StartApp.StartAppWrapper.showAd ();
					StartApp.StartAppWrapper.loadAd ();
					adBool1 = false;

				}
			}
		}
		Time.timeScale = 0;
	}
}
