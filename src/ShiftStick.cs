/*
 * Each press-down flips the gear value and mirrors it into the Animator's "Up" bool.
 */
using UnityEngine;

public class ShiftStick : MonoBehaviour 
{	
	public Animator animatorObject;
	public bool value = true;
	
	// Use this for initialization
	void Start () 
	{
	
	}

	void OnPress(bool isDown)
    {
        // Release events are ignored.
        if (isDown)
		{
			value = !value;
			animatorObject.SetBool("Up",value);
		}
    }
}
