/*
 * Keeps isPressed equal to the last press state delivered through OnPress.
 */
using UnityEngine;

public class IsPressedButton : MonoBehaviour {
	
	[HideInInspector]
	public bool isPressed;
	
	void OnPress(bool isDown){
		isPressed = isDown;
	}
}
