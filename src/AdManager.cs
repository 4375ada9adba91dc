/*
 * Shows fullscreen interstitial ads through GoogleMobileAd and holds back a show request until an
 * ad has loaded. Start sets up the plugin with the platform unit IDs, asks for a first ad and
 * subscribes the callbacks. The loaded callback marks the ad ready and plays any held request. The
 * close callback clears readiness and loads the next ad. ShowInterstitialAd first checks the saved
 * allowAds flag, so requests made while ads are off are dropped, not held.
 */
using UnityEngine;
using System;

public class AdManager : CustomUnitySingletonPersistent<AdManager>
{
    #region VARS

    public string AndroidInterstitialUnityId;
    public string IOSInterstitialUnityId;

    #endregion

    #region PRIVATE VARS

    /// <summary>
    /// Set only by the loaded callback and cleared on close, so it is true only while an unshown ad
    /// is loaded.
    /// </summary>
    bool IsInterstisialsAdReady = false;
    /// <summary>
    /// Set when a show was asked for before an ad was ready.
    /// </summary>
    bool DealyedInterstisialsAd = false;

    #endregion

    #region CALLBACKS

    void OnInterstisialsLoaded()
    {
        IsInterstisialsAdReady = true;

        if (DealyedInterstisialsAd)
        {
            GoogleMobileAd.ShowInterstitialAd();
        }

        // Cleared after every load, so one held request plays at most once.
        DealyedInterstisialsAd = false;
    }

    void OnInterstisialsOpen()
    {

    }

    void OnInterstisialsClose()
    {
        IsInterstisialsAdReady = false;
        GoogleMobileAd.LoadInterstitialAd();
    }

    #endregion

    #region UNITY SYSTEM

    void Start()
    {
        if (GoogleMobileAd.IsInited)
        {
            // Every platform except the iPhone player uses the Android ID.
            string currentUnityAdId = AndroidInterstitialUnityId;

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                currentUnityAdId = IOSInterstitialUnityId;
            }

            // The plugin is re-targeted only when its current ID differs from this platform's ID.
            if (!GoogleMobileAd.InterstisialUnitId.Equals(currentUnityAdId))
            {
               GoogleMobileAd.SetInterstisialsUnitID(AndroidInterstitialUnityId, IOSInterstitialUnityId);
            } 
        }
        else
        {
            GoogleMobileAd.Init(AndroidInterstitialUnityId, IOSInterstitialUnityId);
        }

        /*set global settings for all ads*/
        GoogleMobileAd.SetGender(GoogleGender.Male);

        GoogleMobileAd.LoadInterstitialAd();//load fullscreen interstirtial ad on start of the game

        GoogleMobileAd.controller.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
        GoogleMobileAd.controller.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
        GoogleMobileAd.controller.addEventListener("on_interstitial_ad_closed", OnInterstisialsClose);
    }

    

#endregion

    #region PUBLIC API

    public void ShowInterstitialAd()
    {
        if (CustomSingleton<DataManager>.Instance.persistentObject.allowAds)
        {
            if (IsInterstisialsAdReady)
            {
                GoogleMobileAd.ShowInterstitialAd();
            }
            else
            {
                DealyedInterstisialsAd = true;
            }
        }
    }
#endregion
}
