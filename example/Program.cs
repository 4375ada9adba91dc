/*
 * Drives the game with no player: Main points the save folder at a temp path named by process id,
 * registers the scene builders, and boots twice around one played level, so the second start runs
 * against the folder the first one wrote to. Each boot loads the Preloader, prints what it finds
 * and presses Play to reach LevelSelect. Between the two boots, Main takes the first level through
 * the Garage, intro and tutorial, places the car on each spot in turn, and follows the next
 * button. Time moves only through run.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the host's part: builds each scene as its scene file would, runs frames, and clicks
/// through the game as a player would, printing what the player would see.
/// </summary>
public static class Program {

	static void run(float seconds) {
		// Seconds become a rounded count of 0.1 s frames: run(1.5f) gives 15 frames, run(0.2f)
		// gives 2, and run(0.04f) gives none.
		for (int i = 0; i < (int)Math.Round(seconds * 10); i++) Host.Frame(0.1f);
	}

	static void say(string text) { Console.WriteLine("> " + text); }

	static string levelSprites() {
		string sprites = "";
		// Names come in the level table's child order, each with a space in front, so a table with
		// no children yields an empty string.
		foreach (Transform level in Scenes.get<LevelSelect>("LevelSelect").levels.children)
			sprites += " " + level.GetComponent<UISprite>().spriteName;
		return sprites;
	}

	static void boot() {
		Host.Clear();
		// Subscribed before the Preloader loads, so events raised while it starts up are printed.
		Unibiller.onBillerReady += state => say("billing ready: " + state);
		GoogleMobileAd.controller.addEventListener("on_interstitial_ad_loaded", () => say("interstitial ad loaded"));
		Host.LoadScene("Preloader");
		run(0.2f);
		PersistentObjectData data = DataManager.Instance.persistentObject;
		say("saved progress: level places " + string.Join(",", data.activeLevels[0]) + ", cars " + string.Join(",", data.boughtCars) + ", ads " + data.allowAds);
		say("volumes music " + AudioController.categoryVolumes["Music"] + ", sound " + AudioController.categoryVolumes["Sound"] + "; playing " + AudioController.lastPlayed);
		string queue = Path.Combine(Application.persistentDataPath, "GUA-offline-queue.dat");
		// One hit per line of the offline file; a missing file counts as 0.
		say("analytics hits queued offline: " + (File.Exists(queue) ? File.ReadAllLines(queue).Length : 0));
		run(4);
		say("scene " + Application.loadedLevelName);
		// Presses Play by sending OnClick to the title's Play object, the button whose
		// NavigateToScene targets LevelSelect.
		Scenes.get("Play").SendMessage("OnClick");
		run(4);
		say("scene " + Application.loadedLevelName + ", levels:" + levelSprites());
	}

	public static void Main() {
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "parking-example-" + Environment.ProcessId);
		Scenes.register();
		say("first start");
		boot();
		LevelSelect select = Scenes.get<LevelSelect>("LevelSelect");
		select.clickLevel(select.levels.children[0].gameObject);
		run(4);
		say("scene " + Application.loadedLevelName);
		Scenes.get<Garage>("Garage").clickNext();
		run(4);
		say("scene " + Application.loadedLevelName + ", intro panel shown: " + Scenes.get("IntroPanel").activeSelf);
		run(3);
		say("intro played, tutorial shown: " + Scenes.get("TutorialPanel").activeSelf);
		Scenes.get<TutorialPanel>("TutorialPanel").clickExit();
		say("start flag shown: " + Scenes.get("StartFlag").activeSelf);
		run(1.5f);
		say("state " + ParkingManager.Instance.currentState + ", HUD shown: " + Scenes.get("Hud").activeSelf);
		// Each spot first gets a second of driving time; the car is then set onto the spot with
		// its rotation and a slow forward speed, and one 0.1 s frame passes before the timer
		// labels are read.
		foreach (GameObject spot in ParkingManager.Instance.parkingSpotArray) {
			run(1);
			GameObject car = ParkingManager.Instance.playerCar;
			car.transform.position = spot.transform.position;
			car.transform.eulerAngles = spot.transform.eulerAngles;
			car.rigidbody.velocity = new Vector3(0, 0, 1);
			run(0.1f);
			say("car parked on " + spot.name + ", time " + Scenes.get<UILabel>("Minutes").text + ":" + Scenes.get<UILabel>("Seconds").text + "." + Scenes.get<UILabel>("Hundredths").text);
		}
		say("state " + ParkingManager.Instance.currentState);
		run(1);
		// activeLevels[0][0] is level 1's place; isLevelActive(0, 1) asks about the second level
		// of the first pack.
		say("complete panel shown: " + Scenes.get("CompletePanel").activeSelf + ", level 1 place " + DataManager.Instance.persistentObject.activeLevels[0][0] + ", level 2 open: " + DataManager.Instance.isLevelActive(0, 1));
		LevelUIManager.Instance.nextClick();
		run(4);
		say("scene " + Application.loadedLevelName + "; interstitials shown " + GoogleMobileAd.interstitialsShown);
		say("second start");
		boot();
		Directory.Delete(Application.persistentDataPath, true);
	}
}
