/*
 * Tests the game's UI and utility components against the stub engine. Each test either builds
 * objects by hand or loads a scene through Host.LoadScene or bootInto. It then moves time on with
 * run or Host.Frame, or sends messages directly, and checks sprite names, labels, positions,
 * volumes and cached lookups. Several tests read objects back by name through Scenes.get.
 */
using System;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest {

	[Fact]
	public void logoAnimationShowsItsFramesInOrderAndEndsOnItsTarget() {
		Host.LoadScene("Preloader");
		CustomSpriteAnimation logo = Scenes.get<CustomSpriteAnimation>("Logo");
		UISprite sprite = Scenes.get<UISprite>("Logo");
		// After 0.1 s the sprite shows logo_01 and after 0.9 s logo_09, still playing; at 1.0 s
		// playback ends and the sprite keeps logo_09.
		run(0.1f);
		Assert.Equal(10, logo.frames);
		Assert.Equal("logo_01", sprite.spriteName);
		run(0.8f);
		Assert.Equal("logo_09", sprite.spriteName);
		Assert.True(logo.isPlaying);
		run(0.1f);
		Assert.False(logo.isPlaying);
		Assert.Equal("logo_09", sprite.spriteName);
		// The transition stays locked once the logo ends, and 3.5 s more leave Titlescreen loaded.
		Assert.True(TransitionManager.Instance.isLocked);
		run(3.5f);
		Assert.Equal("Titlescreen", Application.loadedLevelName);
	}

	[Fact]
	public void spriteAnimationLoopsResetsAndRebuildsOnANewPrefix() {
		Host.LoadScene("Preloader");
		CustomSpriteAnimation logo = Scenes.get<CustomSpriteAnimation>("Logo");
		logo.loop = true;
		// With loop set, 1.2 s is one full ten-frame run of 0.1 s frames plus two frames, so the
		// sprite is back on logo_02 and the preloader has not moved on.
		run(1.2f);
		Assert.True(logo.isPlaying);
		Assert.Equal("logo_02", Scenes.get<UISprite>("Logo").spriteName);
		Assert.Equal("Preloader", Application.loadedLevelName);
		logo.Reset();
		Assert.Equal("logo_00", Scenes.get<UISprite>("Logo").spriteName);
		// Changing namePrefix rebuilds the frame list at once, with no frame run, and one frame is
		// found under the new prefix.
		logo.namePrefix = "loading";
		Assert.Equal(1, logo.frames);
	}

	[Fact]
	public void dynamicTableCopiesItsElementUpToNumber() {
		GameObject table = new GameObject("Table");
		table.AddComponent<UITable>();
		DynamicTable dynamic = table.AddComponent<DynamicTable>();
		GameObject row = new GameObject("Row");
		row.transform.parent = table.transform;
		dynamic.element = row;
		dynamic.number = 3;
		dynamic.refresh();
		// Each copy is named element plus a two-digit index, and the third copy, index 2, sits at
		// y -200.
		Assert.Equal(new[] { "element00", "element01", "element02" }, Array.ConvertAll(table.GetComponent<UITable>().children.ToArray(), t => t.name));
		Assert.Equal(-200f, table.GetComponent<UITable>().children[2].localPosition.y);
		dynamic.number = 2;
		dynamic.refresh();
		Assert.Equal(2, table.GetComponent<UITable>().children.Count);

		// Once the template lives outside the table, the row, still a child, stays first in the
		// table beside the new copies. The template itself keeps its name and has no parent.
		GameObject template = new GameObject("Template");
		dynamic.element = template;
		dynamic.refresh();
		Assert.Equal(3, table.GetComponent<UITable>().children.Count);
		Assert.Equal(row, table.GetComponent<UITable>().children[0].gameObject);
		Assert.Equal("Template", template.name);
		Assert.Null(template.transform.parent);
		Assert.True(dynamic.elementsList.TrueForAll(e => e.transform.parent == table.transform && e != row));
	}

	[Fact]
	public void scaleStretchFitsThePanelToTheCameraAndAgainOnResize() {
		// A 1000 by 1000 panel under a 1000 by 500 camera gets a scale of 0.5. runOnlyOnce then
		// disables the component, yet onScreenResize still refits it without a frame.
		Camera camera = new GameObject("UICamera").AddComponent<Camera>();
		camera.pixelRect = new Rect(0, 0, 1000, 500);
		ScaleStretch stretch = new GameObject("Panel").AddComponent<ScaleStretch>();
		stretch.panelRect = new Vector2(1000, 1000);
		stretch.runOnlyOnce = true;
		run(0.1f);
		Assert.Equal(0.5f, stretch.transform.localScale.x);
		Assert.False(stretch.enabled);
		camera.pixelRect = new Rect(0, 0, 400, 800);
		UICamera.onScreenResize();
		Assert.Equal(0.25f, stretch.transform.localScale.y);
	}

	[Fact]
	public void scrollControlScrollsByItsSpeed() {
		GameObject view = new GameObject("View");
		view.AddComponent<UIScrollView>();
		ScrollControl scroll = view.AddComponent<ScrollControl>();
		scroll.speed = 2;
		run(0.1f);
		scroll.scrollUp();
		Assert.Equal(2f, view.transform.localPosition.y);
		scroll.scrollDown();
		scroll.scrollDown();
		Assert.Equal(-2f, view.transform.localPosition.y);
	}

	[Fact]
	public void fpsCounterShowsTheAverageRateInItsColour() {
		bootInto("Titlescreen");
		UILabel label = Scenes.get<UILabel>("Fps");
		// bootInto leaves 10.00 in yellow. Six frames of 0.2 s bring it to 5.00 in red, and sixty
		// frames of 0.02 s bring it to 50.00 in green.
		Assert.Equal("10.00 FPS", label.text);
		Assert.Equal(Color.yellow, label.color);
		for (int i = 0; i < 6; i++) Host.Frame(0.2f);
		Assert.Equal("5.00 FPS", label.text);
		Assert.Equal(Color.red, label.color);
		for (int i = 0; i < 60; i++) Host.Frame(0.02f);
		Assert.Equal("50.00 FPS", label.text);
		Assert.Equal(Color.green, label.color);
	}

	[Fact]
	public void buttonSoundPlaysOnlyWithAnAudioController() {
		GameObject button = new GameObject("Button");
		button.AddComponent<ButtonSound>();
		// With no AudioController in the world the click plays nothing; after booting the
		// titlescreen, the Play button's click plays Click.
		button.SendMessage("OnClick");
		Assert.Null(AudioController.lastPlayed);
		bootInto("Titlescreen");
		Scenes.get("Play").SendMessage("OnClick");
		Assert.Equal("Click", AudioController.lastPlayed);
	}

	[Fact]
	public void tweenManagerPlaysNamedGroups() {
		GameObject panel = new GameObject("Panel");
		TweenPosition show = panel.AddComponent<TweenPosition>(), hide = panel.AddComponent<TweenPosition>();
		show.enabled = hide.enabled = false;
		show.tweenGroup = 1;
		show.to = new Vector3(0, 30, 0);
		show.duration = 0.3f;
		hide.tweenGroup = 2;
		TweenList list = new GameObject("Tweens").AddComponent<TweenList>();
		list.localTweens = new[] {
			new TweenList.CustomNguiTween { name = "Show", tweenGroup = 1, tweens = new[] { panel } },
			new TweenList.CustomNguiTween { name = "Show", tweenGroup = 2, tweens = new[] { panel } },
		};
		// Playing the group before any frame leaves its tween disabled, and after one frame the
		// second Show entry holds no collected tweens.
		TweenManger.Instance.playForward("Show");
		Assert.False(show.enabled);
		run(0.1f);
		Assert.Empty(list.localTweens[1].listTween);
		// A name that no entry holds is passed without error, and the group-2 tween stays disabled
		// after Show is played again.
		TweenManger.Instance.playForward("Missing");
		TweenManger.Instance.playForward("Show");
		Assert.False(hide.enabled);
		run(0.3f);
		Assert.Equal(30f, panel.transform.localPosition.y, 3);
		// Replaying forward starts again from 0: 0.1 s of a 0.3 s tween to 30 gives 10. Then 0.1 s
		// in reverse brings it back to 0 and disables the tween.
		TweenManger.Instance.playForward("Show");
		run(0.1f);
		Assert.Equal(10f, panel.transform.localPosition.y, 3);
		TweenManger.Instance.playReverse("Show");
		run(0.1f);
		Assert.Equal(0f, panel.transform.localPosition.y, 3);
		Assert.False(show.enabled);
	}

	[Fact]
	public void knobTurnIsHeldWithinOneTurnAndSentWhilePressed() {
		bootInto("Settings");
		UICustomKnob knob = Scenes.get<Settings>("Settings").soundSlider;
		knob.value = 0;
		Vector3 c = knob.knobSprite.transform.position;
		// Four points 100 units right of, below, left of and above the knob's centre, in that
		// order.
		Vector2[] round = { new Vector2(c.x + 100, c.y), new Vector2(c.x, c.y - 100), new Vector2(c.x - 100, c.y), new Vector2(c.x, c.y + 100) };
		UICamera.currentTouch = new UICamera.MouseOrTouch { pos = round[0] };
		knob.gameObject.SendMessage("OnPress", true);
		// Going from the right-hand point straight to the one above runs the opposite way round
		// the list. So the value stays held at 0 and the sound volume stays 0.
		UICamera.currentTouch.pos = round[3];
		run(0.1f);
		Assert.Equal(0f, knob.value);
		Assert.Equal(0f, SoundManager.Instance.soundVolume);
		// Five quarter steps in the list's order add up to more than one full turn, yet the value
		// stops at 1 and the bar shows full.
		for (int i = 0; i < 5; i++) {
			UICamera.currentTouch.pos = round[i % 4];
			run(0.1f);
		}
		Assert.Equal(1f, knob.value);
		Assert.Equal(1f, Scenes.get<UISprite>("SoundKnobBar").fillAmount);
		Assert.True(Scenes.get<UISprite>("SoundKnobBar").invert);
		// After release the knob no longer sends its value, so a volume set directly is kept.
		knob.gameObject.SendMessage("OnPress", false);
		SoundManager.Instance.soundVolume = 0.5f;
		run(0.1f);
		Assert.Equal(0.5f, SoundManager.Instance.soundVolume);
	}

	[Fact]
	public void utilParkingAnglesTimeAlphaAndTweenReplay() {
		// 270 wraps to -90, and 10 and 350 are 20 apart the short way. 75.678 s formats as 1
		// minute, 15 seconds and 67 hundredths.
		Assert.Equal(-90f, UtilParking.NormalizeAngleDeg(270), 3);
		Assert.Equal(20f, UtilParking.ShortAngleDifDeg(10, 350), 3);
		Assert.Equal("01 15 67", UtilParking.FormatSeconds(75.678f));
		GameObject sign = new GameObject("Sign");
		sign.AddComponent<Renderer>().material = new Material();
		// SetAlpha changes only the alpha: red stays 1.
		UtilParking.SetAlpha(sign, 0.5f);
		Assert.Equal(0.5f, sign.renderer.material.color.a);
		Assert.Equal(1f, sign.renderer.material.color.r);
		Holoville.HOTween.HOTween.To(sign.transform, 1, "position", new Vector3(10, 0, 0)).id = "slide";
		run(1);
		// After the 1 s tween has reached x 10, play restarts it from 0, and half its length later
		// x is 5.
		UtilParking.play("slide");
		Assert.Equal(0f, sign.transform.position.x);
		run(0.5f);
		Assert.Equal(5f, sign.transform.position.x, 3);
	}

	[Fact]
	public void typesSerializeFindsAttributedTypesAndCachesThem() {
		var serializable = TypesSerialize.GetTypes(typeof(SerializableAttribute));
		Assert.Contains(typeof(PersistentObjectData), serializable);
		// A second call returns the same cached collection, while RequireAssembly makes the next
		// call build a new one.
		Assert.Same(serializable, TypesSerialize.GetTypes(typeof(SerializableAttribute)));
		TypesSerialize.RequireAssembly(typeof(PersistentObjectData).Assembly);
		Assert.NotSame(serializable, TypesSerialize.GetTypes(typeof(SerializableAttribute)));
		Assert.NotNull(typeof(ParkingManager).GetField("currentState").Attribute<HideInInspector>());
		Assert.NotNull(typeof(ParkingManager).GetField("playerCar").Attribute<HideInInspector>());
		Assert.Null(typeof(ParkingManager).Attribute<SerializableAttribute>());
	}
}
