/*
 * Builds each scene's objects by code. register maps every scene name, including one Map_P_L per
 * pack and level, to a builder that runs inside build. build collects the parentless objects made
 * while it runs, keeps them inactive while fields are set, and switches them on at the end. Every
 * object is stored in named under its own name, so a name used again (Back, Next) points to the
 * newest object. Prefabs hang under a Prefabs root that stays inactive. UI roots sit on layer 5
 * with a camera that sees only that layer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene builders: each creates its scene's objects and field values as the scene file would
/// hold them. Shared by the example and the tests.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Each UI camera's mask is 1 &lt;&lt; 5 = 32, and the map camera's mask is its complement ~32,
	/// so UI and world are never drawn by the same camera.
	/// </summary>
	public const int UI_LAYER = 5;

	/// <summary>The objects built so far, by name; a newer scene's object replaces an older one.</summary>
	public static Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

	/// <summary>
	/// The parentless objects of the build in progress: cleared at its start, activated at its end.
	/// </summary>
	static List<GameObject> roots = new List<GameObject>();

	public static void register() {
		// Builders are stored here, not run; one runs each time the host loads that scene name.
		Host.RegisterScene("Preloader", () => build(preloader));
		Host.RegisterScene("Titlescreen", () => build(titlescreen));
		Host.RegisterScene("LevelSelect", () => build(levelSelect));
		Host.RegisterScene("Garage", () => build(garage));
		Host.RegisterScene("Settings", () => build(settings));
		Host.RegisterScene("Credits", () => build(credits));
		// Registers maxPacks × maxLevels maps numbered from 1; with 2 packs of 3 levels, for
		// instance, this gives Map_1_1 through Map_2_3.
		for (int p = 1; p <= PersistentObjectData.maxPacks; p++)
			for (int l = 1; l <= PersistentObjectData.maxLevels; l++) {
				// Per-iteration copies: a for loop's p and l are single variables, so lambdas
				// capturing them would all see the values left after the loops, maxPacks + 1 and
				// maxLevels + 1.
				int pack = p, level = l;
				Host.RegisterScene("Map_" + p + "_" + l, () => build(() => map(pack, level)));
			}
	}

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException when nothing of that name has been built.
	/// </summary>
	public static GameObject get(string name) { return named[name]; }

	public static T get<T>(string name) { return named[name].GetComponent<T>(); }

	/// <summary>Builds with every root inactive, then activates them, so Awake sees the fields set.</summary>
	static void build(System.Action scene) {
		// Clearing first keeps the roots of an earlier scene from being collected and activated
		// again.
		roots.Clear();
		scene();
		foreach (GameObject go in roots) go.SetActive(true);
	}

	static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		// Overwrites any earlier object of the same name, so get returns the latest one.
		named[name] = go;
		if (parent == null) {
			// Only parentless objects are switched off and listed. A child stays active itself and
			// is inactive only through its root until build switches that root on.
			go.SetActive(false);
			roots.Add(go);
		} else {
			go.transform.parent = parent.transform;
			// Children copy their parent's layer when made, so a root's layer must be set before
			// its children are added.
			go.layer = parent.layer;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T obj<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component {
		return obj(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>
	/// sprite sets both the drawn sprite and the button's normal sprite; left null, both stay null.
	/// </summary>
	static GameObject button(string name, GameObject parent, string sprite = null, float x = 0, float y = 0) {
		GameObject go = obj(name, parent, x, y);
		go.AddComponent<UISprite>().spriteName = sprite;
		go.AddComponent<UIButton>().normalSprite = sprite;
		go.AddComponent<ButtonSound>();
		return go;
	}

	/// <summary>
	/// A spriteless button whose NavigateToScene holds the scene to load.
	/// </summary>
	static NavigateToScene navigate(string name, GameObject parent, string sceneName) {
		NavigateToScene nav = button(name, parent).AddComponent<NavigateToScene>();
		nav.sceneName = sceneName;
		return nav;
	}

	static GameObject uiRoot(string name) {
		GameObject root = obj(name);
		// Set before the camera object is made, so that child copies layer 5 too.
		root.layer = UI_LAYER;
		Camera camera = obj<Camera>(name + "Camera", root);
		camera.cullingMask = 1 << UI_LAYER;
		camera.gameObject.AddComponent<UICamera>();
		return root;
	}

	/// <summary>
	/// A tween that waits to be played, between these heights about the object's place (by default
	/// in from below); done, if given, is wired to its onFinished.
	/// </summary>
	static UITweener tween(GameObject go, int group, EventDelegate.Callback done = null, float from = -800, float to = 0) {
		TweenPosition tp = go.AddComponent<TweenPosition>();
		// Offsets are taken on y from the local position at the time of the call, so the object
		// must be placed first. For an object at y = 100, the defaults give from y = -700 to y =
		// 100.
		tp.from = go.transform.localPosition + new Vector3(0, from, 0);
		tp.to = go.transform.localPosition + new Vector3(0, to, 0);
		tp.duration = 0.3f;
		tp.tweenGroup = group;
		// Left disabled, so activating the root does not start it; its factor stays 0 until
		// something plays it.
		tp.enabled = false;
		// Runs each time the tween finishes, in either direction.
		if (done != null) tp.onFinished.Add(new EventDelegate(done));
		return tp;
	}

	/// <summary>An animation that plays when its object is shown and calls done at its end.</summary>
	static void animation(GameObject go, float duration, EventDelegate.Callback done) {
		// Group 0 with the default slide from 800 below up to the object's place, over duration
		// seconds.
		UITweener tp = tween(go, 0, done);
		tp.duration = duration;
		// Enabled, unlike tween's default, so it starts once its root is active and calls done
		// when it ends.
		tp.enabled = true;
	}

	static UICustomKnob knob(string name, GameObject parent, GameObject target, string message, float x) {
		UICustomKnob knob = obj<UICustomKnob>(name, parent, x, 0);
		// The sprite and bar are children named after the knob, for instance MusicKnobSprite and
		// MusicKnobBar.
		knob.knobSprite = obj<UISprite>(name + "Sprite", knob.gameObject);
		knob.circularBar = obj<UISprite>(name + "Bar", knob.gameObject);
		knob.targetObject = target;
		knob.onValueChange = message;
		return knob;
	}

	/// <summary>A prefab: a child of an inactive root kept across loads, so it runs nothing.</summary>
	static GameObject prefab(string name) {
		GameObject root;
		// The root is made on first use, and again whenever the stored entry reads as null.
		if (!named.TryGetValue("Prefabs", out root) || root == null) {
			// Made with new GameObject rather than obj, so it never enters roots and build never
			// switches it on; everything under it stays inactive.
			root = new GameObject("Prefabs") { hideFlags = HideFlags.DontSave };
			root.SetActive(false);
			named["Prefabs"] = root;
		}
		return obj(name, root);
	}

	static void preloader() {
		GameManager game = obj<GameManager>("GameManager");
		game.gameType = GameManager.GameType.mobile;
		game.bundleId = "com.examplestudio.parking";
		obj<AnalyticsManager>("AnalyticsManager");
		obj<StoreManager>("StoreManager").failedPanel = purchaseFailedPrefab();
		obj<SoundManager>("SoundManager");
		obj<AudioController>("AudioController");
		obj<TransitionManager>("TransitionManager").transitionPrefab = transitionPrefab();
		WebManager web = obj<WebManager>("WebManager");
		web.moreGamesUrl = "http://www.examplestudio.example/games";
		web.gameName = "parking";
		AdManager ads = obj<AdManager>("AdManager");
		ads.AndroidInterstitialUnityId = "ca-app-pub-0000000000000000/0000000001";
		ads.IOSInterstitialUnityId = "ca-app-pub-0000000000000000/0000000002";
		GameObject ui = uiRoot("PreloaderUI");
		Preloader preloader = obj<Preloader>("Preloader", ui);
		UIAtlas atlas = prefab("LogoAtlas").AddComponent<UIAtlas>();
		// Sprites are added from logo_09 down to logo_00, then loading; ToString("00") pads to two
		// digits, so 9 becomes 09.
		for (int i = 9; i >= 0; i--) atlas.spriteList.Add(new UISpriteData { name = "logo_" + i.ToString("00") });
		atlas.spriteList.Add(new UISpriteData { name = "loading" });
		GameObject logo = obj("Logo", ui);
		logo.AddComponent<UISprite>().atlas = atlas;
		CustomSpriteAnimation animation = logo.AddComponent<CustomSpriteAnimation>();
		animation.delay = 0.1f;
		animation.loop = false;
		animation.namePrefix = "logo_";
		animation.mGameObject = preloader.gameObject;
		animation.onComplete = "endAnimation";
		obj<WebPreloader>("WebPreloader", ui).thumbsObject = obj("Thumbs", ui);
	}

	static GameObject transitionPrefab() {
		GameObject go = prefab("Transition");
		Transition transition = go.AddComponent<Transition>();
		// The transition's UI and both of its tweens are children of the prefab, so none of them
		// is active here.
		transition.uiRoot = obj("TransitionUI", go);
		transition.startTween = tween(obj("TransitionStart", transition.uiRoot), 0);
		transition.endTween = tween(obj("TransitionEnd", transition.uiRoot), 0);
		transition.loadingBar = obj<UISpriteAnimation>("LoadingBar", transition.uiRoot);
		return go;
	}

	static GameObject purchaseFailedPrefab() {
		GameObject go = prefab("PurchaseFailed");
		go.AddComponent<PurchaseFailed>();
		button("PurchaseFailedCancel", go);
		return go;
	}

	static void titlescreen() {
		GameObject ui = uiRoot("TitleUI");
		navigate("Play", ui, "LevelSelect");
		navigate("SettingsButton", ui, "Settings");
		navigate("CreditsButton", ui, "Credits");
		button("MoreGames", ui).AddComponent<MoreGamesButton>().zone = MoreGamesButton.mZones.titlescreen;
		button("Cobrand", ui).AddComponent<CobrandButton>();
		obj<UILabel>("Fps", ui).gameObject.AddComponent<FpsCounter>();
	}

	static void levelSelect() {
		GameObject ui = uiRoot("LevelSelectUI");
		LevelSelect select = obj<LevelSelect>("LevelSelect", ui);
		select.packs = obj<UITable>("Packs", ui, -300);
		for (int i = 0; i < PersistentObjectData.maxPacks; i++)
			button("Pack" + (i + 1), select.packs.gameObject, null, 0, -100 * i);
		select.levels = obj<UITable>("Levels", ui, 100);
		for (int i = 0; i < PersistentObjectData.maxLevels; i++)
			button("Level" + (i + 1), select.levels.gameObject, null, 100 * (i % 5), -100 * (i / 5));
		// Reversed range, from the table's place to 800 below it; tween1Complete is called when it
		// ends.
		select.tween1 = tween(select.levels.gameObject, 0, select.tween1Complete, 0, -800);
		select.slider = obj("Slider", ui, -400);
		// Garage also builds a Next, so after the Garage loads, named["Next"] refers to that one.
		button("Next", ui);
		navigate("Back", ui, "Titlescreen");
	}

	static void garage() {
		Garage garage = obj<Garage>("Garage");
		garage.mCamera = obj("GarageCamera", null, 0, 2, -8).transform;
		GameObject ui = uiRoot("GarageUI");
		garage.selectButton = button("Select", ui);
		garage.buyButton = button("Buy", ui);
		button("Right", ui);
		button("Left", ui);
		button("Next", ui);
		navigate("Back", ui, "LevelSelect");
	}

	static void settings() {
		GameObject ui = uiRoot("SettingsUI");
		Settings settings = obj<Settings>("Settings", ui);
		settings.musicSlider = knob("MusicKnob", ui, settings.gameObject, "updateMusic", -200);
		settings.soundSlider = knob("SoundKnob", ui, settings.gameObject, "updateSound", 200);
		settings.analyticsCheck = obj<UIToggle>("AnalyticsCheck", ui);
		// Checked while the root is still inactive, so the toggle is already on when Settings
		// wakes.
		settings.analyticsCheck.value = true;
		button("ResetProgress", ui);
		button("ResetTransactions", ui);
		navigate("Back", ui, "Titlescreen");
	}

	static void credits() {
		GameObject ui = uiRoot("CreditsUI");
		Credits credits = obj<Credits>("Credits", ui);
		credits.grid = obj<UIGrid>("Games", ui);
		// One button for each entry gameUrls already holds, stored in that entry's gameObject
		// field; an empty array builds none.
		for (int i = 0; i < credits.gameUrls.Length; i++)
			credits.gameUrls[i].gameObject = button("Game" + (i + 1), credits.grid.gameObject);
		button("Logo", ui).AddComponent<LogoButton>();
		button("Facebook", ui);
		navigate("Back", ui, "Titlescreen");
	}

	/// <summary>Level L of pack P: the car starts at the origin and parks on two spots in turn.</summary>
	static void map(int pack, int level) {
		GameObject world = obj("World");
		Camera mainCamera = obj<Camera>("MainCamera", world, 0, 10, -10);
		mainCamera.gameObject.tag = "MainCamera";
		// ~32: every layer but UI.
		mainCamera.cullingMask = ~(1 << UI_LAYER);
		obj<LensFlare>("Lamp", world, 0, 8, 20).gameObject.AddComponent<DimFlares>();

		GameObject car = obj("PlayerCar", world);
		car.AddComponent<CarController>();
		car.AddComponent<Rigidbody>();
		car.AddComponent<CarCollider>();
		CarSkinContainer skins = car.AddComponent<CarSkinContainer>();
		// Five skins, each with its own brake lights, reverse lights, body and spot light,
		// numbered from 1.
		skins.cars = new CarSkinElement[5];
		for (int i = 0; i < skins.cars.Length; i++) {
			skins.cars[i] = obj<CarSkinElement>("Skin" + (i + 1), car);
			skins.cars[i].brakeLights = obj("BrakeLights" + (i + 1), skins.cars[i].gameObject);
			skins.cars[i].reverseLights = obj("ReverseLights" + (i + 1), skins.cars[i].gameObject);
			CarSkinMaterial paint = skins.cars[i].gameObject.AddComponent<CarSkinMaterial>();
			GameObject body = obj("Body" + (i + 1), skins.cars[i].gameObject);
			body.AddComponent<Renderer>();
			// Each body carries three materials, named Day, Dusk and Night in that order.
			paint.objects = new[] { new CarSkinMaterial.GameObjectMaterial { gameObject = body, materials = new[] { new Material { name = "Day" }, new Material { name = "Dusk" }, new Material { name = "Night" } } } };
			paint.spotLight = obj("SpotLight" + (i + 1), skins.cars[i].gameObject);
		}

		ParkingManager parking = obj<ParkingManager>("ParkingManager", world);
		parking.playerCar = car;
		parking.cinematicIntro = obj("CinematicIntro", world);
		// Enabled at build, so the intro runs for five seconds once the map is active and then
		// calls cinematicComplete.
		animation(parking.cinematicIntro, 5, parking.cinematicComplete);
		parking.cameraRig = obj<AutoCam>("CameraRig", world);
		GameObject camPivot = obj("CameraPivot", parking.cameraRig.gameObject);
		CameraAnimation camAnimation = camPivot.AddComponent<CameraAnimation>();
		parking.arrowCarPrefab = prefab("Arrow");
		// Spots move out with the level number: level 1 puts Spot1 at z 11 and Spot2 at x 8, z 21.
		parking.parkingSpotArray = new[] { obj("Spot1", world, 0, 0, 10 + level), obj("Spot2", world, 8, 0, 20 + level) };
		// Spot2 is turned 90 degrees about y; the example copies this rotation onto the car when
		// it parks there.
		parking.parkingSpotArray[1].transform.eulerAngles = new Vector3(0, 90, 0);

		AmbientLight light = obj<AmbientLight>("AmbientLight", world);
		// One sky per pack: pack 2 uses Sky2.
		light.skyMat = new Material { name = "Sky" + pack };
		light.ambient = new Color(0.5f, 0.5f, 0.6f);
		// Cycles 0, 1, 2 with the level: level 1 gives 0, level 3 gives 2, level 4 gives 0 again,
		// level 5 gives 1.
		light.carMatIndex = (level - 1) % 3;

		GameObject ui = uiRoot("LevelUI");
		LevelUIManager levelUI = obj<LevelUIManager>("LevelUIManager", ui);
		// uiRoot has just made LevelUICamera, this root's camera, so the lookup finds the current
		// map's camera.
		levelUI.uiCamera = get<UICamera>("LevelUICamera");
		levelUI.introPanel = obj("IntroPanel", ui);
		button("SkipIntro", levelUI.introPanel);
		levelUI.tutorialPanel = obj("TutorialPanel", ui);
		TutorialPanel tutorial = levelUI.tutorialPanel.AddComponent<TutorialPanel>();
		tutorial.moreGamesObject = button("TutorialMoreGames", levelUI.tutorialPanel);
		tutorial.moreGamesObject.AddComponent<MoreGamesButton>().zone = MoreGamesButton.mZones.tutorial;
		tutorial.moreGamesObject2 = obj("TutorialMoreGames2", levelUI.tutorialPanel);
		levelUI.startFlag = obj("StartFlag", ui);
		// Like the intro, it plays whenever its object is active in the hierarchy and calls
		// startFlagComplete after one second.
		animation(levelUI.startFlag, 1, levelUI.startFlagComplete);

		levelUI.hudPanel = obj("Hud", ui);
		// Minutes, seconds and hundredths in that order; the example reads them back by these
		// names.
		levelUI.timeLabel = new[] { obj<UILabel>("Minutes", levelUI.hudPanel), obj<UILabel>("Seconds", levelUI.hudPanel), obj<UILabel>("Hundredths", levelUI.hudPanel) };
		levelUI.lifeHolder = new[] { obj("Life1", levelUI.hudPanel), obj("Life2", levelUI.hudPanel), obj("Life3", levelUI.hudPanel) };
		levelUI.hitCarSprite = obj("HitCar", levelUI.hudPanel);
		button("Pause", levelUI.hudPanel);
		button("SkipLevel", levelUI.hudPanel);
		button("SkipAds", levelUI.hudPanel).AddComponent<SkipAdsButton>();
		MobileController1 controls = obj<MobileController1>("Controls", levelUI.hudPanel);
		controls.accButton = obj<IsPressedButton>("Gas", levelUI.hudPanel, 500, -300);
		controls.brakeButton = obj<IsPressedButton>("Brake", levelUI.hudPanel, 350, -300);
		controls.wheelControllerScript = obj<SteeringWheelScript>("SteeringWheel", levelUI.hudPanel, -450, -250);
		controls.shiftStick = obj<ShiftStick>("ShiftStick", levelUI.hudPanel, 200, -300);
		controls.shiftStick.animatorObject = controls.shiftStick.gameObject.AddComponent<Animator>();
		levelUI.carController = controls;

		GameObject pause = obj("PausePanel", ui);
		PausePanel pausePanel = pause.AddComponent<PausePanel>();
		levelUI.pausePanel = pausePanel;
		pausePanel.mainPanel = obj("PauseMain", pause);
		button("Resume", pausePanel.mainPanel);
		button("Menu", pausePanel.mainPanel);
		button("SettingsToggle", pausePanel.mainPanel);
		pausePanel.soundPanel = obj("SoundPanel", pause);
		// The pause knobs report to the pause panel's object, not to a Settings object.
		pausePanel.musicKnob = knob("PauseMusicKnob", pausePanel.soundPanel, pause, "updateMusic", -100);
		pausePanel.soundKnob = knob("PauseSoundKnob", pausePanel.soundPanel, pause, "updateSound", 100);
		pausePanel.camPanel = obj("CamPanel", pause);
		pausePanel.lockCam = obj<UIToggle>("LockCam", pausePanel.camPanel);
		pausePanel.lowCamView = obj<UIToggle>("LowCamView", pausePanel.camPanel);
		pausePanel.topCamView = obj<UIToggle>("TopCamView", pausePanel.camPanel);
		// Top view starts checked; lock and low view start unchecked.
		pausePanel.topCamView.value = true;

		levelUI.completePanel = obj("CompletePanel", ui);
		button("CompleteNext", levelUI.completePanel);
		button("CompleteRestart", levelUI.completePanel);
		button("CompleteGarage", levelUI.completePanel);
		button("CompleteMoreGames", levelUI.completePanel).AddComponent<MoreGamesButton>().zone = MoreGamesButton.mZones.endscreen;
		levelUI.endPanel = obj("EndPanel", ui);
		button("EndRestart", levelUI.endPanel);
		button("EndSettings", levelUI.endPanel);

		TweenList tweens = obj<TweenList>("Tweens", ui);
		// Every tween in an entry takes the entry's group. Show tweens slide their panel up from
		// 800 below, and hide tweens slide it from its place down to 800 below. The camera entries
		// move the pivot only 2 units, low view down to -2 and top view from -2 back up, and both
		// call endCamAnimation.
		tweens.localTweens = new[] {
			tweenEntry("CarHitStart", 0, tween(levelUI.hitCarSprite, 0, levelUI.completeHitCar)),
			tweenEntry("EndPanelShow", 0, tween(levelUI.endPanel, 0)),
			tweenEntry("CompletePanelShow", 0, tween(levelUI.completePanel, 0)),
			tweenEntry("MainShow", 1, tween(pausePanel.mainPanel, 1)),
			tweenEntry("MainHide", 2, tween(pausePanel.mainPanel, 2, pausePanel.completeResumeTween, 0, -800)),
			tweenEntry("SettingsShow", 1, tween(pausePanel.soundPanel, 1, pausePanel.completeSettingsShow), tween(pausePanel.camPanel, 1)),
			tweenEntry("SettingsHide", 2, tween(pausePanel.soundPanel, 2, pausePanel.completeSettingsHide, 0, -800), tween(pausePanel.camPanel, 2, null, 0, -800)),
			tweenEntry("CamLowView", 1, tween(camPivot, 1, camAnimation.endCamAnimation, 0, -2)),
			tweenEntry("CamTopView", 2, tween(camPivot, 2, camAnimation.endCamAnimation, -2, 0)),
		};
	}

	static TweenList.CustomNguiTween tweenEntry(string name, int group, params UITweener[] members) {
		TweenList.CustomNguiTween entry = new TweenList.CustomNguiTween { name = name, tweenGroup = group };
		// The entry keeps the tweened objects, not the tweener components. ConvertAll keeps their
		// order, and an empty member list gives an empty array.
		entry.tweens = System.Array.ConvertAll(members, t => t.gameObject);
		return entry;
	}
}
