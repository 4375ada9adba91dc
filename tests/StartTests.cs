/*
 * Checks what a start does: analytics hits written to the offline queue, progress and audio
 * restored on a restart, and the scene loads that navigation makes. hits counts the queued lines
 * that contain the fragment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest {

	int hits(string fragment) { return queuedHits().Count(h => h.Contains(fragment)); }

	[Fact]
	public void bootStartsTheManagersFromSavedProgress() {
		boot();
		// A first start queues the Preloader screen twice, one session start and more than 20
		// system info events, and stores a client id.
		Assert.Equal(2, hits("cd=screen-Preloader"));
		Assert.Equal(1, hits("ea=StartSession"));
		int systemInfo = hits("ec=SystemInfo_since_v001");
		Assert.True(systemInfo > 20);
		string clientId = PlayerPrefs.GetString("GoogleUniversalAnalytics_clientID");
		Assert.True(clientId.Length >= 8);
		SoundManager.Instance.musicVolume = 0.4f;
		progress.activeLevels[0][0] = 1;
		DataManager.Instance.saveProgress();

		// On the restart the saved level and music volume are back, the same client id is on every
		// hit, a second session starts, and the system info events are not sent again.
		restart();
		Assert.Equal(1, progress.activeLevels[0][0]);
		Assert.Equal(0.4f, AudioController.categoryVolumes["Music"]);
		Assert.Equal(1f, AudioController.categoryVolumes["Sound"]);
		Assert.Equal("AmbianceMusic1", AudioController.lastPlayed);
		Assert.Equal(clientId, PlayerPrefs.GetString("GoogleUniversalAnalytics_clientID"));
		Assert.Equal(2, hits("ea=StartSession"));
		Assert.All(queuedHits(), h => Assert.Contains("cid=" + clientId, h));
		Assert.Equal(systemInfo, hits("ec=SystemInfo_since_v001"));
		bool failed = false;
		// The purchase fails within a frame here and calls the failure callback.
		StoreManager.Instance.BuyRemoveAds(() => { }, () => failed = true);
		run(0.1f);
		Assert.True(failed);
	}

	[Fact]
	public void storedOptOutQueuesNoHitOnTheNextStart() {
		boot();
		AnalyticsManager.setPlayerPref_disableAnalyticsByUserOptOut(true);
		System.IO.File.Delete(System.IO.Path.Combine(dataPath, "GUA-offline-queue.dat"));
		restart();
		Assert.Empty(queuedHits());
	}

	[Fact]
	public void navigationLoadsTheNamedSceneOnce() {
		boot();
		int ended = 0;
		TransitionManager.Instance.endCallback = () => ended++;
		// The Preloader's end sends the game to Titlescreen, and the Credits request made straight
		// after is not taken. The end callback has not run after 1.5 s, runs once by 4.5 s, and
		// does not run for later transitions.
		Scenes.get<Preloader>("Preloader").endAnimation();
		TransitionManager.Instance.navigateToScene("Credits");
		run(1.5f);
		Assert.Equal("Titlescreen", Application.loadedLevelName);
		Assert.Equal(0, ended);
		run(3);
		Assert.Equal(1, ended);
		Assert.Equal(1, hits("cd=screen-Titlescreen"));

		Scenes.get("Play").SendMessage("OnClick");
		run(3.5f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Assert.Equal(1, ended);
		// Navigating to the scene already shown adds no screen hit.
		TransitionManager.Instance.navigateToScene("LevelSelect");
		run(3.5f);
		Assert.Equal(1, hits("cd=screen-LevelSelect"));
	}
}
