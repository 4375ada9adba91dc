using UnityEngine;

public class PurchaseFailed : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	#region UI Callbacks
	
	public void clickCancel()
	{
		// Removes the popup at once rather than at the end of the frame.
		DestroyImmediate(this.gameObject);
	}
	
	#endregion
}
