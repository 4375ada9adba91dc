/*
 * Checks the in-level pause panel and the Settings scene: volume knobs, the UI input lock while
 * panels tween, camera options, resuming and leaving, progress and purchase resets, and the
 * analytics opt-out. input reads whether LevelUICamera is enabled, which the tests treat as touch
 * input being on. playing skips the intro and calls startFlagComplete directly, so the tutorial
 * never has to be closed.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest {

	static PausePanel pause { get { return Scenes.get<PausePanel>("PausePanel"); } }
	static Settings settings { get { return Scenes.get<Settings>("Settings"); } }
	static bool input { get { return Scenes.get<UICamera>("LevelUICamera").enabled; } }
	static bool shown(string name) { return Scenes.get(name).activeInHierarchy; }

	static void playing() {
		bootInto("Map_1_1");
		LevelUIManager.Instance.skipIntro();
		LevelUIManager.Instance.startFlagComplete();
	}

	/// <summary>Grabs the knob on its right and drags a quarter turn clockwise.</summary>
	static void dragQuarterTurn(UICustomKnob knob) {
		// Moving the touch from 100 right of the knob's centre to 100 below it within one frame is
		// a quarter turn, which the tests read as 0.25 from zero.
		Vector3 centre = knob.knobSprite.transform.position;
		UICamera.currentTouch = new UICamera.MouseOrTouch { pos = new Vector2(centre.x + 100, centre.y) };
		knob.gameObject.SendMessage("OnPress", true);
		UICamera.currentTouch.pos = new Vector2(centre.x, centre.y - 100);
		run(0.1f);
		knob.gameObject.SendMessage("OnPress", false);
	}

	[Fact]
	public void pauseOpensOnlyInTheGameStateWithTheVolumesOnItsKnobs() {
		bootInto("Map_1_1", () => { SoundManager.Instance.musicVolume = 0.25f; SoundManager.Instance.soundVolume = 0.5f; });
		// Pausing before the Game state does nothing. In Game, the panel opens on PauseMain with
		// the knobs at the current volumes and only the first tweener, group 1, running.
		LevelUIManager.Instance.pauseClick();
		Assert.False(shown("PausePanel"));
		LevelUIManager.Instance.skipIntro();
		LevelUIManager.Instance.startFlagComplete();
		LevelUIManager.Instance.pauseClick();
		Assert.Equal(ParkingManager.ParkingState.Pause, ParkingManager.Instance.currentState);
		Assert.True(shown("PauseMain"));
		Assert.False(shown("SoundPanel") || shown("CamPanel"));
		Assert.Equal(0.25f, pause.musicKnob.value, 3);
		Assert.Equal(0.5f, pause.soundKnob.value, 3);
		Assert.Equal(1, Scenes.get("PauseMain").GetComponents<UITweener>()[0].tweenGroup);
		Assert.True(Scenes.get("PauseMain").GetComponents<UITweener>()[0].enabled);
		Assert.False(Scenes.get("PauseMain").GetComponents<UITweener>()[1].enabled);
	}

	[Fact]
	public void settingsOpenAndCloseWithInputOffUntilTheirTweenEnds() {
		playing();
		SoundManager.Instance.musicVolume = 0;
		LevelUIManager.Instance.pauseClick();
		pause.clickSettings();
		// Input stays off until the settings tween ends, within 0.4 s.
		Assert.False(input);
		Assert.True(shown("SoundPanel") && shown("CamPanel"));
		run(0.4f);
		Assert.True(input);

		// Music starts at zero, so a quarter turn sets it to 0.25 in the audio category, the knob
		// bar and the saved progress at once.
		dragQuarterTurn(pause.musicKnob);
		Assert.Equal(0.25f, AudioController.categoryVolumes["Music"], 3);
		Assert.Equal(0.25f, Scenes.get<UISprite>("PauseMusicKnobBar").fillAmount, 3);
		Assert.Contains("\"musicVolume\":0.25", PlayerPrefs.GetString("persistantDataTag"));

		pause.clickSettings();
		Assert.False(input);
		run(0.4f);
		Assert.True(input);
		Assert.False(shown("SoundPanel") || shown("CamPanel"));
		Assert.True(shown("PauseMain"));
	}

	[Fact]
	public void cameraButtonsSetTheRigAndSwitchTheViewOnce() {
		playing();
		LevelUIManager.Instance.pauseClick();
		// Turning lockCam on switches followVelocity off, and turning it off switches it back on.
		pause.lockCam.value = true;
		pause.lockCamClick();
		Assert.False(ParkingManager.Instance.cameraRig.followVelocity);
		pause.lockCam.value = false;
		pause.lockCamClick();
		Assert.True(ParkingManager.Instance.cameraRig.followVelocity);

		UITweener[] views = Scenes.get("CameraPivot").GetComponents<UITweener>();
		// Choosing the low view runs the first pivot tween with input off until it ends; choosing
		// it again starts nothing, so input stays on.
		pause.lowCamView.value = true;
		pause.camLowClick();
		Assert.False(input);
		Assert.True(views[0].enabled);
		run(0.4f);
		Assert.True(input);
		pause.camLowClick();
		Assert.True(input);
		pause.camTopClick();
		Assert.True(views[1].enabled);
		run(0.4f);
		Assert.True(input);
	}

	[Fact]
	public void resumeHidesTheSettingsThenThePanelAndMenuLeaves() {
		playing();
		LevelUIManager.Instance.pauseClick();
		pause.clickSettings();
		run(0.4f);
		// Resume hides the settings first and the panel 0.4 s later, then hands back input and the
		// Game state.
		pause.clickResume();
		run(0.4f);
		Assert.False(shown("SoundPanel"));
		Assert.True(shown("PausePanel"));
		run(0.4f);
		Assert.False(shown("PausePanel"));
		Assert.True(input);
		Assert.Equal(ParkingManager.ParkingState.Game, ParkingManager.Instance.currentState);
		LevelUIManager.Instance.pauseClick();
		pause.clickMenu();
		run(3.5f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void settingsSceneShowsAndSetsTheVolumes() {
		bootInto("Settings", () => SoundManager.Instance.musicVolume = 0.5f);
		run(0.1f);
		Assert.Equal(0.5f, settings.musicSlider.value, 3);
		Assert.Equal(1f, settings.soundSlider.value, 3);
		// The slider is set to zero first, so the quarter turn gives 0.25 in both SoundManager and
		// the audio category.
		settings.soundSlider.value = 0;
		dragQuarterTurn(settings.soundSlider);
		Assert.Equal(0.25f, SoundManager.Instance.soundVolume, 3);
		Assert.Equal(0.25f, AudioController.categoryVolumes["Sound"], 3);
	}

	[Fact]
	public void resetProgressClearsTheLevelsOnly() {
		bootInto("Settings", () => {
			progress.activeLevels[0][0] = 2;
			DataManager.Instance.buyNewCar(1);
			progress.allowAds = false;
			SoundManager.Instance.musicVolume = 0.3f;
		});
		// Only the ten level entries go back to zero; owned cars, ads and volume are kept.
		settings.resetProgress();
		Host.Clear();
		Application.persistentDataPath = dataPath;
		Assert.Equal(new int[10], progress.activeLevels[0]);
		Assert.Equal(new[] { true, true }, progress.boughtCars);
		Assert.False(progress.allowAds);
		Assert.Equal(0.3f, progress.musicVolume);
	}

	[Fact]
	public void resetTransactionsAppliesWhatIsOwned() {
		bootInto("Settings", () => progress.allowAds = false);
		// With nothing bought, the reset allows ads again and leaves car 0 as the only owned car.
		settings.resetTransactions();
		Assert.True(progress.allowAds);
		Assert.Equal(new[] { true }, progress.boughtCars);
	}

	[Fact]
	public void analyticsOptOutStopsHitsAndHoldsOnTheNextStart() {
		bootInto("Settings");
		Assert.True(settings.analyticsCheck.value);
		settings.analyticsCheck.value = false;
		// The queue length is taken after opting out, so neither the scene change nor the next
		// start may add a hit, and the checkbox stays off.
		settings.disableAnalytics();
		string queue = Path.Combine(dataPath, "GUA-offline-queue.dat");
		int queued = File.ReadAllLines(queue).Length;
		TransitionManager.Instance.navigateToScene("Titlescreen");
		run(3.5f);
		Assert.Equal(queued, File.ReadAllLines(queue).Length);

		Host.Clear();
		Application.persistentDataPath = dataPath;
		bootInto("Settings");
		Assert.False(settings.analyticsCheck.value);
		Assert.Equal(queued, File.ReadAllLines(queue).Length);
	}
}
