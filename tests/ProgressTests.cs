/*
 * Saves changed progress, reads it back after Host.Clear from the JSON kept under
 * persistantDataTag, then checks that deleteProgress removes that key.
 */
using System.IO;
using Serialization;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest {

	[Fact]
	public void progressIsKeptBetweenPlays() {
		DataManager data = DataManager.Instance;
		data.persistentObject.activeLevels[0][3] = 2;
		data.buyNewCar(2);
		data.persistentObject.allowAds = false;
		data.persistentObject.musicVolume = 0.25f;
		data.persistentObject.soundVolume = 0.75f;
		data.saveProgress();

		// The data folder is set again after the clear, as GameTest.restart does.
		Host.Clear();
		Application.persistentDataPath = dataPath;
		PersistentObjectData saved;
		using (Stream json = data.generateStreamFromString(PlayerPrefs.GetString("persistantDataTag")))
			saved = (PersistentObjectData)UnitySerializer.JSONDeserialize(json);
		Assert.Equal(2, saved.activeLevels[0][3]);
		// buyNewCar(2) lengthens boughtCars to three, with the skipped car left false.
		Assert.Equal(new[] { true, false, true }, saved.boughtCars);
		Assert.False(saved.allowAds);
		Assert.Equal(0.25f, saved.musicVolume);
		Assert.Equal(0.75f, saved.soundVolume);

		data.deleteProgress();
		Assert.False(PlayerPrefs.HasKey("persistantDataTag"));
	}
}
