using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a cleared world with its own persistentDataPath.</summary>
public abstract class GameTest : IDisposable {

	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "parking-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest() {
		Host.Clear();
		Application.persistentDataPath = dataPath;
		Scenes.register();
		typeof(ParkingManager).GetField("isTutorialDone", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
	}

	public void Dispose() {
		Host.Clear();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	protected static void run(float seconds) {
		for (int i = 0; i < (int)Math.Round(seconds * 10); i++) Host.Frame(0.1f);
	}

	/// <summary>Starts the game from the Preloader and runs its first frames.</summary>
	protected static void boot() {
		Host.LoadScene("Preloader");
		run(0.2f);
	}

	/// <summary>Boots, then goes to the scene through the transition, as its button would.</summary>
	protected static void bootInto(string scene, Action before = null) {
		boot();
		if (before != null) before();
		TransitionManager.Instance.navigateToScene(scene);
		run(3.5f);
	}

	/// <summary>Quits, then starts the game again on the same data folder.</summary>
	protected void restart() {
		Host.Clear();
		Application.persistentDataPath = dataPath;
		boot();
	}

	protected string[] queuedHits() {
		string file = Path.Combine(dataPath, "GUA-offline-queue.dat");
		return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
	}

	protected static PersistentObjectData progress { get { return DataManager.Instance.persistentObject; } }
}
