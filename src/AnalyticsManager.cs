/*
 * Sends usage data to Google Universal Analytics through the GoogleUniversalAnalytics instance
 * kept in the static gua field. Start loads or builds a lasting client ID, picks a tracking ID
 * from the GameManager game type, sets up gua with an optional offline cache file and applies the
 * stored opt-out. It then sends a screen view, a preloader screen hit and a session event, plus a
 * one-time batch of device details. Later scene loads, changeScreen and sendEventHit send more
 * hits, and the static helpers do nothing until Start has set gua.
 */
using UnityEngine;

public class AnalyticsManager : CustomUnitySingletonPersistent<AnalyticsManager>
{

	//For more information see https://developers.google.com/analytics/devguides/collection/protocol/v1/parameters


	//To change all settings by using the inspector here
	private string getTrackingId {
		get {
			// A game type not listed here falls through and gives null as the tracking ID.
			switch(CustomUnitySingletonPersistent<GameManager>.Instance.gameType) {
			case GameManager.GameType.test: return testTrackingID;
			case GameManager.GameType.mobile: return mobileTrackingID;
			case GameManager.GameType.web: return webTrackingID;
			}
			return null;
		}
	}
	public string testTrackingID = "UA-00000000-1";
	public string mobileTrackingID = "UA-00000000-2";
	public string webTrackingID = "UA-00000000-3";
	public string appVersion = "0.0.1";

	private string newLevelAnalyticsEventPrefix = "screen-";

	private bool useHTTPS = false;

	public bool useOfflineCache = true;
	/// <summary>
	/// Starts empty, so the first OnLevelWasLoaded call always sends a hit.
	/// </summary>
	private string sceneName = string.Empty;
    public static GoogleUniversalAnalytics gua = null;

    private string offlineCacheFileName = "GUA-offline-queue.dat";


    /// <summary>
    /// The stored int is 1 when the user has opted out and 0 otherwise.
    /// </summary>
    private const string disableAnalyticsByUserOptOutPrefKey = "GoogleUniversalAnalytics_optOut";

    private int getPOSIXTime()
    {
        // Whole seconds since the Unix epoch in UTC, truncated to int.
        return (int) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
    }


