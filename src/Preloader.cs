using UnityEngine;

public class Preloader : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Leaves for the title screen with no end callback.
	/// </summary>
	public void endAnimation()
	{
		TransitionManager.Instance.navigateToScene("Titlescreen", null);
	}
}
