/*
 * Sorts body hits on the player car into hard crashes, which are reported to the parking manager
 * with a loud sound, and soft bumps, whose volume grows with impact speed.
 */
using UnityEngine;

public class CarCollider : MonoBehaviour {

    private const float MIN_VELOCITY_VALUE = 2.0f;   // Minimum value to count as a hit


	void OnCollisionEnter(Collision collision) {
	
	    float colVelMag = collision.relativeVelocity.magnitude;
    
	    if(!(collision.contacts[0].thisCollider is WheelCollider)) {
	        // Only hits above 2 count as crashes; at or below it, volume is speed times 15 capped
	        // at 1, so 0.05 plays at 0.75.
	        if(colVelMag > MIN_VELOCITY_VALUE) {
                CustomUnitySingleton<ParkingManager>.Instance.carCollision();

                // CRASH HARD SOUND
                AudioController.Play("CrashHard", collision.contacts[0].point,
                                     transform, 1.0f, 0, 0);
            } else {
                // CRASH SOFT SOUND
                AudioController.Play("CrashSoft", collision.contacts[0].point,
                                     transform, Mathf.Min(1.0f, colVelMag*15), 0, 0);
            }
        }
	}

    void Start() {
	
    }


}
