/*
 * Lets the player browse cars by sliding the camera one fixed step per car, with cIndex tracking
 * the car in view. A move locks further moves until its tween finishes and endCamAnimation unlocks
 * them. Before each move, startCamAnimation sets the select and buy buttons for the new index from
 * DataManager's current car and bought list. Selecting or buying a car writes cIndex into
 * DataManager.currentCar.
 */
using UnityEngine;

public class Garage : MonoBehaviour {

	public Transform mCamera;
	/// <summary>
	/// Camera offset per car: with cIndex 3 the camera is 42 units along x from its start.
	/// </summary>
	private Vector3 CAMERA_STEP=new Vector3(14,0,0);
	
	public GameObject selectButton;
	public GameObject buyButton;

	/// <summary>
	/// Index of the car in view; starts at 0 and clickLeft keeps it at 0 or above.
	/// </summary>
	private int cIndex=0;

	private bool isLock=false;

	void Start () {
		selectButton.GetComponent<UISprite>().spriteName="Garage_Select_Button_On";
		selectButton.GetComponent<UIButton>().normalSprite="Garage_Select_Button_On";

		if(buyButton!=null)
			buyButton.SetActive(false);
			

	}

	public void clickNext(){
		// Turns 0-based indices into a 1-based scene name: pack 0, level 2 gives Map_1_3.
		TransitionManager.Instance.navigateToScene("Map_"+(DataManager.Instance.currentPack+1)+"_"+(DataManager.Instance.currentLevel+1));
	}

	public void clickRight(){
		if(!isLock){
			isLock=true;
			
			cIndex++;
			
			startCamAnimation();

			// The tween starts from the current position, so steps add up; its finish callback
			// releases the lock.
			TweenPosition tp1=TweenPosition.Begin(mCamera.gameObject,0.5f,mCamera.position+CAMERA_STEP);
			tp1.method=UITweener.Method.EaseOut;
			tp1.AddOnFinished(new EventDelegate(endCamAnimation));
		}
	}

	public void clickLeft(){
		// The first car is the left end; there is no slot before it.
		if(!isLock && cIndex>0){
			isLock=true;
			
			cIndex--;
			
			startCamAnimation();

			TweenPosition tp1=TweenPosition.Begin(mCamera.gameObject,0.5f,mCamera.position-CAMERA_STEP);
			tp1.method=UITweener.Method.EaseOut;
			tp1.AddOnFinished(new EventDelegate(endCamAnimation));
		}
	}

	private void startCamAnimation(){

		// Three states: the chosen car (enabled, On sprite), an owned car or any car in the web
		// player (enabled, Off sprite), otherwise disabled.
		if(DataManager.Instance.currentCar==cIndex){
			selectButton.GetComponent<UIButton>().isEnabled=true;
			selectButton.GetComponent<UISprite>().spriteName="Garage_Select_Button_On";
			selectButton.GetComponent<UIButton>().normalSprite="Garage_Select_Button_On";
		}else if((DataManager.Instance.persistentObject.boughtCars.Count>cIndex 
		         && 
		         DataManager.Instance.persistentObject.boughtCars[cIndex])
		         || Application.isWebPlayer) {
			selectButton.GetComponent<UIButton>().isEnabled=true;
			selectButton.GetComponent<UISprite>().spriteName="Garage_Select_Button_Off";
			selectButton.GetComponent<UIButton>().normalSprite="Garage_Select_Button_Off";
		}else{
			selectButton.GetComponent<UIButton>().isEnabled=false;
		}

		// Count is checked first so an index past the end of boughtCars counts as not bought
		// instead of throwing.
		if(DataManager.Instance.persistentObject.boughtCars.Count>cIndex 
		   && 
		   DataManager.Instance.persistentObject.boughtCars[cIndex]){
			if(buyButton!=null)
				buyButton.SetActive(false);
		}else if(buyButton!=null)
			buyButton.SetActive(true);

	}

	private void endCamAnimation(){
		isLock=false;
	}

	public void clickSelect(){

		// Selecting needs ownership, except in the web player, where any car can be chosen.
		if((DataManager.Instance.persistentObject.boughtCars.Count>cIndex 
	   		&& 
	    	DataManager.Instance.persistentObject.boughtCars[cIndex])
		   	|| Application.isWebPlayer) {

			selectButton.GetComponent<UISprite>().spriteName="Garage_Select_Button_On";
			selectButton.GetComponent<UIButton>().normalSprite="Garage_Select_Button_On";

			DataManager.Instance.currentCar=cIndex;
		}
	}

	public void clickBuy(){
		
		// Only an unowned car starts a purchase; the success callback hides buy, enables select
		// with the On sprite and makes this car current.
		if(DataManager.Instance.persistentObject.boughtCars.Count<=cIndex 
		   || 
		   !DataManager.Instance.persistentObject.boughtCars[cIndex]){
			
			StoreManager.Instance.BuyCar(cIndex,
			                             ()=>{
				
				if(buyButton!=null)
					buyButton.SetActive(false);
				
				selectButton.GetComponent<UIButton>().isEnabled=true;
				selectButton.GetComponent<UISprite>().spriteName="Garage_Select_Button_On";
				selectButton.GetComponent<UIButton>().normalSprite="Garage_Select_Button_On";
				
				DataManager.Instance.currentCar=cIndex;
				
			},null);
			
		}
	}
}
