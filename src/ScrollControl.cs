/*
 * Scrolls the sibling UIScrollView by speed, positive for scrollUp and negative for scrollDown,
 * once Start has run.
 */
using UnityEngine;

public class ScrollControl : MonoBehaviour {
	private UIScrollView uiScroll;
	public float speed = 1;
	
	void Start(){
		uiScroll = gameObject.GetComponent<UIScrollView>();
	}
	
	public void scrollUp(){
		uiScroll.Scroll(speed);
	}
	
	public void scrollDown(){
		uiScroll.Scroll(-speed);
	}
}
