// Small working replacement for the GoogleUniversalAnalytics client: hits are built as Measurement
// Protocol payloads; with no network here each one is appended to the offline cache file.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GoogleUniversalAnalytics
{
	public enum HitType { Pageview, Screenview, Event, Transaction, Item }

	public static readonly GoogleUniversalAnalytics Instance = new GoogleUniversalAnalytics();

	public string clientID;
	public bool analyticsDisabled;
	/// <summary>
	/// Fixed at false in this stub; the real client reports whether the network can be reached.
	/// </summary>
	public bool internetReachable { get { return false; } }
	string trackingID, appName, appVersion, offlineCacheFile = "";
	List<string> hit = new List<string>();

	/// <summary>
	/// owner and useHTTPS are ignored in this stub; the real client picks its endpoint's scheme by
	/// useHTTPS.
	/// </summary>
	public void initialize(MonoBehaviour owner, string trackingID, string clientID, string appName, string appVersion, bool useHTTPS, string offlineCacheFile)
	{
		this.trackingID = trackingID;
		this.clientID = clientID;
		this.appName = appName;
		this.appVersion = appVersion;
		this.offlineCacheFile = offlineCacheFile;
		analyticsDisabled = false;
	}

	internal void reset() { initialize(null, null, null, null, null, false, ""); }

	public void beginHit(HitType type)
	{
		hit.Clear();
		add("v", "1");
		add("tid", trackingID);
		add("cid", clientID);
		add("t", type.ToString().ToLowerInvariant());
		add("an", appName);
		add("av", appVersion);
	}

	void add(string key, string value)
	{
		if (value != null) hit.Add(key + "=" + Uri.EscapeDataString(value));
	}

	void add(string key, double value) { add(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

	public void addScreenResolution(int width, int height) { add("sr", width + "x" + height); }

	public void addUserLanguage(string language) { add("ul", language); }

	public void addScreenName(string name) { add("cd", name); }

	public void sendHit()
	{
		if (analyticsDisabled || string.IsNullOrEmpty(offlineCacheFile)) return;
		File.AppendAllText(offlineCacheFile, string.Join("&", hit) + "\n");
	}

	public void sendAppScreenHit(string screenName)
	{
		beginHit(HitType.Screenview);
		addScreenName(screenName);
		sendHit();
	}

	public void sendEventHit(string category, string action, string label = null, int value = -1)
	{
		beginHit(HitType.Event);
		add("ec", category);
		add("ea", action);
		add("el", label);
		if (value != -1) add("ev", value.ToString());
		sendHit();
	}

	public void sendTransactionHit(string id, string affiliation, double revenue, double shipping, double tax, string currency)
	{
		beginHit(HitType.Transaction);
		add("ti", id);
		add("ta", affiliation);
		add("tr", revenue);
		add("ts", shipping);
		add("tt", tax);
		add("cu", currency);
		sendHit();
	}

	public void sendItemHit(string id, string name, double price, int quantity, string code, string category, string currency)
	{
		beginHit(HitType.Item);
		add("ti", id);
		add("in", name);
		add("ip", price);
		add("iq", quantity.ToString());
		add("ic", code);
		add("iv", category);
		add("cu", currency);
		sendHit();
	}
}
