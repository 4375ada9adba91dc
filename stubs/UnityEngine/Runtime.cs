// Stand-in for the Unity engine's runtime services: Time, Debug, Input, PlayerPrefs (one file under
// persistentDataPath), Application, Screen and SystemInfo (display and device stand-ins).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public enum KeyCode { Space = 32 }

	public static class Input
	{
		/// <summary>Set by the host; nothing is pressed by default.</summary>
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		/// <summary>
		/// An axis name the host has not set gives 0, unlike Unity, which throws for an axis that
		/// is not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	public static class PlayerPrefs
	{
		internal class Store { public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>(); public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>(); }

		internal static Store values;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store data
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
				return values;
			}
		}

		public static string GetString(string key) { string v; return data.strings.TryGetValue(key, out v) ? v : ""; }
		public static void SetString(string key, string value) { data.ints.Remove(key); data.strings[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { int v; return data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { data.strings.Remove(key); data.ints[key] = value; }
		public static bool HasKey(string key) { return data.strings.ContainsKey(key) || data.ints.ContainsKey(key); }
		public static void DeleteKey(string key) { data.strings.Remove(key); data.ints.Remove(key); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(data));
		}
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, IPhonePlayer, Android, LinuxPlayer }

	public enum SystemLanguage { English }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isWebPlayer { get { return platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "Assembly-CSharp");
		/// <summary>
		/// Always English, unlike Unity, which reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		/// <summary>There is no browser: the last link and script are kept for the host to read.</summary>
		public static string lastURL, lastExternalEval;

		public static AsyncOperation LoadLevelAsync(string name) { return Host.loadAsync(name); }

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			lastURL = url;
		}

		public static void ExternalEval(string script)
		{
			Console.WriteLine("ExternalEval: " + script);
			lastExternalEval = script;
		}
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static float dpi = 96;
		/// <summary>
		/// The same size as the window, unlike Unity, where currentResolution is the display's and
		/// can differ from Screen.width and height.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public enum NPOTSupport { None, Restricted, Full }

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); } }
		public static string deviceModel { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		/// <summary>
		/// These graphics and sensor members give fixed values for no GPU and no sensors, whatever
		/// the machine has, unlike Unity, which reads them from the device.
		/// </summary>
		public static int graphicsMemorySize { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0"; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int graphicsPixelFillrate { get { return 0; } }
		public static int maxTextureSize { get { return 0; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsInstancing { get { return false; } }
		public static NPOTSupport npotSupport { get { return NPOTSupport.None; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static int supportedRenderTargetCount { get { return 0; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsVibration { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
	}
}
