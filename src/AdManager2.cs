/*
 * Persistent singleton that counts game launches in obscured prefs and routes ad events into game
 * state. Awake keeps one instance across scene loads. Start registers string-state listeners with
 * AdsController and initialises Tapdaq, while OnEnable and OnDisable pair the Tapdaq callback
 * subscriptions. A cross-promo interstitial is loaded only when the "TF" key exists; its
 * availability sets a flag that OnSceneLoaded consumes on build index 1. ShowRewardVideo stores
 * prize and gem type in GameSettings, and the reward listener reads them back on completion.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using Heyzap;
using Priretro.Ads;
using Tapdaq;
using UnityEngine.UI;

public class AdManager2 : MonoBehaviour {

	public static AdManager2 instance;

	Priretro.Ads.AdsController.InterstitialDelegate myInterstitialListener;
	Priretro.Ads.AdsController.RewardedVideoDelegate myRewardVideoListener;
	Priretro.Ads.AdsController.BannerDelegate myBannerListener;
	[HideInInspector]
	public bool _TapdaqAvailable;

	private void Awake()
	{
		// The duplicate check runs before the prefs are read, so a copy that is about to be
		// destroyed does not add a second launch to the GPS count.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}

		// The launch count is read, incremented and written back, so a stored 4 becomes 5.
		// _RoundPlays is only read here.
		GameSettings._GamePlays = ObscuredPrefs.GetInt("GPS", 0);
		GameSettings._RoundPlays = ObscuredPrefs.GetInt("RDS", 0);
		GameSettings._GamePlays++;
		GameSettings._HasRated = ObscuredPrefs.GetBool("Rated");

		ObscuredPrefs.SetInt("GPS", GameSettings._GamePlays);
		ObscuredPrefs.Save();
		DontDestroyOnLoad(this.gameObject);
		instance = this;

		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		// This checks the active scene, not the scene argument. Every other scene is ignored.
		if (SceneManager.GetActiveScene().buildIndex != 1)
			return;

		if (_TapdaqAvailable)
		{
			Tapdaq.AdManager.ShowInterstitial("CrossPromo");
			// Clearing the flag limits each cross-promo availability to one showing.
			_TapdaqAvailable = false;
		}

		// All three buttons request prize 0 (gems), with gem reward types 1, 0 and 2. Each button
		// hides itself after a click. The listeners are added every time build index 1 loads.
		GameManager.instance._RewardButtons[0].GetComponent<Button>().onClick.AddListener(() =>
		{
			ShowRewardVideo(0, 1);
			GameManager.instance._RewardButtons[0].SetActive(false);
		});
		GameManager.instance._RewardButtons[1].GetComponent<Button>().onClick.AddListener(() =>
		{
			ShowRewardVideo(0, 0);
			GameManager.instance._RewardButtons[1].SetActive(false);
		});
		GameManager.instance._RewardButtons[2].GetComponent<Button>().onClick.AddListener(() =>
		{
			ShowRewardVideo(0, 2);
			GameManager.instance._RewardButtons[2].SetActive(false);
		});
	}

    // Use this for initialization
    void Start () {
		SetListeners();
		Tapdaq.AdManager.Init();
	}

    private void OnEnable()
    {
		TDCallbacks.AdAvailable += OnAdAvailable;
		TDCallbacks.TapdaqConfigLoaded += OnTapdaqConfigLoaded;
		TDCallbacks.AdWillDisplay += OnAdWillDisplay;
		TDCallbacks.AdClosed += OnAdClosed;
    }

    private void OnDisable()
    {
		TDCallbacks.AdAvailable -= OnAdAvailable;
		TDCallbacks.TapdaqConfigLoaded -= OnTapdaqConfigLoaded;
		TDCallbacks.AdWillDisplay -= OnAdWillDisplay;
		TDCallbacks.AdClosed -= OnAdClosed;
	}

    void OnTapdaqConfigLoaded()
    {
		if(ObscuredPrefs.HasKey("TF"))
		{
			Debug.Log("Show Cross Promo");
			Tapdaq.AdManager.LoadInterstitialWithTag("CrossPromo");
		}
	}

	void OnAdAvailable(TDAdEvent e)
	{
		if (!ObscuredPrefs.HasKey("TF"))
			return;
		
		// Both the type and the tag must match, so other tagged interstitials do not set the flag.
		if (e.adType == "INTERSTITIAL" && e.tag == "CrossPromo")
		{
			_TapdaqAvailable = true;		
		}
	}

	void OnAdWillDisplay(TDAdEvent e)
	{
		if(e.adType == "INTERSTITIAL")
		{
			// Setting timeScale to 0 freezes gameplay while the interstitial is on screen.
			Time.timeScale = 0f;
		}
	}

	void OnAdClosed(TDAdEvent e)
	{
		if (e.adType == "INTERSTITIAL")
		{
			// Time resumes at 1.6, not 1, the same value the interstitial listener restores.
			Time.timeScale = 1.6f;
		}
	}

	void SetListeners()
	{
		// The SDK reports states as strings. Only "show", "hide" and the audio states change
		// anything. "hide" also restores speed and opens the continue prompt.
		myInterstitialListener = (adState, adTag) =>
		{
			if (adState.Equals("show"))
			{
				Debug.Log("Freezing Timescale");
				Time.timeScale = 0.0f;
			}
			if (adState.Equals("hide"))
			{
				Time.timeScale = 1.6f;
				Debug.Log("Reset Timescale");
				MenuManager.instance.ShowContinue();
			}

			if (adState.Equals("failed"))
			{

			}
			if (adState.Equals("available"))
			{

			}
			if (adState.Equals("fetch_failed"))
			{

			}
			if (adState.Equals("audio_starting"))
			{
				// Setting AudioListener.volume to 0 mutes all game audio while the ad plays its
				// own sound.
				AudioListener.volume = 0.0f;
			}
			if (adState.Equals("audio_finished"))
			{
				AudioListener.volume = 1.0f;
			}

		};

		myRewardVideoListener = (adState, tag) =>
		{



			// The prize was stored by ShowRewardVideo: 0 grants 50 gems, 1 continues the run. The
			// button refresh runs for any prize value.
			if (adState.Equals("incentivized_result_complete"))
			{
				if (GameSettings._RewardPrize == 0)
				{
					GameManager.instance.AddGem(50);
					MenuManager.instance.GemParticle(true);
				}
				else if (GameSettings._RewardPrize == 1)
				{
					MenuManager.instance.ContinueSuccess();
				}
				CheckButtons();
			}
			if (adState.Equals("incentivized_result_incomplete"))
			{

			}
			if (adState.Equals("audio_starting"))
			{
				// Only the music source is muted here. It is restored to 0.7, not 1.
				MusicController.instance._Source.volume = 0f;
			}
			if (adState.Equals("audio_finished"))
			{
				MusicController.instance._Source.volume = 0.7f;
			}
		};


		myBannerListener = (adState, adTag) =>
		{
			Debug.Log("Banner Listener CallBack in Example with state:" + adState);
			if (adState == "loaded")
			{
				Debug.Log("BANNER LOADED");
			}

			if (adState == "error")
			{
				Debug.Log("BANNER ERROR");
			}

			if (adState == "click")
			{
				Debug.Log("BANNER CLICK");
			}
		};
		// AdsController.instance must already exist when Start runs.
		AdsController.instance.setInterstitialListener(myInterstitialListener);
		AdsController.instance.setRewardVideoListener(myRewardVideoListener);
		AdsController.instance.setBannerListener(myBannerListener);
	}

	public void ShowInterstitial()
	{
		AdsController.instance.showGameOverInterstitial();
	}

	public void ShowRewardVideo(int prize, int gemRewardType)
	{
		// These must be set before the video starts, because the completion callback reads them.
		GameSettings._GemRewardType = gemRewardType;
		GameSettings._RewardPrize = prize;
		AdsController.instance.showGiveCoinsRewardedVideo();
	}

	public void ShowBannerTop()
	{
		AdsController.instance.ShowBannerTop();
	}

	public void ShowBannerBottom()
	{
		AdsController.instance.ShowBannerBottom();
	}

	public void HideBanner()
	{
		AdsController.instance.HideBanner();
	}

	public void DestroyBanner()
	{
		AdsController.instance.DestroyBanner();
	}

	public void ShowMediation()
	{
		AdsController.instance.ShowTestSuite();
	}

	/// <summary>
	/// This banner goes straight to Heyzap at the bottom position, bypassing AdsController.
	/// </summary>
	public void ShowBanner()
    {
		HZBannerAd.ShowWithOptions(new HZBannerShowOptions() { Position = "bottom" });
	}

	/// <summary>
	/// All reward buttons are turned on or off together, based only on whether a rewarded video is
	/// currently available.
	/// </summary>
	public void CheckButtons()
	{
		if(AdsController.instance.RewardedVideoAvailable())
		{
			for (int i = 0; i < GameManager.instance._RewardButtons.Length; i++)
			{
				GameManager.instance._RewardButtons[i].SetActive(true);
			}
		}
		else
		{
			for (int i = 0; i < GameManager.instance._RewardButtons.Length; i++)
			{
				GameManager.instance._RewardButtons[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Only the prize changes. _GemRewardType keeps its last value.
	/// </summary>
	public void SetReward(int i)
	{
		GameSettings._RewardPrize = i;
	}
}