    /// <summary>
    /// Updates the live instance if there is one and also saves the choice, so Start applies it on
    /// the next launch.
    /// </summary>
    public static void setPlayerPref_disableAnalyticsByUserOptOut(bool analyticsDisabled)
    {
        if (gua != null)
        {
            gua.analyticsDisabled = analyticsDisabled;
        }
        PlayerPrefs.SetInt(disableAnalyticsByUserOptOutPrefKey, analyticsDisabled ? 1 : 0);
        PlayerPrefs.Save();
    }


void Start () {

		// Unique Client ID (CID) for this device user.

		// https://developers.google.com/analytics/devguides/collection/protocol/v1/parameters#cid
		// https://developers.google.com/analytics/devguides/collection/protocol/v1/devguide#clientid
		// Value should be a random GUID (UUID v4) "Client ID" reused every time this specific device interacts with your app.
		// (Update) Google API docs now states: This anonymous identifier should not itself be personally identifiable.
		string clientId = string.Empty;
		if (PlayerPrefs.HasKey("GoogleUniversalAnalytics_clientID")) {
			clientId = PlayerPrefs.GetString("GoogleUniversalAnalytics_clientID");
		}
		
		// A new ID is made when none is stored or the stored one is shorter than 8 characters.
		if ((clientId.Length < 8) || !(PlayerPrefs.HasKey("GoogleUniversalAnalytics_clientID"))) {

			// Make a mixed random clientId
			char[] aChars = (Random.Range(0, int.MaxValue).ToString("x8") + SystemInfo.deviceUniqueIdentifier).ToCharArray();
			// The hex format pads the random number to at least 8 digits, so the char array always
			// has 8 or more entries. Each of the first 8 positions is then swapped with a random
			// position anywhere in the array.
			for (int i = 0; i < 8; i++) {
				char aChar = aChars[i];
				int swapIdx = Random.Range(0, aChars.Length);
				aChars[i] = aChars[swapIdx];
				aChars[swapIdx] = aChar;
			}
			clientId = new string(aChars);

			// Saved so the same ID is reused on every later launch.
			PlayerPrefs.SetString("GoogleUniversalAnalytics_clientID", clientId);
			PlayerPrefs.Save();
		}
		
		//offline cache (if offline - work-around that stores data offline and tries to send it once the application is started again)
        string offlineCacheFullFileName = string.Empty;
		// The path stays empty when caching is off or no file name is set.
		if (useOfflineCache && (offlineCacheFileName != null) && (offlineCacheFileName.Length > 0)) {
            offlineCacheFullFileName = Application.persistentDataPath + '/' + offlineCacheFileName;
		}

        // use singleton
        if (AnalyticsManager.gua == null)
        {
            // An existing instance is reused, but initialize still runs on every Start.
            AnalyticsManager.gua = GoogleUniversalAnalytics.Instance;
        }
		gua.initialize(this, getTrackingId, clientId, CustomUnitySingletonPersistent<GameManager>.Instance.bundleId, appVersion, useHTTPS, offlineCacheFullFileName);


        // The saved opt-out is applied only when the key exists, and any nonzero value means
        // disabled.
        if (PlayerPrefs.HasKey(disableAnalyticsByUserOptOutPrefKey))
        {
            gua.analyticsDisabled = (PlayerPrefs.GetInt(disableAnalyticsByUserOptOutPrefKey, 0) == 0 ? false : true);
        }

        //sending a one off hit that the app has loaded and which screen it is on
        if ((gua != null) && !(gua.analyticsDisabled))
        {
            gua.beginHit(GoogleUniversalAnalytics.HitType.Screenview);

            gua.addScreenResolution(Screen.currentResolution.width, Screen.currentResolution.height);
            gua.addUserLanguage(Application.systemLanguage.ToString());

            // The screen name is the prefix plus the loaded scene name, for example "screen-Menu".
            gua.addScreenName(newLevelAnalyticsEventPrefix + Application.loadedLevelName);
            //sending
            gua.sendHit();

            gua.sendAppScreenHit(newLevelAnalyticsEventPrefix + "Preloader");
            gua.sendEventHit("StartSession", "StartSession");

            // Runs even with no internet as long as the offline cache is on.
            if (useOfflineCache || gua.internetReachable)
            {
                //only send these log entries once per first time the app is launched to save internet data

                if (!PlayerPrefs.HasKey("GoogleUniversalAnalytics_SystemInfo_since_v001"))
                {
                    gua.sendEventHit("SystemInfo_since_v001", "ScreenDPI", ((int) Screen.dpi).ToString(), (int) Screen.dpi);
                    gua.sendEventHit("SystemInfo_since_v001", "ScreenResolution", string.Empty + Screen.currentResolution.width + "x" + Screen.currentResolution.height);
                    gua.sendEventHit("SystemInfo_since_v001", "ViewportSize", string.Empty + Screen.width + "x" + Screen.height);
                    gua.sendEventHit("SystemInfo_since_v001", "operatingSystem", SystemInfo.operatingSystem);
                    gua.sendEventHit("SystemInfo_since_v001", "processorType", SystemInfo.processorType);
                    gua.sendEventHit("SystemInfo_since_v001", "processorCount", SystemInfo.processorCount.ToString(), SystemInfo.processorCount);
                    // The label is rounded down to a multiple of 128 MB while the event value
                    // keeps the raw size; for example 3900 gives the label 3840.
                    gua.sendEventHit("SystemInfo_since_v001", "systemMemorySize", ((128 * (SystemInfo.systemMemorySize / 128))).ToString(), SystemInfo.systemMemorySize);
                    // The label is rounded down to a multiple of 16, and the raw value is sent as
                    // the event value.
                    gua.sendEventHit("SystemInfo_since_v001", "graphicsMemorySize", ((16 * (SystemInfo.graphicsMemorySize / 16))).ToString(), SystemInfo.graphicsMemorySize);
                    gua.sendEventHit("SystemInfo_since_v001", "graphicsDeviceName", SystemInfo.graphicsDeviceName);
                    gua.sendEventHit("SystemInfo_since_v001", "graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor);
                    gua.sendEventHit("SystemInfo_since_v001", "graphicsDeviceID", SystemInfo.graphicsDeviceID.ToString(), SystemInfo.graphicsDeviceID);
                    gua.sendEventHit("SystemInfo_since_v001", "graphicsDeviceVendorID", SystemInfo.graphicsDeviceVendorID.ToString(), SystemInfo.graphicsDeviceVendorID);
                    gua.sendEventHit("SystemInfo_since_v001", "graphicsDeviceVersion", SystemInfo.graphicsDeviceVersion);
                    gua.sendEventHit("SystemInfo_since_v001", "graphicsShaderLevel", SystemInfo.graphicsShaderLevel.ToString(), SystemInfo.graphicsShaderLevel);
                    // Picks a rounding step for the fill rate. The checks get stricter in turn and
                    // each overrides the one before, so the smallest matching threshold wins.
                    int gpFRResolution = 5000;
                    {
                        if (SystemInfo.graphicsPixelFillrate < 40000)
                        {
                            gpFRResolution = 2000;
                        }
                        if (SystemInfo.graphicsPixelFillrate < 10000)
                        {
                            gpFRResolution = 1000;
                        }
                        if (SystemInfo.graphicsPixelFillrate < 4000)
                        {
                            gpFRResolution = 500;
                        }
                        if (SystemInfo.graphicsPixelFillrate < 1300)
                        {
                            gpFRResolution = 100;
                        }
                        if (SystemInfo.graphicsPixelFillrate < 200)
                        {
                            gpFRResolution = 20;
                        }
                        if (SystemInfo.graphicsPixelFillrate < 100)
                        {
                            gpFRResolution = 10;
                        }
                    }
                    // For example, a fill rate of 3700 is under 4000 but not under 1300, so the
                    // step is 500 and the label is 500 * 7 = 3500.
                    gua.sendEventHit("SystemInfo_since_v001", "graphicsPixelFillrate", ((gpFRResolution * (SystemInfo.graphicsPixelFillrate / gpFRResolution))).ToString(), SystemInfo.graphicsPixelFillrate);
                    gua.sendEventHit("SystemInfo_since_v001", "deviceType", SystemInfo.deviceType.ToString());
                    // The label is rounded down to a multiple of 512.
                    gua.sendEventHit("SystemInfo_since_v001", "maxTextureSize", ((512 * (SystemInfo.maxTextureSize / 512))).ToString(), SystemInfo.maxTextureSize);

                    // Boolean features are sent as a "yes"/"no" label with a matching 1/0 event
                    // value.
                    gua.sendEventHit("SystemInfo_since_v001", "supports3DTextures", (SystemInfo.supports3DTextures ? "yes" : "no"), (SystemInfo.supports3DTextures ? 1 : 0));
                    gua.sendEventHit("SystemInfo_since_v001", "supportsComputeShaders", (SystemInfo.supportsComputeShaders ? "yes" : "no"), (SystemInfo.supportsComputeShaders ? 1 : 0));
                    gua.sendEventHit("SystemInfo_since_v001", "supportsInstancing", (SystemInfo.supportsInstancing ? "yes" : "no"), (SystemInfo.supportsInstancing ? 1 : 0));
                    gua.sendEventHit("SystemInfo_since_v001", "npotSupport", SystemInfo.npotSupport.ToString());
                    gua.sendEventHit("SystemInfo_since_v001", "supportsShadows", (SystemInfo.supportsShadows ? "yes" : "no"), (SystemInfo.supportsShadows ? 1 : 0));
                    gua.sendEventHit("SystemInfo_since_v001", "supportsRenderTextures", (SystemInfo.supportsRenderTextures ? "yes" : "no"), (SystemInfo.supportsRenderTextures ? 1 : 0));
                    gua.sendEventHit("SystemInfo_since_v001", "supportedRenderTargetCount", SystemInfo.supportedRenderTargetCount.ToString(), SystemInfo.supportedRenderTargetCount);

                    gua.sendEventHit("SystemInfo_since_v001", "deviceModel", SystemInfo.deviceModel);

                    gua.sendEventHit("SystemInfo_since_v001", "supportsAccelerometer", (SystemInfo.supportsAccelerometer ? "yes" : "no"), (SystemInfo.supportsAccelerometer ? 1 : 0));
                    gua.sendEventHit("SystemInfo_since_v001", "supportsGyroscope", (SystemInfo.supportsGyroscope ? "yes" : "no"), (SystemInfo.supportsGyroscope ? 1 : 0));
                    gua.sendEventHit("SystemInfo_since_v001", "supportsLocationService", (SystemInfo.supportsLocationService ? "yes" : "no"), (SystemInfo.supportsLocationService ? 1 : 0));
                    gua.sendEventHit("SystemInfo_since_v001", "supportsVibration", (SystemInfo.supportsVibration ? "yes" : "no"), (SystemInfo.supportsVibration ? 1 : 0));
                    gua.sendEventHit("SystemInfo_since_v001", "supportsImageEffects", (SystemInfo.supportsImageEffects ? "yes" : "no"), (SystemInfo.supportsImageEffects ? 1 : 0));

                    // The value stored is the send time, but only the key's presence is checked.
                    PlayerPrefs.SetInt("GoogleUniversalAnalytics_SystemInfo_since_v001", getPOSIXTime());
                    PlayerPrefs.Save();
                }
            }
        }
        
        

	}
	
	void OnLevelWasLoaded(int level) {
		// A hit is sent only when the scene name changes, so reloading the same scene sends
		// nothing.
		if (!(sceneName.Equals(Application.loadedLevelName))) {
			sceneName = Application.loadedLevelName;
			
			//register new level loaded
			GoogleUniversalAnalytics.Instance.sendAppScreenHit(newLevelAnalyticsEventPrefix + sceneName);
			
		}
	}

    void OnDisable()
    {
    }

    //Use this to track which part of a screen or which screen that got the most attention and how the user navigates between them
    public static void changeScreen(string newScreenName)
    {
        // Calls made before Start has set gua are dropped, as in sendEventHit.
        if (gua != null)
        {
            // Sends one screen-view hit under the given name.
            gua.sendAppScreenHit( newScreenName );
        }
    }

    //Use this to track events that can happen in-game or on screen
    public static void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
    {
        // Calls made before Start has set gua are dropped.
        if (gua != null)
        {
            gua.sendEventHit(eventCategory, eventAction, eventLabel, eventValue);
        }
    }
    //Use this to track when the user purcases something within the app
    public void sendTransaction(string itemCategory, string itemCode, string itemName, int itemQuantity = 1, int tier = 0, double itemPrice = 0.99, double tax = 0.29)
    {
        // The currency is fixed and does not depend on the caller.
        string currency = "EUR";
        // The ID is the client ID followed by a random number from 0 to 999999999.
        string transactionId = gua.clientID + Random.Range(0, 1000000000);

        // The totals scale with quantity; for example 2 items at 0.99 with tax 0.29 give revenue
        // 1.98 and tax 0.58.
        double revenue = itemQuantity * itemPrice;
        double taxValue = itemQuantity * tax;

        // Shipping is always sent as zero, and the item hit uses the same transaction ID so the
        // two hits stay linked.
        gua.sendTransactionHit(transactionId, "Game Purchase", revenue, 0.0f, taxValue, currency);
        gua.sendItemHit(transactionId, itemName, itemPrice, itemQuantity, itemCode, itemCategory, currency);
    }
}
