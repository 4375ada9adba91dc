/*
 * For the fog, myPlayYard and y8 cobrands it shows the alternative more-games object in place of
 * the standard one. On exit it reports the tutorial as done.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour 
{
	public GameObject moreGamesObject;
	public GameObject moreGamesObject2;
	
	// Use this for initialization
	void Start () 
	{
		if(WebManager.Instance.cobrand==WebManager.Cobrands.fog ||
			WebManager.Instance.cobrand==WebManager.Cobrands.myPlayYard ||
			WebManager.Instance.cobrand==WebManager.Cobrands.y8)
		{
			moreGamesObject.SetActive(false);
			
			// The alternative object is optional, so it is checked for null in both branches.
			if(moreGamesObject2!=null)
			{
				moreGamesObject2.SetActive(true);
			}
		}
		else if(moreGamesObject2!=null)
		{
			moreGamesObject2.SetActive(false);
		}
	}
	
	public void clickExit()
	{
		ParkingManager.Instance.tutorialDone();
		gameObject.SetActive(false);
	}
}
