/*
 * Plays the named AudioController clip on click, but only while enabled, with trigger OnClick, and
 * with an existing controller.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}
	public Trigger trigger = Trigger.OnClick;

	public string audioClip = "Click";

	public void Start () {
	
	}

	void OnClick(){
		if (enabled && trigger == Trigger.OnClick && AudioController.DoesInstanceExist())
			AudioController.Play (audioClip);
	}
}
