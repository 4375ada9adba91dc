/*
 * Drives the in-level pause menu: it opens the main panel, opens and closes the sound and camera
 * settings panels, and hides everything on resume. Every change is animated through TweenManger,
 * and LevelUIManager input is switched off while a tween runs. The complete* methods switch input
 * back on, so each must run after its tween ends. The volume knobs are read from and written to
 * SoundManager, and the camera toggles drive ParkingManager's camera rig.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour 
{
	public GameObject mainPanel;
	public GameObject soundPanel;
	public GameObject camPanel;
	
	public UICustomKnob soundKnob;
	public UICustomKnob musicKnob;
	
	public UIToggle lockCam;
	public UIToggle lowCamView;
	public UIToggle topCamView;
	
	//UI States
	bool isCamLow = false;
	
	//Other states
	bool isSettingsEnabled = false;

	/// <summary>
	/// Settings always start closed, and both knobs are loaded from the current SoundManager
	/// volumes each time the menu opens.
	/// </summary>
	public void setActive()
	{
		gameObject.SetActive(true);
		soundPanel.SetActive(false);
		camPanel.SetActive(false);
		isSettingsEnabled = false;
		
		musicKnob.value = SoundManager.Instance.musicVolume;
		soundKnob.value = SoundManager.Instance.soundVolume;
		
		TweenManger.Instance.playForward("MainShow");
		
	}
	
	public void clickMenu()
	{
		TransitionManager.Instance.navigateToScene("LevelSelect", null);
	}
	
	public void clickSettings()
	{
		LevelUIManager.Instance.inputSetting(false);
		// When settings close, the flag flips to false before SettingsHide plays, so
		// completeSettingsHide restores input instead of hiding the main panel.
		isSettingsEnabled = !isSettingsEnabled;
		
		if(isSettingsEnabled)
		{
			soundPanel.SetActive(true);
			camPanel.SetActive(true);
			TweenManger.Instance.playForward("SettingsShow");
		}
		else
		{
			TweenManger.Instance.playForward("SettingsHide");
		}
	}
	
	public void completeSettingsShow()
	{
		LevelUIManager.Instance.inputSetting(true);
	}
	
	public void completeSettingsHide()
	{
		soundPanel.SetActive(false);
		camPanel.SetActive(false);
		
		// The flag is still true only when the hide came from clickResume, so the resume goes on
		// with MainHide and ends in completeResumeTween.
		if(isSettingsEnabled)
		{
			TweenManger.Instance.playForward("MainHide");
		}
		else
		{
			LevelUIManager.Instance.inputSetting(true);
		}
	}
	
	public void clickResume()
	{
		LevelUIManager.Instance.inputSetting(false);
		if(isSettingsEnabled)
		{
			TweenManger.Instance.playForward("SettingsHide");
		}
		else
		{
			TweenManger.Instance.playForward("MainHide");
		}
	}
	
	public void completeResumeTween()
	{
		LevelUIManager.Instance.inputSetting(true);
		// Handing control back to gameplay is left until the hide tween has finished.
		ParkingManager.Instance.currentState = ParkingManager.ParkingState.Game;
		gameObject.SetActive(false);
	}
	
	public void updateMusic(UICustomKnob knob)
	{
		SoundManager.Instance.musicVolume = knob.value;
	}
	
	public void updateSound(UICustomKnob knob)
	{
		SoundManager.Instance.soundVolume = knob.value;
	}
	
	public void lockCamClick()
	{
		// A checked lock toggle turns velocity following off, and an unchecked one turns it on.
		ParkingManager.Instance.cameraRig.followVelocity = !lockCam.value;
	}
	
	public void camLowClick()
	{
		// isCamLow makes each view tween play only when the camera actually switches, so checking
		// the active view again does nothing.
		if(lowCamView.value && !isCamLow)
		{
			LevelUIManager.Instance.inputSetting(false);
			TweenManger.Instance.playForward("CamLowView");
			isCamLow = true;
		}
	}
	
	public void camTopClick()
	{
		if(topCamView.value && isCamLow)
		{
			LevelUIManager.Instance.inputSetting(false);
			TweenManger.Instance.playForward("CamTopView");
			isCamLow = false;
		}
	}
	
	public void completeCamMove()
	{
		LevelUIManager.Instance.inputSetting(true);
	}
}
