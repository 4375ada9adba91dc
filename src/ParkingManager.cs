/*
 * Runs a parking level. It shows or skips the intro, then hands off to the tutorial or the timer.
 * While in the Game state it counts level time, points an arrow at the current spot, and checks
 * whether the car is parked there. Spots are reached in array order, and parking in the last one
 * wins. Losing all health through carCollision loses. ControllerBase reads currentState to decide
 * whether player input moves the car.
 */
using UnityEngine;

public class ParkingManager: CustomUnitySingleton<ParkingManager> { 

	const float UI_WIN_DELAY = 0.8f;
	const float MAX_DISTANCE_TO_PARK = 0.8f;
	const float MAX_ROTATION_TO_PARK = 6; 
	const float MAX_VELOCITY_TO_PARK = 2.5f; 
	const int MAX_HEALTH = 3;

	public enum ParkingState{
		Pause,
		Init,
		Game,
		Win,
		Lose
	}
	
	public GameObject[] parkingSpotArray;

	public GameObject cinematicIntro;
	public GameObject playerCar;
	public AutoCam cameraRig;
	public GameObject arrowCarPrefab;

	Vector3 ARROW_OFFSET = new Vector3 (0,1.8f,0); // keep it here to change on design time. But be carefull, a change here can cause changes in model size.

	GameObject arrowCar;
	int _currentParkingIndex = 0;

	[HideInInspector]
	public ParkingState currentState = ParkingState.Init;

	[HideInInspector]
	public float levelTime = 0;

	int health = MAX_HEALTH;




	// Use this for initialization
	void Start()
	{
		if(CustomSingleton<DataManager>.Instance.persistentObject.skipIntro){
			cinematicIntro.SetActive(false);
			cameraRig.gameObject.SetActive(true);	
		}else{
			cinematicIntro.SetActive(true);
			cameraRig.gameObject.SetActive(false);	
		}
		
		// When the transition ends, an interstitial ad may be shown. If the intro was skipped,
		// play starts at once and skipIntro is cleared, so a later load plays the intro again.
		CustomUnitySingletonPersistent<TransitionManager>.Instance.endCallback = delegate() { 
			if (CustomSingleton<DataManager>.Instance.persistentObject.allowAds && !Application.isWebPlayer)
					CustomUnitySingletonPersistent<AdManager>.Instance.ShowInterstitialAd();
					if (CustomSingleton<DataManager>.Instance.persistentObject.skipIntro){
						cinematicComplete();
						CustomSingleton<DataManager>.Instance.persistentObject.skipIntro = false;
					}
		};

	}

	/// <summary>
	/// Static, so the tutorial runs once per application run across level loads; later levels start
	/// the timer directly.
	/// </summary>
	static bool isTutorialDone = false;

	public void cinematicComplete(){
		cinematicIntro.SetActive(false);
		cameraRig.gameObject.SetActive(true);
		if(!isTutorialDone) {
			CustomUnitySingleton<LevelUIManager>.Instance.startTutorial ();
			isTutorialDone = true;
		}else{
			CustomUnitySingleton<LevelUIManager>.Instance.startTimer();	
		}
	}
	
	public void tutorialDone(){
		CustomUnitySingleton<LevelUIManager>.Instance.startTimer();
	}

	public void startGame(){
		currentState = ParkingState.Game;
	}
	
	void Update () {
		if(currentState == ParkingState.Game){
			levelTime += Time.deltaTime;

			updateArrow();
	
			float distance = Vector3.Distance(playerCar.transform.position,parkingSpotArray[_currentParkingIndex].transform.position);
			float angle = Mathf.Abs(Mathf.DeltaAngle(playerCar.transform.eulerAngles.y, parkingSpotArray[_currentParkingIndex].transform.eulerAngles.y));
			// A spot counts only within 0.8 units, under 6 degrees of yaw difference and under 2.5
			// speed. For example, 0.5 units away, 3 degrees off, moving at 1.0 moves on to the
			// next spot.
			if( distance < MAX_DISTANCE_TO_PARK  && angle < MAX_ROTATION_TO_PARK ){
				if(playerCar.rigidbody.velocity.magnitude < MAX_VELOCITY_TO_PARK){
					if(_currentParkingIndex == (parkingSpotArray.Length -1)){
						currentState = ParkingState.Win;
						CustomUnitySingleton<LevelUIManager>.Instance.Invoke("winGame",UI_WIN_DELAY);
					}else{
						_currentParkingIndex++;
					}
				}
			}
		}
	}
	
	void updateArrow(){
		if(arrowCar != null){
			//Arrow
			arrowCar.SetActive( Vector3.Distance(playerCar.transform.position,parkingSpotArray[_currentParkingIndex].transform.position) > 5); 
			arrowCar.transform.position = playerCar.transform.position + ARROW_OFFSET;
			arrowCar.transform.LookAt( new Vector3 (parkingSpotArray[_currentParkingIndex].transform.position.x ,arrowCar.transform.position.y,parkingSpotArray[_currentParkingIndex].transform.position.z) );
		}else if(arrowCarPrefab != null){
			arrowCar = (GameObject)Instantiate(arrowCarPrefab);
		}
	}
	
	public void carCollision(){
		if( health > 0 ) {
			CustomUnitySingleton<LevelUIManager>.Instance.hitCar ();
			// Passes the lives lost before this hit: 0 on the first hit, 1 on the second, 2 on the
			// third, after which health is 0 and the level is lost.
			CustomUnitySingleton<LevelUIManager>.Instance.lifeLost(MAX_HEALTH - health);
			--health;
			if(health <= 0){
				currentState = ParkingState.Lose;
				CustomUnitySingleton<LevelUIManager>.Instance.Invoke("lostGame",UI_WIN_DELAY);
			}
		}
	}
}
