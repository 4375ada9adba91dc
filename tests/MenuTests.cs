/*
 * Checks LevelSelect and Garage against the saved progress: which level buttons are on, which
 * clicks navigate, the pack slider tween, and browsing, buying and equipping cars. Each test boots
 * into its menu with bootInto and seeds progress in the before callback, so the scene is built
 * from it.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {

	/// <summary>
	/// Asserts that the sprite and the button's normal sprite agree before returning the name.
	/// </summary>
	static string sprite(string name) {
		Assert.Equal(Scenes.get<UISprite>(name).spriteName, Scenes.get<UIButton>(name).normalSprite);
		return Scenes.get<UISprite>(name).spriteName;
	}

	static LevelSelect levelSelect { get { return Scenes.get<LevelSelect>("LevelSelect"); } }
	static Garage garage { get { return Scenes.get<Garage>("Garage"); } }

	[Fact]
	public void levelButtonsShowTheSavedProgress() {
		// A nonzero entry opens its own level and the next one: entry 0 opens levels 1 and 2,
		// entry 4 opens 5 and 6, and 3 and 7 stay off.
		bootInto("LevelSelect", () => { progress.activeLevels[0][0] = 1; progress.activeLevels[0][4] = 2; });
		Assert.Equal("Menu_Play_Pack_But_1_On", sprite("Pack1"));
		Assert.Equal("Menu_Level_01_On", sprite("Level1"));
		Assert.Equal("Menu_Level_02_On", sprite("Level2"));
		Assert.Equal("Menu_Level_03_Off", sprite("Level3"));
		Assert.Equal("Menu_Level_05_On", sprite("Level5"));
		Assert.Equal("Menu_Level_06_On", sprite("Level6"));
		Assert.Equal("Menu_Level_07_Off", sprite("Level7"));
	}

	[Fact]
	public void clickLevelGoesToTheGarageOnlyFromAnOpenLevel() {
		bootInto("LevelSelect", () => progress.activeLevels[0][0] = 1);
		// Level3 is locked, so nothing loads; Level2 is open and goes to the Garage with the
		// zero-based currentLevel 1.
		levelSelect.clickLevel(Scenes.get("Level3"));
		run(3.5f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		levelSelect.clickLevel(Scenes.get("Level2"));
		run(3.5f);
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.Equal(1, DataManager.Instance.currentLevel);
	}

	[Fact]
	public void clickPackMovesTheSliderAndRedrawsTheLevelsAtTheMidpoint() {
		bootInto("LevelSelect");
		GameObject slider = Scenes.get("Slider");
		// The slider starts away from Pack1, and progress changes after the click. At 0.2 s Level2
		// still shows the old state; by 0.4 s the slider has reached Pack1 and the levels are
		// redrawn from the new progress.
		slider.transform.position = new Vector3(-400, 300, 0);
		levelSelect.clickPack(Scenes.get("Pack1"));
		progress.activeLevels[0][0] = 1;
		run(0.2f);
		Assert.Equal("Menu_Level_02_Off", sprite("Level2"));
		run(0.2f);
		Assert.Equal(Scenes.get("Pack1").transform.position.y, slider.transform.position.y);
		Assert.Equal("Menu_Level_02_On", sprite("Level2"));
		Assert.Equal(AnimationOrTween.Direction.Reverse, levelSelect.tween1.direction);
		// A second click while tween1 runs keeps its direction; after the tween stops the levels
		// sit at y 0, and a new click starts it again.
		levelSelect.clickPack(Scenes.get("Pack1"));
		Assert.Equal(AnimationOrTween.Direction.Reverse, levelSelect.tween1.direction);
		run(0.4f);
		Assert.False(levelSelect.tween1.enabled);
		Assert.Equal(0f, levelSelect.levels.transform.localPosition.y);
		levelSelect.clickPack(Scenes.get("Pack1"));
		Assert.True(levelSelect.tween1.enabled);
	}

	[Fact]
	public void clickNextPicksTheLastOpenLevel() {
		bootInto("LevelSelect", () => { progress.activeLevels[0][0] = 1; progress.activeLevels[0][1] = 3; });
		// With entries 1 and 3 in levels 1 and 2, next picks the level after the last nonzero one,
		// zero-based 2.
		levelSelect.clickNext();
		run(3.5f);
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.Equal(2, DataManager.Instance.currentLevel);
	}

	[Fact]
	public void garageButtonsFollowTheCarInView() {
		bootInto("Garage", () => DataManager.Instance.buyNewCar(2));
		UIButton select = Scenes.get<UIButton>("Select");
		Assert.Equal("Garage_Select_Button_On", sprite("Select"));
		Assert.False(Scenes.get("Buy").activeSelf);

		// A second click while the camera moves is dropped, so two clicks reach only the 14 step,
		// a car not owned: Select is disabled and Buy is shown.
		garage.clickRight();
		garage.clickRight();
		Assert.False(select.isEnabled);
		Assert.True(Scenes.get("Buy").activeSelf);
		run(0.6f);
		Assert.Equal(14f, garage.mCamera.position.x, 3);

		// At 28 the owned car 2 can be selected but is not equipped, so its sprite is off.
		garage.clickRight();
		run(0.6f);
		Assert.Equal(28f, garage.mCamera.position.x, 3);
		Assert.True(select.isEnabled);
		Assert.Equal("Garage_Select_Button_Off", sprite("Select"));
		Assert.False(Scenes.get("Buy").activeSelf);

		// Back at 0 a further left click keeps the camera there, and the equipped car shows its
		// select sprite on.
		garage.clickLeft();
		garage.clickLeft();
		run(0.6f);
		garage.clickLeft();
		run(0.6f);
		garage.clickLeft();
		run(0.6f);
		Assert.Equal(0f, garage.mCamera.position.x, 3);
		Assert.Equal("Garage_Select_Button_On", sprite("Select"));

		// On the web player, a car not owned still leaves Select enabled.
		Application.platform = RuntimePlatform.WindowsWebPlayer;
		garage.clickRight();
		Assert.True(select.isEnabled);
		Assert.Equal("Garage_Select_Button_Off", sprite("Select"));
	}

	[Fact]
	public void clickSelectEquipsAnOwnedCarAndTheLevelShowsItsSkin() {
		bootInto("Garage", () => DataManager.Instance.buyNewCar(2));
		garage.clickRight();
		run(0.6f);
		// Selecting car 1, which is not owned, keeps car 0; car 2 is equipped, and Map_1_1 then
		// shows only the third of the five skins.
		garage.clickSelect();
		Assert.Equal(0, DataManager.Instance.currentCar);
		garage.clickRight();
		run(0.6f);
		garage.clickSelect();
		Assert.Equal(2, DataManager.Instance.currentCar);
		Assert.Equal("Garage_Select_Button_On", sprite("Select"));
		garage.clickNext();
		run(3.5f);
		Assert.Equal("Map_1_1", Application.loadedLevelName);
		Assert.Equal(new[] { false, false, true, false, false }, System.Array.ConvertAll(ParkingManager.Instance.playerCar.GetComponent<CarSkinContainer>().cars, c => c.gameObject.activeSelf));
	}

	[Fact]
	public void clickBuyUnpaidShowsPurchaseFailedAndKeepsTheCarLocked() {
		bootInto("Garage");
		garage.clickRight();
		run(0.6f);
		// Buying without payment opens PurchaseFailed a frame later. Cancel removes it at once,
		// and boughtCars stays with car 0 only, so Select stays disabled.
		garage.clickBuy();
		run(0.1f);
		PurchaseFailed popup = (PurchaseFailed)Object.FindObjectOfType(typeof(PurchaseFailed));
		Assert.NotNull(popup);
		popup.clickCancel();
		Assert.Null(Object.FindObjectOfType(typeof(PurchaseFailed)));
		Assert.Equal(new[] { true }, progress.boughtCars);
		garage.clickSelect();
		Assert.Equal(0, DataManager.Instance.currentCar);
		Assert.False(Scenes.get<UIButton>("Select").isEnabled);
	}
}
