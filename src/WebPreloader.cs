using UnityEngine;

public class WebPreloader : MonoBehaviour 
{
	public GameObject thumbsObject;
	
	// Use this for initialization
	void Start () 
	{
		// On the y8 cobrand, hides the thumbs object if one is assigned.
		if(thumbsObject!=null && WebManager.Instance.cobrand==WebManager.Cobrands.y8)
		{
			thumbsObject.SetActive(false);
		}
	}
}
