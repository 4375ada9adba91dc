/*
 * Holds a single UISprite reference, assigned through its public field.
 */
using UnityEngine;

public class ButtonLabel : MonoBehaviour {
	public UISprite sprite;
}
