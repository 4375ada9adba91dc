// Plain stand-in for AudioController, the sound plug-in: there is no sound device, so it keeps the
// category volumes and what was played last for the host to read.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	public static Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
	public static string lastPlayed;
	public static float lastVolume;

	/// <summary>Kept across scene loads, as the controller of the first scene is.</summary>
	void Awake() { DontDestroyOnLoad(gameObject); }

	public static void SetCategoryVolume(string category, float volume) { categoryVolumes[category] = volume; }

	public static void PlayMusic(string name) { Play(name); }

	public static void Play(string name) { Play(name, new Vector3(), null, 1f, 0, 0); }

	public static void Play(string name, Vector3 position, Transform parent, float volume, float delay, float startTime)
	{
		lastPlayed = name;
		lastVolume = volume;
	}

	public static bool DoesInstanceExist() { return Object.FindObjectOfType(typeof(AudioController)) != null; }

	internal static void reset()
	{
		categoryVolumes.Clear();
		lastPlayed = null;
		lastVolume = 0;
	}
}
