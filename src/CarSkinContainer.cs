using UnityEngine;

/// <summary>
/// Skin containger for the player car.
/// The skin is chosen through the user selection.
/// The main component of this script is just to
/// turn off the rest of other skins available in the prefab.
/// </summary>
public class CarSkinContainer : MonoBehaviour {

	public CarSkinElement[] cars;
	public CarSkinElement currentSkin;
	
	/// <summary>
	/// currentCar must be a valid index into cars. Choosing in Awake sets currentSkin before any
	/// Start reads it.
	/// </summary>
	void Awake () {
		//choose skin
		currentSkin = cars[CustomSingleton<DataManager>.Instance.currentCar];	
		
		//disable remaining
		for(int i = 0; i < cars.Length; i++) {
			// Exactly one skin stays active: the one at currentCar.
			if(i == CustomSingleton<DataManager>.Instance.currentCar) {
				cars[i].gameObject.SetActive(true);
			} else {
				cars[i].gameObject.SetActive(false);	
			}
		}
	}

	// Use this for initialization
	void Start () {
	}
}
