/*
 * Plays the first levels end to end through the GameTest boot helpers and checks the level's flow:
 * the intro, tutorial, start flag and Game state, the controls reaching the car, the HUD timer and
 * arrow, parking and winning, crashes and losing, lighting and skins, and interstitial ads.
 * startPlaying boots into Map_1_1 and calls play, which skips the intro, closes the tutorial and
 * then lets waitForGame poll until ParkingManager reports Game. park and hit put the car straight
 * into a given pose or collision. Every run step is a 0.1 s frame, so each run length sets when a
 * timed state is checked.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {

	/// <summary>
	/// Read from ParkingManager on every use, so it follows the new car after a level reload.
	/// </summary>
	static GameObject car { get { return ParkingManager.Instance.playerCar; } }
	/// <summary>
	/// Uses activeInHierarchy, so an object under a hidden parent also counts as not shown.
	/// </summary>
	static bool shown(string name) { return Scenes.get(name).activeInHierarchy; }

	static void startPlaying() {
		bootInto("Map_1_1");
		play();
	}

	/// <summary>
	/// Kept apart from startPlaying so a test already in a level, such as after a reload, can reach
	/// the Game state again; the intro is skipped before the tutorial is closed.
	/// </summary>
	static void play() {
		LevelUIManager.Instance.skipIntro();
		Scenes.get<TutorialPanel>("TutorialPanel").clickExit();
		waitForGame();
	}

	/// <summary>Runs frames until the start flag has handed over to the Game state, two seconds at most.</summary>
	static void waitForGame() {
		// Polls in 0.1 s steps, at most 20 of them, and stops early once the state is Game; it
		// asserts nothing, so callers that need Game check the state themselves.
		for (int i = 0; i < 20 && ParkingManager.Instance.currentState != ParkingManager.ParkingState.Game; i++) run(0.1f);
	}

	/// <summary>
	/// Puts the car on the spot, turns it yawOff degrees further, moves it x along world x and
	/// gives it speed along world z, then runs one frame so the level sees the pose.
	/// </summary>
	static void park(GameObject spot, float yawOff = 0, float speed = 0, float x = 0) {
		car.transform.position = spot.transform.position + new Vector3(x, 0, 0);
		car.transform.eulerAngles = spot.transform.eulerAngles + new Vector3(0, yawOff, 0);
		car.rigidbody.velocity = new Vector3(0, 0, speed);
		run(0.1f);
	}

	static void hit(float speed, Collider collider = null) {
		// Sent with SendMessage, so no physics runs; the x of relativeVelocity is the impact
		// speed, and the contact's collider is null unless one is passed.
		car.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(speed, 0, 0), contacts = new[] { new ContactPoint { thisCollider = collider } } });
	}

	[Fact]
	public void levelOpensOnTheIntroThenTheTutorialOnceThenTheStartFlag() {
		bootInto("Map_1_1");
		Assert.True(shown("CinematicIntro"));
		Assert.False(shown("CameraRig"));
		Assert.True(shown("IntroPanel"));
		Assert.False(shown("Hud") || shown("PausePanel") || shown("StartFlag") || shown("TutorialPanel"));
		// Three seconds take the level past the intro to the camera rig and the tutorial, which
		// shows only because GameTest reset isTutorialDone.
		run(3);
		Assert.True(shown("CameraRig") && shown("TutorialPanel"));
		Assert.False(shown("CinematicIntro") || shown("IntroPanel"));
		Scenes.get<TutorialPanel>("TutorialPanel").clickExit();
		Assert.True(shown("StartFlag"));
		Assert.False(shown("TutorialPanel"));
		waitForGame();
		Assert.True(shown("Hud"));
		Assert.False(shown("StartFlag"));
		Assert.Equal(ParkingManager.ParkingState.Game, ParkingManager.Instance.currentState);

		// After a restart the level reloads with skipIntro set, so the rig shows at once; two
		// seconds later the flag is cleared and the start flag comes up without the tutorial,
		// which was already seen.
		LevelUIManager.Instance.restartClick();
		run(1.5f);
		Assert.Equal("Map_1_1", Application.loadedLevelName);
		Assert.True(progress.skipIntro);
		Assert.True(shown("CameraRig"));
		Assert.False(shown("CinematicIntro"));
		run(2);
		Assert.False(progress.skipIntro);
		Assert.True(shown("StartFlag"));
		Assert.False(shown("TutorialPanel"));
	}

	[Fact]
	public void drivingHandsTheControlsToTheCarOnlyInTheGameState() {
		startPlaying();
		CarController controller = car.GetComponent<CarController>();
		// After one frame the gas gives accel 0.5; pressing and letting go of the shift stick then
		// leaves its Up flag false and turns the same gas into -0.5, while brake plus Space gives
		// footbrake 1 and the axis passes straight into steer.
		Scenes.get("Gas").SendMessage("OnPress", true);
		run(0.1f);
		Assert.Equal(0.5f, controller.accel);
		Scenes.get("ShiftStick").SendMessage("OnPress", true);
		Scenes.get("ShiftStick").SendMessage("OnPress", false);
		Scenes.get("Brake").SendMessage("OnPress", true);
		Input.keys.Add(KeyCode.Space);
		Input.axes["Horizontal"] = 0.25f;
		run(0.1f);
		Assert.False(Scenes.get<Animator>("ShiftStick").GetBool("Up"));
		Assert.Equal(-0.5f, controller.accel);
		Assert.Equal(1f, controller.footbrake);
		Assert.Equal(0.25f, controller.steer);

		// The wheel at (-450, -250) is grabbed on its right and dragged round, a quarter turn a frame.
		Input.axes.Clear();
		UICamera.currentTouch = new UICamera.MouseOrTouch { pos = new Vector2(-350, -250) };
		Scenes.get("SteeringWheel").SendMessage("OnPress", true);
		UICamera.currentTouch.pos = new Vector2(-450, -150);
		run(0.1f);
		// One quarter turn clockwise reads -0.5, so half a turn is full lock; after the third
		// quarter turn steer still reads -1.
		Assert.Equal(-0.5f, Scenes.get<SteeringWheelScript>("SteeringWheel").Steer, 3);
		UICamera.currentTouch.pos = new Vector2(-550, -250);
		run(0.1f);
		UICamera.currentTouch.pos = new Vector2(-450, -350);
		run(0.1f);
		Assert.Equal(-1f, controller.steer, 3);
		Scenes.get("SteeringWheel").SendMessage("OnPress", false);
		// Once the wheel is let go it eases back: one second later steer lies between -0.6 and
		// -0.5, not yet centred. Pausing then zeroes both accel and steer.
		run(1);
		Assert.InRange(controller.steer, -0.6f, -0.5f);
		LevelUIManager.Instance.pauseClick();
		run(0.1f);
		Assert.Equal(0f, controller.accel);
		Assert.Equal(0f, controller.steer);
	}

	[Fact]
	public void hudShowsTheTimeAndTheArrowPointsToTheSpot() {
		startPlaying();
		run(1);
		Assert.InRange(ParkingManager.Instance.levelTime, 0.95f, 1.05f);
		// arrowCar is private, so it is read by reflection.
		GameObject arrow = (GameObject)typeof(ParkingManager).GetField("arrowCar", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ParkingManager.Instance);
		// Away from the spot, at (-11, 0, 11), the arrow shows over the car at height 1.8 and yaw
		// 90; at (0, 0, 8) it is hidden.
		car.transform.position = new Vector3(-11, 0, 11);
		run(0.1f);
		Assert.True(arrow.activeSelf);
		Assert.Equal(-11f, arrow.transform.position.x);
		Assert.Equal(1.8f, arrow.transform.position.y, 3);
		Assert.Equal(90f, arrow.transform.eulerAngles.y, 3);
		car.transform.position = new Vector3(0, 0, 8);
		run(0.1f);
		Assert.False(arrow.activeSelf);
		LevelUIManager.Instance.pauseClick();
		// Set while paused so the exact text can be checked: 75.25 s reads as 1 minute, 15 seconds
		// and 25 hundredths.
		ParkingManager.Instance.levelTime = 75.25f;
		run(0.1f);
		Assert.Equal("01 15 25", Scenes.get<UILabel>("Minutes").text + " " + Scenes.get<UILabel>("Seconds").text + " " + Scenes.get<UILabel>("Hundredths").text);
	}

	[Fact]
	public void parkingCountsTheSpotsInOrderAndTheLastOneWins() {
		startPlaying();
		GameObject[] spots = ParkingManager.Instance.parkingSpotArray;
		// Parking on spots[1] before spots[0] does not count. spots[0] is refused at 7 degrees
		// off, at speed 3 and at 0.9 to the side, so spots[1] still does not win. At -5 degrees,
		// speed 2.4 and 0.7 aside it is accepted, and spots[1] then wins.
		park(spots[1]);
		park(spots[0], 7);
		park(spots[0], 0, 3);
		park(spots[0], 0, 0, 0.9f);
		park(spots[1]);
		Assert.Equal(ParkingManager.ParkingState.Game, ParkingManager.Instance.currentState);
		park(spots[0], -5, 2.4f, 0.7f);
		park(spots[1]);
		Assert.Equal(ParkingManager.ParkingState.Win, ParkingManager.Instance.currentState);
		// The complete panel appears between 0.7 and 0.8 s after the win, and the win stores 1 for
		// the first level both in memory and in the JSON kept under persistantDataTag.
		run(0.7f);
		Assert.False(shown("CompletePanel"));
		run(0.1f);
		Assert.True(shown("CompletePanel"));
		Assert.Equal(1, progress.activeLevels[0][0]);
		Assert.Contains("\"activeLevels\":[[1,0,", PlayerPrefs.GetString("persistantDataTag"));
		Assert.Equal(0, DataManager.Instance.currentLevel);
		LevelUIManager.Instance.restartClick();
		run(3.5f);
		Assert.Equal("Map_1_1", Application.loadedLevelName);
		// nextClick then garageClick in the same frame lands on Map_1_2, so the later click during
		// the transition does not override it.
		win();
		LevelUIManager.Instance.nextClick();
		LevelUIManager.Instance.garageClick();
		run(3.5f);
		Assert.Equal("Map_1_2", Application.loadedLevelName);
		Assert.Equal(1, DataManager.Instance.currentLevel);
		play();
		win();
		// After winning Map_1_2, going through the garage and its next button carries on to
		// Map_1_3.
		LevelUIManager.Instance.garageClick();
		run(3.5f);
		Assert.Equal("Garage", Application.loadedLevelName);
		Scenes.get<Garage>("Garage").clickNext();
		run(3.5f);
		Assert.Equal("Map_1_3", Application.loadedLevelName);
	}

	/// <summary>
	/// Parks on spot 0 then spot 1 and waits 0.8 s, long enough for the complete panel.
	/// </summary>
	static void win() {
		waitForGame();
		park(ParkingManager.Instance.parkingSpotArray[0]);
		park(ParkingManager.Instance.parkingSpotArray[1]);
		run(0.8f);
		Assert.True(shown("CompletePanel"));
	}

	[Fact]
	public void hardHitsCostLivesAndTheThirdLoses() {
		startPlaying();
		// A 0.04 hit plays the soft crash at volume 0.6 and keeps the first life, as does a hit of
		// 5 on a wheel collider; a hit of 3 is hard, takes a life and shows HitCar for less than
		// 0.4 s.
		hit(0.04f);
		Assert.Equal("CrashSoft", AudioController.lastPlayed);
		Assert.Equal(0.6f, AudioController.lastVolume, 3);
		Assert.True(shown("Life1"));
		hit(5, car.AddComponent<WheelCollider>());
		Assert.Equal("CrashSoft", AudioController.lastPlayed);

		hit(3);
		Assert.Equal("CrashHard", AudioController.lastPlayed);
		Assert.False(shown("Life1"));
		Assert.True(shown("HitCar"));
		run(0.4f);
		Assert.False(shown("HitCar"));
		// The third hard hit leaves no lives and sets Lose, and a fourth keeps Lose; the end panel
		// shows within 0.8 s.
		hit(3);
		hit(3);
		Assert.False(shown("Life2") || shown("Life3"));
		Assert.Equal(ParkingManager.ParkingState.Lose, ParkingManager.Instance.currentState);
		hit(3);
		Assert.Equal(ParkingManager.ParkingState.Lose, ParkingManager.Instance.currentState);
		run(0.8f);
		Assert.True(shown("EndPanel"));
		LevelUIManager.Instance.settingsClick();
		run(3.5f);
		Assert.Equal("Settings", Application.loadedLevelName);
	}

	[Fact]
	public void ambientLightPaintsTheEquippedSkinAndFlaresDimWithDistance() {
		// currentCar is set before the navigation so the level builds with car 1.
		bootInto("Map_1_3", () => DataManager.Instance.currentCar = 1);
		Assert.Equal("Night", Scenes.get<Renderer>("Body2").material.name);
		Assert.True(shown("SpotLight2"));
		Assert.Equal("Sky1", RenderSettings.skybox.name);
		Assert.Equal(0.6f, RenderSettings.ambientLight.b);
		// The flare's brightness is 4 divided by the distance between the two points, about 30.07,
		// which gives about 0.133.
		Assert.Equal(4f / Vector3.Distance(new Vector3(0, 10, -10), new Vector3(0, 8, 20)), Scenes.get<LensFlare>("Lamp").brightness, 4);
		TransitionManager.Instance.navigateToScene("Map_1_2");
		run(3.5f);
		Assert.Equal("Dusk", Scenes.get<Renderer>("Body2").material.name);
		Assert.False(shown("SpotLight2"));
	}

	[Fact]
	public void interstitialShowsAfterTheLevelTransitionWhileAdsAreAllowed() {
		// Loaded directly rather than through boot, so the ad count starts at zero. The requested
		// ad shows one frame later and only once, and entering a level after its transition shows
		// another.
		Host.LoadScene("Preloader");
		run(0.1f);
		AdManager.Instance.ShowInterstitialAd();
		Assert.Equal(0, GoogleMobileAd.interstitialsShown);
		run(0.1f);
		Assert.Equal(1, GoogleMobileAd.interstitialsShown);
		run(0.2f);
		Assert.Equal(1, GoogleMobileAd.interstitialsShown);
		TransitionManager.Instance.navigateToScene("Map_1_1");
		run(3.5f);
		Assert.Equal(2, GoogleMobileAd.interstitialsShown);

		play();
		// Skipping ads without a purchase opens PurchaseFailed. Once allowAds is false the button
		// hides within a frame, and a restart shows no interstitial.
		LevelUIManager.Instance.skipAdsClick();
		run(0.1f);
		Assert.NotNull(Object.FindObjectOfType(typeof(PurchaseFailed)));
		progress.allowAds = false;
		run(0.1f);
		Assert.False(Scenes.get("SkipAds").activeSelf);
		LevelUIManager.Instance.restartClick();
		run(3.5f);
		Assert.Equal(2, GoogleMobileAd.interstitialsShown);
	}
}
