/*
 * Turns drag input on an on-screen wheel into a steering value from -1 to 1.
 */
using UnityEngine;

public class SteeringWheelScript : MonoBehaviour 
{
	const float MAX_ROTATION = 180f;

	public Camera uiCamera;
	
	private bool isPresed = false;
	private float angleDelta = 0;
	private float zRotValue = 0f;
	
	private UICamera.MouseOrTouch currentTouch;
	
	// Use this for initialization
	void Start () 
	{
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isPresed) 
		{
			// zRotValue moves by the UtilParking.ShortAngleDifDeg result for the target angle, so
			// it can pass the wrapped euler angle range until clamped.
			zRotValue += UtilParking.ShortAngleDifDeg( (angleDelta + CurrentTouchAngle), zRotValue);
			
			if(zRotValue < -MAX_ROTATION)
			{
				// At the stop, the grab offset is re-anchored to the current finger angle, so
				// turning back moves the wheel at once instead of unwinding a dead zone.
				angleDelta = transform.eulerAngles.z - CurrentTouchAngle;
				zRotValue = -MAX_ROTATION;
			}
			else if(zRotValue > MAX_ROTATION)
			{
				angleDelta = transform.eulerAngles.z - CurrentTouchAngle;
				zRotValue = MAX_ROTATION;
			}
		} 
		else
		{
			// Released, the wheel springs back by 6% per frame, for example from 100 to 94 to
			// about 88.4.
			zRotValue *= 0.94f;
		}
		
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y, zRotValue);
	}
	
	//Interface
	
	public float Steer
	{
		get
		{
			// The sign is inverted, so zRotValue 90 gives -0.5 and -180 gives 1.
			return -zRotValue/MAX_ROTATION;
		}
		
	}
	
	void OnPress(bool isDown)
	{
		isPresed = isDown;	
		if (isDown) 
		{
			currentTouch =  UICamera.currentTouch;
			// Stores the offset between the wheel and the finger, so grabbing does not snap the
			// wheel to the touch.
			angleDelta = transform.eulerAngles.z - CurrentTouchAngle;
		}
	}
	
	private float CurrentTouchAngle
	{
		get
		{
			
			Vector3 wheelScreenPose = uiCamera.WorldToScreenPoint(transform.position);
			// Atan2 of the wheel minus touch vector, in degrees from -180 to 180.
			return (Mathf.Rad2Deg * Mathf.Atan2(wheelScreenPose.y - currentTouch.pos.y, wheelScreenPose.x - currentTouch.pos.x));
		}
	}
}
