// Plain stand-ins for the Standard Assets car and camera rig: physics is not rebuilt, so they keep
// what they are given.
using UnityEngine;

public class CarController : MonoBehaviour
{
	public float steer, accel, footbrake;

	public void Move(float steering, float accel, float footbrake)
	{
		steer = steering;
		this.accel = accel;
		this.footbrake = footbrake;
	}

	public void Stop() { Move(0, 0, 0); }
}

public class AutoCam : MonoBehaviour
{
	public bool followVelocity;
}
