/*
 * Feeds on-screen wheel, gear stick and pedal buttons into the base controller inputs each control
 * update.
 */
using UnityEngine;

public class MobileController1 : ControllerBase {

	public IsPressedButton accButton;
	public IsPressedButton brakeButton;
	
	public SteeringWheelScript wheelControllerScript;
	public ShiftStick shiftStick;

	void Start () {
	
	}
	
	protected override void ControlUpdate(){
		steerInput = wheelControllerScript.Steer;
		// Gear stick on gives 1, off gives -1, and both become 0 while accelerator is released.
		accelBrakeInput = (shiftStick.value == true ? 1.0F : -1.0f) * (accButton.isPressed?1:0);
		brakeInput = (brakeButton.isPressed)?1:0;	
		base.ControlUpdate();
	}
}
