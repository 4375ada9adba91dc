/*
 * Relays the end of a camera move to the level's pause panel.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void endCamAnimation(){
		CustomUnitySingleton<LevelUIManager>.Instance.pausePanel.completeCamMove();	
	}


}
