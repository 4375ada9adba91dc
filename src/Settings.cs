/*
 * Binds the options screen to global settings: the knobs start at SoundManager's volumes and write
 * back on change. The analytics checkbox shows and sets the opt-out, and the reset buttons call
 * DataManager and Unibiller.
 */
using UnityEngine;

public class Settings : MonoBehaviour 
{
	public UICustomKnob soundSlider;
	public UICustomKnob musicSlider;
	
	public UIToggle analyticsCheck;
	// Use this for initialization
	void Start () 
	{
		musicSlider.value = SoundManager.Instance.musicVolume;
		soundSlider.value = SoundManager.Instance.soundVolume;
		
		// Without an analytics tracker, the checkbox keeps the value it has in the scene.
		if(AnalyticsManager.gua != null)
			analyticsCheck.value = !AnalyticsManager.gua.analyticsDisabled;
	}
	
	//UI clicks
		
	public void updateMusic(UICustomKnob knob)
	{
		SoundManager.Instance.musicVolume = knob.value;
	}
	
	public void updateSound(UICustomKnob knob)
	{
		SoundManager.Instance.soundVolume = knob.value;
	}
	
	public void resetProgress()
	{
		DataManager.Instance.resetProgress();
	}
	
	public void resetTransactions()
	{
		Unibiller.restoreTransactions();
	}
	
	public void disableAnalytics()
	{
		// A checked box means analytics is on, so the opt-out flag receives the inverse.
		AnalyticsManager.setPlayerPref_disableAnalyticsByUserOptOut(!analyticsCheck.value);
	}
}
