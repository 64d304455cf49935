using GameAnalyticsSDK;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace Priretro.Analytics
{
	using UnityEngine.Analytics;

	//note: https://docs.unity3d.com/ScriptReference/Analytics.Analytics.html
	[RequireComponent (typeof(GameAnalytics))]
	public class AnalyticsController : MonoBehaviour
	{
		public static string version = "1.0.2";

		[Header("Game Analytics Settings")]
		[Header("iOS Keys")]
		[Tooltip("The game key to be used for iOS. Can be empty if you don't have one.")]
		public string iOSGameKey;
		[Tooltip("The secret key to be used for iOS. Can be empty if you don't have one.")]
		public string iOSSecretKey;
		[Header("Android Keys")]
		[Tooltip("The game key to be used for Android. Can be empty if you don't have one.")]
		public string androidGameKey;
		[Tooltip("The secret key to be used for Android. Can be empty if you don't have one.")]
		public string androidSecretKey;

		[Space(5)]
		[Header("Google Analytics Settings")]
		[Header("iOS ID")]
		[Tooltip("The tracking code to be used for iOS. Example value: UA-XXXX-Y.")]
		public string iOSTrackingId;
		[Header("Android ID")]
		[Tooltip("The tracking code to be used for Android. Example value: UA-XXXX-Y.")]
		public string androidTrackingId;
		[Header("Other Platforms IDs")]
		[Tooltip("The tracking code to be used for platforms other than Android and iOS. Example value: UA-XXXX-Y.")]
		public string otherTrackingId;

		private static AnalyticsController instance;
		public static bool isInitialized;

		[Header("Analytics Settings")]
		[Space(5)]
		[Tooltip("To track when a scene changes."+
		"You can do this manually calling RegisterScreenViewEvent(string sceneName). DEFAULT: true.")]
		public bool trackSceneLoading = true;
		[Tooltip("Inits automatically on Start. If disabled you need to call InitAnalytics at some point. DEFAULT: true.")]
		public bool initOnStart = true;

		#region MONOBEHAVIOUR
		/// <summary>
		/// Keeps one controller for the whole run. The first one to wake becomes the shared
		/// instance and survives scene loads. Any later copy, for example from reloading a scene
		/// that holds this component, destroys its own GameObject.
		/// </summary>
		void Awake()
		{
			if (instance == null)
			{
				DontDestroyOnLoad(gameObject);
				instance = this;
			}
			else if (instance != this)
			{
				Destroy(gameObject);
			}
		}

		void Start()
		{
			if (initOnStart)
			{
				Init();
			}
		}
		#endregion

		#region PUBLIC FUNCTIONS
		/// <summary>
		/// Initializes the analytics if it hasn't been initialized yet. Call only if initOnStart is false.
		/// </summary>
		public static void Initialize()
		{
			// This uses the instance set in Awake, so a controller must already have woken in a
			// loaded scene before this is called. The flag check means repeated calls do nothing
			// after the first successful Init.
			if (!isInitialized)
			{
				instance.Init();
			}
		}
		#endregion
		#region PRIVATE FUNCTIONS
		/// <summary>
		/// Initialize analytics based on the keys provided in the Inspector, and set the desired analytics options. 
		/// Registers the Coins currency and the Looting/IAP/Shop/InGame item types used when registering coins.
		/// </summary>
		void Init()
		{
			// Each name is added only when it is absent, so running Init more than once never
			// duplicates entries. These strings must match exactly the currency and item-type
			// strings passed to NewResourceEvent further down.
			if (!GameAnalytics.SettingsGA.ResourceCurrencies.Contains("Coins"))
			{
				GameAnalytics.SettingsGA.ResourceCurrencies.Add("Coins"); 
			}
			if (!GameAnalytics.SettingsGA.ResourceCurrencies.Contains("Looting")) //Looting is for rewarded loots
			{
				GameAnalytics.SettingsGA.ResourceCurrencies.Add("Looting"); 
			}
			if (!GameAnalytics.SettingsGA.ResourceCurrencies.Contains("IAP"))
			{
				GameAnalytics.SettingsGA.ResourceCurrencies.Add("IAP"); 
			}
			if (!GameAnalytics.SettingsGA.ResourceCurrencies.Contains("Shop"))
			{
				GameAnalytics.SettingsGA.ResourceCurrencies.Add("Shop"); 
			}
			if (!GameAnalytics.SettingsGA.ResourceCurrencies.Contains("InGame"))
			{
				GameAnalytics.SettingsGA.ResourceCurrencies.Add("InGame"); 
			}

			//IOS
			if (iOSGameKey != null
				&& iOSSecretKey != null
				&& iOSGameKey.Length > 0 
				&& iOSSecretKey.Length > 0)
			{
				// This is reached only when both iOS keys are non-empty. If either key is null or
				// empty, the iOS platform settings are left unchanged.
				if (!GameAnalytics.SettingsGA.Platforms.Contains(RuntimePlatform.IPhonePlayer))
				{
					GameAnalytics.SettingsGA.AddPlatform(RuntimePlatform.IPhonePlayer);
				}
				// The index is looked up after a possible AddPlatform, because game keys, secret
				// keys and Build are indexed in the same order as Platforms.
				int platformIndex = 
					GameAnalytics.SettingsGA.Platforms.IndexOf(RuntimePlatform.IPhonePlayer);
				GameAnalytics.SettingsGA
												  .UpdateGameKey(platformIndex, iOSGameKey);
				GameAnalytics.SettingsGA
					.UpdateSecretKey(platformIndex, iOSSecretKey);
				// Application.version is what GameAnalytics reports as the build, not the static
				// version field above.
				GameAnalytics.SettingsGA
					.Build[platformIndex] = Application.version;
			}

			//Android
			if (androidGameKey != null
				&& androidSecretKey != null
				&& androidGameKey.Length > 0 
			   && androidSecretKey.Length > 0)
			{
				// Same rule as iOS: both Android keys must be non-empty, otherwise the Android
				// settings are left unchanged.
				if (!GameAnalytics.SettingsGA.Platforms.Contains(RuntimePlatform.Android))
				{
					GameAnalytics.SettingsGA.AddPlatform(RuntimePlatform.Android);
				}
				int platformIndex = GameAnalytics.SettingsGA.Platforms.
					IndexOf(RuntimePlatform.Android);
				GameAnalytics.SettingsGA.UpdateGameKey(platformIndex, androidGameKey);
				GameAnalytics.SettingsGA.UpdateSecretKey(platformIndex, androidSecretKey);
				GameAnalytics.SettingsGA.Build[platformIndex] = Application.version;
			}

			// Every Register method except RegisterScreenViewEvent checks this flag. While it is
			// false, those methods log an error and drop the event.
			isInitialized = true;

			// The subscription happens here rather than in Awake. With initOnStart off, automatic
			// screen tracking begins only once Initialize is called.
			if (trackSceneLoading)
				//See Unity Docs: https://docs.unity3d.com/ScriptReference/SceneManagement.SceneManager-activeSceneChanged.html 
				SceneManager.activeSceneChanged += NewSceneLoaded;
		}

		void OnApplicationPause(bool pauseStatus)
		{
			//Note: GameAnalytics sets shutdown events automatically
		}

		/// <summary>
		/// Call to register when tutorial starts.
		/// </summary>
		public static void RegisterEventTutorialStarted()
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to " +
				"call AnalyticsController.Initialize()?");
				return;
			}
			GameAnalytics.NewDesignEvent("Tutorial:TutorialStarted");


			// The GameAnalytics event above is always sent. The Unity Analytics event is sent only
			// while Analytics.enabled is true. Here the Unity name has no "Tutorial:" prefix, so
			// the two services report different event names.
			if (Analytics.enabled)
				Analytics.CustomEvent("TutorialStarted");
		}
		/// <summary>
		/// Call to register when tutorial step ends.
		/// </summary>
		public static void RegisterEventTutorialStepFinished(int step)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to " +
				"call AnalyticsController.Initialize()?");
				return;
			}

			// For step 3, both services receive "Tutorial:Step_3_Finished".
			GameAnalytics.NewDesignEvent("Tutorial:Step_" + step + "_Finished");

			if (Analytics.enabled)
				Analytics.CustomEvent("Tutorial:Step_" + step + "_Finished");
		}
		/// <summary>
		/// Call to register when tutorial ends.
		/// </summary>
		public static void RegisterEventTutorialFinished()
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to " +
				"call AnalyticsController.Initialize()?");
				return;
			}

			GameAnalytics.NewDesignEvent("Tutorial:TutorialFinished");

			if (Analytics.enabled)
				Analytics.CustomEvent("TutorialFinished");
		}
		/// <summary>
		/// Call to register showing a game over interstitial ad.
		/// </summary>
		public static void RegisterEventShowGameOverAd()
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to " +
				"call AnalyticsController.Initialize()?");
				return;
			}
			GameAnalytics.NewDesignEvent("GameOver:AdShown");

			if (Analytics.enabled)
				Analytics.CustomEvent("GameOver:AdShown");
		}


		/// <summary>
		/// Call to register when the no ads button is presed.
		/// </summary>
		public static void RegisterEventClickedNoAds()
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to " +
				"call AnalyticsController.Initialize()?");
				return;
			}
			GameAnalytics.NewDesignEvent("Shop:ClickedNoAds");

			if (Analytics.enabled)
				Analytics.CustomEvent("Shop:ClickedNoAds");
		}
		/// <summary>
		/// Call to register when the no ads button purchase is cancelled.
		/// </summary>
		public static void RegisterEventCancelledNoAds()
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to " +
				"call AnalyticsController.Initialize()?");
				return;
			}

			GameAnalytics.NewDesignEvent("Shop:CancelledNoAds");

			if (Analytics.enabled)
				Analytics.CustomEvent("Shop:CancelledNoAds");
		}
		/// <summary>
		/// Call to register when the no ads button purchase is successful.
		/// </summary>
		public static void RegisterEventBoughtNoAds()
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to " +
				"call AnalyticsController.Initialize()?");
				return;
			}
			GameAnalytics.NewDesignEvent("Shop:BoughtNoAds");

			if (Analytics.enabled)
				Analytics.CustomEvent("Shop:BoughtNoAds");
		}

		/// <summary>
		/// Sends a custom design event with the given name to both analytics services.
		/// </summary>
		/// <param name="customEvent"></param>
		public static void RegisterCustomEvent(string customEvent)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to " +
				"call AnalyticsController.Initialize()?");
				return;
			}
			// The name goes unchanged to both services. In GameAnalytics, ':' separators in a
			// design event id form its hierarchy.
			GameAnalytics.NewDesignEvent(customEvent);

			if (Analytics.enabled)
				Analytics.CustomEvent(customEvent);
		}
	  
	  /// <summary>
	  /// Registers that a level has started, using "Level" as the progression name.
	  /// </summary>
		public static void RegisterEventLevelStarted()
		{
		  // "Level" is sent as the single progression name, with no stage or level parts.
		  RegisterEventGameOverWithProgression("Level", ProgressionStatus.Start);
		}
	  /// <summary>
	  /// Registers that a level has started.
	  /// </summary>
	  /// <param name="level"></param>      
		public static void RegisterEventLevelStarted(string level)
		{
		  RegisterEventGameOverWithProgression(level, ProgressionStatus.Start);
		}
	  /// <summary>
	  /// Registers that a level has started, with two progression levels.
	  /// </summary>
	  /// <param name="world"></param>   
	  /// <param name="stage"></param>
		public static void RegisterEventLevelStarted(string world, string stage)
		{
		  RegisterEventGameOverWithProgression(world, stage, ProgressionStatus.Start); 
		}
	  /// <summary>
	  /// Registers that a level has started, with three progression levels.
	  /// </summary>
	  /// <param name="world"></param>  
	  /// <param name="stage"></param>  
	  /// <param name="level"></param>
		public static void RegisterEventLevelStarted(string world, string stage, string level)
		{
		  RegisterEventGameOverWithProgression(world, stage, level, ProgressionStatus.Start);
		}
		/// <summary>
		/// Call to register a ended game overr with the gamés score.
		/// </summary>
		/// <param name="score">Score.</param>
		public static void RegisterEventGameOverWithScore(int score)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			// Always reported as Complete, under the progression name "Level". The Unity event is
			// also named "Level" and carries only the score.
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level", score);

			if (Analytics.enabled)
				Analytics.CustomEvent("Level", new Dictionary<string, object>
					{
						{ "score", score }
				   });
		}
		/// <summary>
		/// Call to register a ended game overr with the gamés score.
		/// </summary>
		/// <param name="score">Score.</param>
		public static void RegisterEventGameOverWithScore(int score, ProgressionStatus progression)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			// Statuses without a mapping reach GameAnalytics as Undefined. The Unity event
			// receives the original enum value.
			GameAnalytics.NewProgressionEvent(convertToGAProgressionStatus(progression), "Level", score);

			if (Analytics.enabled)
				Analytics.CustomEvent("Level", new Dictionary<string, object>
				{
					{ "score", score },
					{ "Progression", progression }
			   });
		}
		/// <summary>
		/// Call to register a ended game overr with the gamés score.
		/// </summary>
		/// <param name="score">Score.</param>
		public static void RegisterEventGameOverWithProgressionAndScore(string world, int score, ProgressionStatus progression)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			// All world, stage and level overloads share the Unity event name "Level_Progress".
			// Only the dictionary keys show how many parts were given.
			GameAnalytics.NewProgressionEvent(convertToGAProgressionStatus(progression), world, score);

			if (Analytics.enabled)
				Analytics.CustomEvent("Level_Progress", new Dictionary<string, object>
				{
					{ "world", world},
					{ "score", score },
					{ "Progression", progression }
			   });
		}
		/// <summary>
		/// Call to register a ended game overr with the gamés score.
		/// </summary>
		/// <param name="score">Score.</param>
		public static void RegisterEventGameOverWithProgressionAndScore(string world, string stage, int score, ProgressionStatus progression)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			GameAnalytics.NewProgressionEvent(convertToGAProgressionStatus(progression), world, stage, score);

			if (Analytics.enabled)
				Analytics.CustomEvent("Level_Progress", new Dictionary<string, object>
				{
					{ "world", world},
					{ "stage", stage},
					{ "score", score },
					{ "Progression", progression }
			   });
		}

		/// <summary>
		/// Call to register a ended game overr with the gamés score.
		/// </summary>
		/// <param name="score">Score.</param>
		public static void RegisterEventGameOverWithProgressionAndScore(string world, string stage, string level, int score, ProgressionStatus progression)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			GameAnalytics.NewProgressionEvent(convertToGAProgressionStatus(progression), world, stage, level, score);

			if (Analytics.enabled)
				Analytics.CustomEvent("Level_Progress", new Dictionary<string, object>
				{
					{ "world", world},
					{ "stage", stage},
					{ "level", level},
					{ "score", score },
					{ "Progression", progression }
			   });
		}

		/// <summary>
		/// Call to register a progression event.
		/// </summary>
		/// <param name="world">World.</param>
		public static void RegisterEventGameOverWithProgression(string world, ProgressionStatus progression)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			// This overload is also used by RegisterEventLevelStarted, so the Start events and
			// later progression events share the same Unity event name.
			GameAnalytics.NewProgressionEvent(convertToGAProgressionStatus(progression), world);

			if (Analytics.enabled)
				Analytics.CustomEvent("Level_Progress", new Dictionary<string, object>
				{
					{ "world", world},
					{ "Progression", progression }
			   });
		}
		/// <summary>
		/// Call to register a progression event.
		/// </summary>
		/// <param name="world">World.</param>
		public static void RegisterEventGameOverWithProgression(string world, string stage, ProgressionStatus progression)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			GameAnalytics.NewProgressionEvent(convertToGAProgressionStatus(progression), world, stage);

			if (Analytics.enabled)
				Analytics.CustomEvent("Level_Progress", new Dictionary<string, object>
				{
					{ "world", world},
					{ "stage", stage},
					{ "Progression", progression }
			   });
		}
		/// <summary>
		/// Call to register a progression event.
		/// </summary>
		/// <param name="world">World.</param>
		public static void RegisterEventGameOverWithProgression(string world, string stage, string level, ProgressionStatus progression)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			GameAnalytics.NewProgressionEvent(convertToGAProgressionStatus(progression), world, stage, level);

			if (Analytics.enabled)
				Analytics.CustomEvent("Level_Progress", new Dictionary<string, object>
				{
					{ "world", world},
					{ "stage", stage},
					{ "level", level},
					{ "Progression", progression }
			   });
		}

		/// <summary>
		/// Call to register a "Source" of some amount of coins looted during gameplay.
		/// </summary>
		public static void RegisterEventUserLootedCurrencyFromGame(int amount)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			// Coins enter the economy as a Source with item type "Looting". The item id "GamePlay"
			// is what separates this flow from "RewardVideo" and "RewardMechanism" below.
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coins", amount, "Looting", "GamePlay");

			if (Analytics.enabled)
				Analytics.CustomEvent("LootedCoins", new Dictionary<string, object>
					{
						{ "coins", amount }

				   });
		}

		/// <summary>
		/// Call to register a "Source" of some amount of coins obtained by a rewarded video.
		/// </summary>
		public static void RegisterEventUserLootedCurrencyFromRewardedVideo(int amount)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coins", amount, "Looting", "RewardVideo");

			if (Analytics.enabled)
				Analytics.CustomEvent("RewardVideoCoins", new Dictionary<string, object>
				{
					{ "coins", amount }

				});
		}
		/// <summary>
		/// Call to register a "Source" of some amount of coins obtained by a generic reward mechanism.
		/// </summary>
		public static void RegisterEventUserLootedCurrencyFromRewardedMechanism(int amount)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coins", amount, "Looting", "RewardMechanism");

			if (Analytics.enabled)
				Analytics.CustomEvent("RewardMechanismCoins", new Dictionary<string, object>
				{
					{ "coins", amount }

				});
		}

		/// <summary>
		/// Call to register a "Source" of some amount of coins obtained from an IAP transaction.
		/// </summary>
		public static void RegisterEventUserLootedCurrencyFromIAP(int amount, string iapItemName)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			// The item type "IAP" marks coins bought with real money. The IAP item name becomes
			// the item id, so each purchasable pack shows up separately.
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coins", amount, "IAP", iapItemName);

			if (Analytics.enabled)
				Analytics.CustomEvent("PurchasedCoins", new Dictionary<string, object>
				{
					{ "coins", amount },
					{ "IAP", iapItemName }

				});
		}
		/// <summary>
		/// Call to register a "Sink" of users currency in the shop.
		/// </summary>
		public static void RegisterEventUserSpentCurrencyInShop(int amount, string itemBought)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			// A Sink removes coins from the economy. The amount is passed as given, with no sign
			// change or range check here.
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coins", amount, "Shop", itemBought);

			if (Analytics.enabled)
				Analytics.CustomEvent("SpentCoins", new Dictionary<string, object>
				{
					{ "coins", amount },
					{ "item", itemBought }

				});
		}	

		/// <summary>
		/// Call to register a "Sink" of users currency within the game.
		/// </summary>
		public static void RegisterEventUserSpentCurrencyInGame(int amount, string itemBought)
		{
			if (!isInitialized)
			{
				Debug.LogError("AnalyticsController has not been initialized. Forgot to call AnalyticsController.Initialize()?");
				return;
			}

			// The item type "InGame" separates in-game spending from shop purchases, which use
			// "Shop" with the same Sink flow.
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coins", amount, "InGame", itemBought);

			if (Analytics.enabled)
				Analytics.CustomEvent("SpentCoinsInGame", new Dictionary<string, object>
				{
					{ "coins", amount },
					{ "item", itemBought }

				});
		}
		   
		/// <summary>
		/// Removing a handler that was never added has no effect. This runs correctly even when
		/// trackSceneLoading was false or Init never ran.
		/// </summary>
		void OnDisable()
		{
			SceneManager.activeSceneChanged -= NewSceneLoaded;
		}

		/// <summary>
		/// The flag is checked again on each change, so turning trackSceneLoading off at runtime
		/// stops screen events without unsubscribing.
		/// </summary>
		void NewSceneLoaded(Scene previousScene, Scene newScene)
		{
			//Tracks whenever the active scene changes, using the name of the new scene.
			if (trackSceneLoading)
				RegisterScreenViewEvent(newScene.name);
		}
		/// <summary>
		/// You can create your own scene view events using this function. In particular, you can target individual popups and other window actions with custom tracking.
		/// The event is sent as a design event prefixed with "NewSceneVisit:" and as a custom event named after the scene title.
		/// </summary>
		/// <param name="sceneTitle">Scene title.</param>
		public static void RegisterScreenViewEvent(string sceneTitle)
		{
			// This is the only Register method that skips the isInitialized check and catches
			// exceptions. It is called from scene-change callbacks, and any failure is logged as a
			// warning rather than thrown.
			try
			{
				// Loading a scene named "Menu" sends the design event "NewSceneVisit:Menu".
				GameAnalytics.NewDesignEvent("NewSceneVisit:" + sceneTitle);

				// On the Unity Analytics side, the event name is the scene title itself, with no
				// prefix.
				if (Analytics.enabled)
					Analytics.CustomEvent(sceneTitle);
			}
			catch (Exception e)
			{
				Debug.LogWarning ("Exception on RegisterScreenViewEvent:" + e);
			}
		}    
		#endregion
		#region HELPER FUNCTIONS
		/// <summary>
		/// Converts the progression status passed in to the progression status of the underlying analytics plugin.
		/// </summary>
		/// <returns>The GAP rogression status.</returns>
		/// <param name="status">Status.</param>
		static GAProgressionStatus convertToGAProgressionStatus(ProgressionStatus status)
		{
			// This maps the game's own ProgressionStatus onto the GameAnalytics enum. Any value
			// not listed falls through to Undefined.
			switch (status)
			{
				case ProgressionStatus.Start:
					return GAProgressionStatus.Start;
				case ProgressionStatus.Complete:
					return GAProgressionStatus.Complete;
				case ProgressionStatus.Fail:
					return GAProgressionStatus.Fail;
				default:
					return GAProgressionStatus.Undefined;
			}
		}
		#endregion
	}
}
