using UnityEngine;

public class SkipAdsButton : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Once hidden, Update no longer runs, so this script never shows the button again.
		if(!DataManager.Instance.persistentObject.allowAds)
		{
			gameObject.SetActive(false);
		}
	}
}
