using UnityEngine;

public class ControllerBase:MonoBehaviour {
	/// <summary>
	/// Should output -1 to 1 where 0 = 0
	/// </summary> 
	protected float steerInput;
	
	/// <summary>
	/// Should output -1 for 0% brake to 0 for 0% gas to 1 for 100% gas
	/// </summary>
	protected float accelBrakeInput;
	
	/// <summary>
	/// Should output 0 for no brake, 1 for full brake
	/// </summary>
	protected float brakeInput;

	const float MAX_BRAKE = .5f;

  	void FixedUpdate () {
	  	ControlUpdate();
 	}

	protected virtual void ControlUpdate(){
		if(CustomUnitySingleton<ParkingManager>.Instance.currentState == ParkingManager.ParkingState.Game){
			
			// Keyboard axes are added to the stored inputs, so the sum can pass the -1 to 1 range
			// when both are active.
			float steerOutput = steerInput + Input.GetAxis("Horizontal");
			float accelBrakeOutput = accelBrakeInput + Input.GetAxis("Vertical");
			// Space adds a full brake on top of brakeInput; the sum is scaled by MAX_BRAKE, e.g. 1
			// + 1 gives 1.0.
			float handBrakeOutput = (brakeInput + (Input.GetKey (KeyCode.Space)?1:0 ) ) * MAX_BRAKE;
			CustomUnitySingleton<ParkingManager>.Instance.playerCar.GetComponent<CarController>().Move(steerOutput, accelBrakeOutput * MAX_BRAKE, handBrakeOutput);	
		}else
			CustomUnitySingleton<ParkingManager>.Instance.playerCar.GetComponent<CarController>().Stop();
	}

}
