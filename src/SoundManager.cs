/*
 * Persistent singleton that applies the stored music and sound volumes to AudioController
 * categories and starts the opening music. Both volumes live in DataManager's persistent object.
 * Setting either property stores the value, applies it to its category and saves progress at once.
 */
using UnityEngine;

public class SoundManager : CustomUnitySingletonPersistent<SoundManager>{	
	public string startMusicName = "AmbianceMusic1";
	public string musicCategoryName = "Music";
	public string soundCategoryName = "Sound";
	
	public float musicVolume
    {
        get 
		{
			return CustomSingleton<DataManager>.Instance.persistentObject.musicVolume; 
		}
        set 
		{
			CustomSingleton<DataManager>.Instance.persistentObject.musicVolume = value;
		    AudioController.SetCategoryVolume(musicCategoryName, value);
			CustomSingleton<DataManager>.Instance.saveProgress(true);
		}
    }
	
	public float soundVolume
    {
        get 
		{
			return CustomSingleton<DataManager>.Instance.persistentObject.soundVolume; 
		}
        set 
		{
			CustomSingleton<DataManager>.Instance.persistentObject.soundVolume = value;
		    AudioController.SetCategoryVolume(soundCategoryName, value);
			CustomSingleton<DataManager>.Instance.saveProgress(true);
		}
    }
		
	void Start () {
		// Saved volumes are applied before PlayMusic, so the music starts at the stored level.
		AudioController.SetCategoryVolume(musicCategoryName, CustomSingleton<DataManager>.Instance.persistentObject.musicVolume);
		AudioController.SetCategoryVolume(soundCategoryName, CustomSingleton<DataManager>.Instance.persistentObject.soundVolume);

		AudioController.PlayMusic(startMusicName);	
	}
}
