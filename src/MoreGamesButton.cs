/*
 * Sends a zone-specific identifier to WebManager when the more-games button is clicked.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour {

	public enum mZones
	{
	 titlescreen,
	 tutorial,	
	 endscreen,
	 mapselect,
	 garage,
	 game,
	 preloader
	};

	public mZones zone;
	/// <summary>
	/// Indexed by the mZones value, so the entries must keep the same order as the enum members.
	/// </summary>
	string[] zones = new string[]{
	"button_titlescreen",
	"button_tutorial",
	"button_endscreen",
	"button_mapselect",
	"button_garage",
	"button_game",
	"button_preloader"};

	// Use this for initialization
	void Start () {
		
	}

	void OnClick(){
		if (enabled) {
			CustomUnitySingletonPersistent<WebManager>.Instance.moreGamesClick(zones[(int)zone]);
		}
	}
}
