/*
 * Component whose only method, Start, is empty.
 */
using UnityEngine;

public class LogoButton : MonoBehaviour {

	void Start () {
	
	}
	
}
