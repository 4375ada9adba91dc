// Plain stand-in for GoogleMobileAd, the ad service: no ad is fetched or drawn. A load completes on
// a later frame; a show is printed and counted for the host to read.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoogleGender { Unknown, Male, Female }

public class AdEventDispatcher
{
	Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

	public void addEventListener(string eventName, Action handler)
	{
		if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Action>();
		listeners[eventName].Add(handler);
	}

	internal void dispatch(string eventName)
	{
		if (listeners.ContainsKey(eventName))
			foreach (Action handler in listeners[eventName].ToArray()) handler();
	}
}

public static class GoogleMobileAd
{
	public static AdEventDispatcher controller = new AdEventDispatcher();
	public static bool IsInited { get; private set; }
	public static int interstitialsShown;
	static string androidUnitId, iosUnitId;
	static bool loading;

	public static string InterstisialUnitId { get { return Application.platform == RuntimePlatform.IPhonePlayer ? iosUnitId : androidUnitId; } }

	public static void Init(string androidId, string iosId)
	{
		IsInited = true;
		SetInterstisialsUnitID(androidId, iosId);
	}

	public static void SetInterstisialsUnitID(string androidId, string iosId)
	{
		androidUnitId = androidId;
		iosUnitId = iosId;
	}

	public static void SetGender(GoogleGender gender) { }

	public static void LoadInterstitialAd() { loading = true; }

	public static void ShowInterstitialAd()
	{
		interstitialsShown++;
		Console.WriteLine("Interstitial ad shown: " + InterstisialUnitId);
		// Opened and closed fire at once with nothing shown; the real plugin reports closed only
		// after the player dismisses the ad.
		controller.dispatch("on_interstitial_ad_opened");
		controller.dispatch("on_interstitial_ad_closed");
	}

	internal static void deliver()
	{
		if (loading)
		{
			loading = false;
			controller.dispatch("on_interstitial_ad_loaded");
		}
	}

	internal static void reset()
	{
		controller = new AdEventDispatcher();
		IsInited = loading = false;
		interstitialsShown = 0;
		androidUnitId = iosUnitId = null;
	}
}
