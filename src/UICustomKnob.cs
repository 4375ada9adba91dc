using UnityEngine;

/// <summary>
/// NGUI component that modify a Sprite to mimic usual mobile knobs.
/// The Knob Sprite rotate according with the touch of the user.
/// </summary>
public class UICustomKnob : MonoBehaviour {

	private const float MAX_ROTATION = 360.0f;

	public Camera uiCamera;
	public UISprite knobSprite;
	
	/// <summary>
	/// Circular bar image for progress,
	/// if there is no need for this component, leave this component as null.
	/// </summary>
	public UISprite circularBar;
	public bool cwRotation = true;
	
	/// <summary>
	/// Gameobject that will receive a call to specific method.
	/// This object will receive the rotation changed each frame while the knob is active.
	/// </summary>
	public GameObject targetObject;
	
	/// <summary>
	/// Method defined from the target object.
	/// </summary>
	public string onValueChange;
		

	
	/// <summary>
	/// Avoid strange behavior if the user touch the
	/// knob and go outside the specified area.
	/// </summary>
	private bool isPresed;
	
	/// <summary>
	/// The angle delta.
	/// </summary>
	private float angleDelta;
	
	/// <summary>
	/// z value of the rotation, because the value
	/// need to pass the 180 degrees
	/// </summary>
	private float zRotValue;
	
	/// <summary>
	/// Touched saved to calculate the angle to rotate the knob
	/// </summary>
	private UICamera.MouseOrTouch currentTouch;

	/// <summary>
	/// Min value. Minimum range (counter)clockwise, in degrees. 
	/// </summary>
	private float lowLimit;

	/// <summary>
	/// Max value. Maximum range (counter)clockwise, in degrees. 
	/// </summary>
	private float upLimit;
	

	// Use this for initialization
	void Awake() {
		// If no camera is assigned, the camera that renders this object's layer is used.
		if(uiCamera == null) {
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);	
		}

		if(circularBar != null) {
			// The bar is inverted for clockwise rotation so its fill follows the knob's direction.
			circularBar.invert = cwRotation;
		}
		// Clockwise runs z from 0 down to -360, counter-clockwise from 0 up to 360. In both cases
		// lowLimit is 0.
		if(cwRotation) {
	        lowLimit = 0.0f;
		    upLimit = -MAX_ROTATION;
		} else {
		    lowLimit = 0.0f;
		    upLimit = MAX_ROTATION;	
		}
	}
	
	// Update is called once per frame
	void Update() {
		if(isPresed) {
			/// calculate new rotation
			/// using the angle delta you can avoid small jumps with you dont press knob's center
			zRotValue += UtilParking.ShortAngleDifDeg(angleDelta + CurrentTouchAngle, zRotValue);

			// check overwraping
			if((zRotValue < lowLimit && !cwRotation) || (zRotValue > lowLimit && cwRotation)) {
				// At a limit, angleDelta is rebased to the current finger angle. The knob stays
				// pinned and later moves follow the finger without a jump.
				angleDelta = knobSprite.transform.eulerAngles.z - CurrentTouchAngle;
				zRotValue = lowLimit;
			} else if((zRotValue > upLimit && !cwRotation) || (zRotValue < upLimit && cwRotation)) {
				angleDelta = knobSprite.transform.eulerAngles.z - CurrentTouchAngle;
				zRotValue = upLimit;
			}


			if(targetObject != null && !string.IsNullOrEmpty(onValueChange)) {
				// This is sent every frame while pressed, even when the value is unchanged. The
				// receiver gets this knob.
				targetObject.SendMessage(onValueChange, this);
			}


		}

		// set new rotation
		knobSprite.transform.eulerAngles = new Vector3(knobSprite.transform.eulerAngles.x,
		                                              knobSprite.transform.eulerAngles.y,
		                                              zRotValue);
		if(circularBar != null) {
			// value runs from 0 at lowLimit to 1 at upLimit. For example, clockwise at z = -90
			// gives (-90 - 0) / (-360 - 0) = 0.25.
			circularBar.fillAmount = value;
		}

	}
	
	private void OnPress(bool isDown) {
		isPresed = isDown;
		if(isDown) {
			currentTouch = UICamera.currentTouch;
			// This stores the offset between the knob angle and the touch angle at press time, so
			// grabbing off-centre does not snap the knob to the finger.
			angleDelta = (knobSprite.transform.eulerAngles.z - CurrentTouchAngle);
		}
	}
	
	private float CurrentTouchAngle {
		get {
			Vector3 knobScreenPos = uiCamera.WorldToScreenPoint(knobSprite.transform.position);
			
			// Atan2 gives the angle in degrees, between -180 and 180, of the vector from the saved
			// touch to the knob centre on screen.
			return (Mathf.Rad2Deg * Mathf.Atan2(
				knobScreenPos.y - currentTouch.pos.y,
				knobScreenPos.x - currentTouch.pos.x
			));
		}
	}

	/// <summary>
	/// Value for the position for the knob.
	/// It can be mapped to get a % or 3m, or zero.
	/// </summary>
	public float value {
		get {
			return (zRotValue - lowLimit)/(upLimit - lowLimit);
		}
		set {
			// The setter does not clamp. Update clamps only while the knob is pressed.
			zRotValue = lowLimit + (upLimit - lowLimit)*value;
		}
	}
}
