/*
 * Runs the in-level HUD and panels. Start leaves only the intro panel visible; the flow then goes
 * intro, optional tutorial or start flag, then startFlagComplete shows the HUD and starts the game
 * in ParkingManager. Update draws ParkingManager.levelTime every frame, and the end-of-level
 * buttons save progress through DataManager and load map scenes named from the 0-based pack and
 * level plus one.
 */
using UnityEngine;

public class LevelUIManager : CustomUnitySingleton<LevelUIManager> {

	public UILabel[] timeLabel;

	public GameObject[] lifeHolder;

	public PausePanel pausePanel;

	public GameObject completePanel,endPanel,hitCarSprite;

	public GameObject hudPanel;

	public GameObject introPanel;

	public UICamera uiCamera;

	public ControllerBase carController;

	public GameObject startFlag;

	public GameObject tutorialPanel;

	void Start () {
		pausePanel.gameObject.SetActive(false);
		completePanel.gameObject.SetActive(false);
		endPanel.gameObject.SetActive(false);
		hitCarSprite.SetActive(false);
		startFlag.SetActive(false);
		hudPanel.SetActive(false);
		introPanel.SetActive(true);
		tutorialPanel.SetActive(false);
	} 

	public void skipIntro(){
		ParkingManager.Instance.cinematicComplete();
	}

	public void startTutorial(){
		introPanel.SetActive(false);
		tutorialPanel.SetActive(true);
	}

	public void startTimer(){
		introPanel.SetActive(false);
		startFlag.SetActive(true);
	}
	
	public void startFlagComplete(){
		startFlag.SetActive(false);
		hudPanel.SetActive(true);
		ParkingManager.Instance.startGame();
	}

	void Update () {
		float timef=ParkingManager.Instance.levelTime;
		// For 65.5 seconds the labels read 01, 05 and 50; minutes past 99 print three digits.
		timeLabel[0].text= string.Format("{0:00}", (int)(timef/60));
		timeLabel[1].text= string.Format("{0:00}", (int)(timef%60));
		timeLabel[2].text= string.Format("{0:00}", (int)(timef*100)%100);
	}
	
	public void lifeLost(int lifeIconIndex){
		// An index past the end of lifeHolder is ignored; the increment changes only the local
		// parameter.
		if (lifeIconIndex<(lifeHolder.Length))
			lifeHolder[lifeIconIndex++].SetActive(false);
	}

	public void hitCar(){
		hitCarSprite.SetActive(true);
		TweenManger.Instance.playForward("CarHitStart");
	}
	
	public void completeHitCar(){
		hitCarSprite.SetActive(false);
	}
	
	public void lostGame(){
		endPanel.gameObject.SetActive(true);
		TweenManger.Instance.playForward("EndPanelShow");
	}


	public void winGame(){
		completePanel.SetActive(true);
		TweenManger.Instance. playForward("CompletePanelShow");
		// Progress is saved before any button is pressed; Next and Garage move on to the next level.
		DataManager.Instance.levelComplete(1);
	}

	public void pauseClick(){
		// Pause works only from the Game state, so presses during the intro or an existing pause
		// do nothing.
		if (ParkingManager.Instance.currentState == ParkingManager.ParkingState.Game) {
			ParkingManager.Instance.currentState = ParkingManager.ParkingState.Pause;
			pausePanel.setActive();
		}
	}

	public void inputSetting(bool value){
		// Turning off the UI camera stops input on every UI element it serves.
		uiCamera.enabled = value;
	}

	public void skipAdsClick(){
		StoreManager.Instance.BuyRemoveAds(()=>{},null);
	}


	public void skipLevelClick(){


		// After a successful purchase the level is marked complete, advanced, and its map loaded;
		// the second callback is empty.
		StoreManager.Instance.BuySkipLevel (DataManager.Instance.currentPack,DataManager.Instance.currentLevel, () => {
			
			DataManager.Instance.levelComplete(1);
			DataManager.Instance.setNextLevel();
			TransitionManager.Instance.navigateToScene("Map_"+(DataManager.Instance.currentPack+1)+"_"+(DataManager.Instance.currentLevel+1));
			
		},()=>{
			
		});
	}


	public void nextClick(){
		// A press while a transition runs is ignored, so the level moves on only once.
		if (!TransitionManager.Instance.isLocked)
			DataManager.Instance.setNextLevel();
		// Navigation is still requested while locked; the scene name uses whatever indices
		// setNextLevel has left.
		TransitionManager.Instance.navigateToScene("Map_"+(DataManager.Instance.currentPack+1)+"_"+(DataManager.Instance.currentLevel+1));
	}


	public void garageClick(){
		if (!TransitionManager.Instance.isLocked)
			DataManager.Instance.setNextLevel();
		TransitionManager.Instance.navigateToScene("Garage");
	}


	public void restartClick(){
		// Reloads the same map, since no index changes, with skipIntro set in the persistent data.
		DataManager.Instance.persistentObject.skipIntro=true;
		TransitionManager.Instance.navigateToScene("Map_"+(DataManager.Instance.currentPack+1)+"_"+(DataManager.Instance.currentLevel+1));
	}


	public void settingsClick(){
		TransitionManager.Instance.navigateToScene("Settings");
	}
	
}
