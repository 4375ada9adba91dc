/*
 * Checks how the game opens external links and adapts to portal cobrands. UtilParking.OpenURL
 * opens the URL directly off the web player, but on web player platforms it evaluates a JavaScript
 * window.location assignment instead. Tests set Application.platform and the WebManager cobrand,
 * then read Application.lastURL and lastExternalEval to see which path ran. bootWithCobrand and
 * openTutorial prepare the preloader and tutorial states that the cobrand tests inspect.
 */
using UnityEngine;
using Unibill.Impl;
using Xunit;

public class WebTests : GameTest {

	static WebManager web { get { return WebManager.Instance; } }

	/// <summary>
	/// The cobrand is set right after the preloader loads and before run, so objects set up during
	/// boot already see it.
	/// </summary>
	static void bootWithCobrand(WebManager.Cobrands cobrand) {
		Host.LoadScene("Preloader");
		Scenes.get<WebManager>("WebManager").cobrand = cobrand;
		run(0.2f);
	}

	static void openTutorial() {
		// The scene transition needs about 3.5 simulated seconds, and the intro must be skipped
		// before the tutorial panels are checked.
		TransitionManager.Instance.navigateToScene("Map_1_1");
		run(3.5f);
		LevelUIManager.Instance.skipIntro();
		run(0.1f);
	}

	[Fact]
	public void openUrlGoesThroughThePageInTheWebPlayer() {
		UtilParking.OpenURL("http://example.com/a'b");
		Assert.Equal("http://example.com/a'b", Application.lastURL);
		// Off the web player nothing is evaluated; on it, the quote in the URL is escaped with a
		// backslash inside the single-quoted JavaScript string.
		Assert.Null(Application.lastExternalEval);
		Application.platform = RuntimePlatform.WindowsWebPlayer;
		UtilParking.OpenURL("http://example.com/a'b");
		Assert.Equal("window.location='http://example.com/a\\'b';", Application.lastExternalEval);
	}

	[Fact]
	public void moreGamesLinkCarriesTheCampaignZoneAndCobrand() {
		bootInto("Titlescreen");
		Scenes.get("MoreGames").SendMessage("OnClick");
		// The source in the middle is left unchecked; the content parameter joins the cobrand name
		// and the button zone with a pipe.
		Assert.StartsWith("http://www.examplestudio.example/games?utm_campaign=parking&utm_source=", Application.lastURL);
		Assert.EndsWith("&utm_medium=game_referral&utm_content=simple|button_titlescreen", Application.lastURL);
		web.cobrand = WebManager.Cobrands.gamesxl;
		Application.platform = RuntimePlatform.OSXWebPlayer;
		Scenes.get("MoreGames").SendMessage("OnClick");
		// On a web player with a portal cobrand, the source is built from the page hostname at
		// runtime, and the content tag reads cobrand instead of the cobrand name.
		Assert.Equal("window.location='http://www.examplestudio.example/games?utm_campaign=parking&utm_source=' + window.location.hostname.replace('www','') + '&utm_medium=game_referral&utm_content=cobrand|button_titlescreen';", Application.lastExternalEval);
		Application.platform = RuntimePlatform.Android;
		web.appStoreClick();
		Assert.Equal(web.appStore, Application.lastURL);
		web.googlePlayClick();
		Assert.Equal(web.googlePlay, Application.lastURL);
		web.amazonClick();
		// amazonClick opens an empty URL in this setup.
		Assert.Equal("", Application.lastURL);
	}

	[Fact]
	public void givenCobrandShowsItsLogoLinkAndPortalRules() {
		bootWithCobrand(WebManager.Cobrands.y8);
		Assert.Equal(WebManager.Cobrands.y8, web.cobrand);
		// This cobrand hides the preloader thumbnails, while the cobrand in the next test keeps
		// them.
		Assert.False(Scenes.get("Thumbs").activeSelf);
		TransitionManager.Instance.navigateToScene("Titlescreen");
		run(3.5f);
		Assert.Equal("logo_Y8", Scenes.get<UISprite>("Cobrand").spriteName);
		Assert.Equal("logo_Y8", Scenes.get<UIButton>("Cobrand").normalSprite);
		Scenes.get("Cobrand").SendMessage("OnClick");
		Assert.Equal("http://www.y8.com/", Application.lastURL);
		openTutorial();
		// This cobrand swaps the tutorial's more-games panel for the alternate one.
		Assert.False(Scenes.get("TutorialMoreGames").activeSelf);
		Assert.True(Scenes.get("TutorialMoreGames2").activeSelf);
	}

	[Fact]
	public void cobrandWithoutALogoHidesItAndSimpleKeepsTheThumbnails() {
		bootWithCobrand(WebManager.Cobrands.fog);
		Assert.True(Scenes.get("Thumbs").activeSelf);
		TransitionManager.Instance.navigateToScene("Titlescreen");
		run(3.5f);
		// A cobrand without a logo disables the sprite.
		Assert.False(Scenes.get<UISprite>("Cobrand").enabled);
		// Changing to simple after boot still sets the tutorial panels, because openTutorial runs
		// afterwards.
		web.cobrand = WebManager.Cobrands.simple;
		openTutorial();
		Assert.True(Scenes.get("TutorialMoreGames").activeSelf);
		Assert.False(Scenes.get("TutorialMoreGames2").activeSelf);
	}

	[Fact]
	public void creditsShowAndOpenTheLinksOfTheBillingPlatform() {
		// The billing platform is set through the boot hook, so Credits sees it when it loads:
		// Game1 shows and Game2 stays hidden.
		bootInto("Credits", () => Unibiller.BillingPlatform = BillingPlatform.AmazonAppstore);
		Credits credits = Scenes.get<Credits>("Credits");
		Assert.True(Scenes.get("Game1").activeSelf);
		Assert.False(Scenes.get("Game2").activeSelf);
		credits.game1Click();
		Assert.Equal(credits.gameUrls[0].AmazonAppstore, Application.lastURL);
		Unibiller.BillingPlatform = BillingPlatform.AppleAppStore;
		credits.game2Click();
		Assert.Equal(credits.gameUrls[1].AppleAppStore, Application.lastURL);
		// A platform value other than the two named above falls back to the GooglePlay link.
		Unibiller.BillingPlatform = (BillingPlatform)7;
		credits.game2Click();
		Assert.Equal(credits.gameUrls[1].GooglePlay, Application.lastURL);
		credits.logoClick();
		Assert.Equal(credits.mainSiteUrl, Application.lastURL);
		credits.facebookClick();
		Assert.Equal(credits.facebookUrl, Application.lastURL);
	}
}
