using UnityEngine;


/// <summary>
/// Controls the cobrand of the WebSite
/// where the game is placed.
/// </summary>
public class WebManager : CustomUnitySingletonPersistent<WebManager> {

	//Sub-domain for a particular site
	public static string[] cobrandUrls = {
		"",
		"http://www.dailyfreegames.com/",
		"http://gamesfree.com/",
		"http://www.gamesxl.com/",
		"http://www.freeonlinegames.com/",
		"http://jsoftj.com/",
        "",
		"http://www.nowgamez.com/",
		"http://trochoivui.com/",
		"http://www.y8.com/",
	} ;
	
	//Cobrand related Sprites
	public static string[] cobrandSpriteName = {
		"",
		"DAILYFREEGAMES",
		"GAMESFREE",
		"GAMESXL",
		"",
		"JSOFTJ",
        "",
		"NOWGAMEZ",
		"TROCHOIVUI",
		"Y8"
	};
	
	//Cobrand Names
	public static string[] cobrandName = {
		"SIMPLE",
		"DAILYFREEGAMES",
		"GAMESFREE",
		"GAMESXL",
		"FOG",
		"JSOFTJ",
		"MYPLAYYARD",
		"NOWGAMEZ",
		"TROCHOIVUI",
		"Y8"
	};		

	//Cobrand Object
	public Cobrands cobrand;

	//URL for more games
	public string moreGamesUrl;
    public string gameName;
	
	public string appStore = "https://itunes.apple.com/am/app/skill-3d-parking-mall-madness/id000000000?mt=8";
	public string googlePlay = "https://play.google.com/store/apps/details?id=com.calnenia.Skill3DParkingMallMadness";
	public string amazon = string.Empty;
	
	void Start () {
	}
	
	/// <summary>
	/// Redirect to more games area in the client webpage.
	/// </summary>
	public void moreGamesClick(string gameZone) {
		// utm_content becomes "simple" or "cobrand", then "|" and the zone. For example, a cobrand
		// with zone "menu" gives "cobrand|menu".
		string utmContent = cobrand == Cobrands.simple ? "simple" : "cobrand";
        string url = moreGamesUrl + "?utm_campaign=" + gameName + 
            "&utm_source=' + window.location.hostname.replace('www','') + '" +
            "&utm_medium=game_referral&utm_content=" + utmContent + "|" + gameZone;
        // The page evaluates the utm_source expression, so it must not pass through OpenURL's escaping.
        if (Application.isWebPlayer)
            Application.ExternalEval("window.location='" + url + "';");
        else
            UtilParking.OpenURL(url);
	}
	
	/// <summary>
	/// Redirect to cobrand page.
	/// </summary>
	public void cobrandClick() {
		// The enum value indexes cobrandUrls directly, so the array order must match the enum.
		UtilParking.OpenURL(cobrandUrls[(int) cobrand]);
	}
	
	/// <summary>
	/// Open the URL for download the game from AppStore
	/// </summary>
	public void appStoreClick() {
		UtilParking.OpenURL(appStore);
	}
	
	/// <summary>
	/// Open the URL for download the game from GooglePlay
	/// </summary>
	public void googlePlayClick() {
		UtilParking.OpenURL(googlePlay);
	}
	
	/// <summary>
	/// Open the URL for download the game from Amazon
	/// </summary>
	public void amazonClick() {
		UtilParking.OpenURL(amazon);
	}
	
	/// <summary>
	/// Values are indexes into cobrandUrls, cobrandSpriteName and cobrandName. A new entry must go
	/// at the same position in all four.
	/// </summary>
	public enum Cobrands {
		simple			= 0,
		dailyfreegames	= 1,
		gamesfree		= 2,
		gamesxl			= 3,
		fog				= 4,
		jsoftj			= 5,
		myPlayYard      = 6,
		nowgamez		= 7,
		trochoivui		= 8,
		y8				= 9,
	}
}
