/*
 * Builds the credits screen's links to the studio site, its social page and other games, each
 * entry holding one store link per billing platform. Start hides any game entry that has no link
 * for the current billing platform and then re-lays out the grid. The click handlers open links
 * through UtilParking, picking the store field that matches the same platform value.
 */
using UnityEngine;


using System;


public class Credits : MonoBehaviour {

	[Serializable]
	public class GameUrlClass {
		public string GooglePlay;
		public string AppleAppStore;
		public string AmazonAppstore;
		public GameObject gameObject;
	}

	public UIGrid grid;
	public string mainSiteUrl="http://www.examplestudio.example" ;
	public string facebookUrl="https://www.facebook.com/ExampleStudio";

	public GameUrlClass[] gameUrls=new GameUrlClass[]{
			new GameUrlClass{
				GooglePlay="https://play.google.com/store/apps/details?id=com.examplestudio.game1",
				AppleAppStore="https://itunes.apple.com/us/app/example-game-1/id000000001?mt=8",
				AmazonAppstore="http://www.amazon.com/ExampleStudio-Game-1/dp/B000000001"
			},
			new GameUrlClass{
				GooglePlay="https://play.google.com/store/apps/details?id=com.examplestudio.game2",
				AppleAppStore="https://itunes.apple.com/us/app/example-game-2/id000000002?mt=8",
				AmazonAppstore=""
			}
	};
	
	
	void Start () {
		
		foreach(var gameUrl in gameUrls){
			
			// A platform that matches none of the three cases hides nothing.
			switch (Unibiller.BillingPlatform){
			case Unibill.Impl.BillingPlatform.GooglePlay:
				if(string.IsNullOrEmpty(gameUrl.GooglePlay))
					gameUrl.gameObject.SetActive(false);
				break;
			case Unibill.Impl.BillingPlatform.AppleAppStore:
				if(string.IsNullOrEmpty(gameUrl.AppleAppStore))
					gameUrl.gameObject.SetActive(false);
				break;
			case Unibill.Impl.BillingPlatform.AmazonAppstore:
				if(string.IsNullOrEmpty(gameUrl.AmazonAppstore))
					gameUrl.gameObject.SetActive(false);
				break;
			}	
		}
		
		// Repositioning after the loop lets the grid lay out only the entries still active,
		// closing gaps left by hidden ones.
		if(grid!=null)
			grid.Reposition();
		
	}
	
	public void logoClick() {
		UtilParking.OpenURL(mainSiteUrl);
	}
	
	public void facebookClick() {
		
		UtilParking.OpenURL(facebookUrl);
	}
	
	public void gameUrlClick(int index){
		
		// Starts from the first store field, so a platform matched by no case still opens that
		// link; index must lie within gameUrls.
		string url=gameUrls[index].GooglePlay;
		
		switch (Unibiller.BillingPlatform){
		case Unibill.Impl.BillingPlatform.GooglePlay:
			url=gameUrls[index].GooglePlay;
			break;
		case Unibill.Impl.BillingPlatform.AppleAppStore:
			url=gameUrls[index].AppleAppStore;
			break;
		case Unibill.Impl.BillingPlatform.AmazonAppstore:
			url=gameUrls[index].AmazonAppstore;
			break;
		}
		
		UtilParking.OpenURL(url);
		
	}
	
	/// <summary>
	/// Fixed-index wrappers for UI callbacks that take no argument: game2Click opens entry 1.
	/// </summary>
	public void game1Click() {
		gameUrlClick(0);
	}
	
	
	public void game2Click() {
		gameUrlClick(1);
	}

}
