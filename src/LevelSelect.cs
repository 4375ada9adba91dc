/*
 * Drives the level select screen: pack and level buttons get On or Off sprites from DataManager's
 * unlock checks, and a slider marks the current pack. Choosing an unlocked pack stores it and
 * plays tween1 forward. tween1Complete, when run after each tween1 play, flips _anim: after the
 * forward play it redraws the levels for the new pack and plays the tween back, and after the
 * reverse it flips _anim back to false.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {

	public UITable packs;
	public UITable levels;
	public UITweener tween1;

	public GameObject slider;

	private bool _anim=false;

	void Start () {
		packsUpdate ();
		levelsUpdate ();
	}

	void packsUpdate(){
		for(int i=0;i<packs.children.Count;i++){
			string pstring;
			// Pack 0 unlocked gives Menu_Play_Pack_But_1_On.
			if(DataManager.Instance.isPackActive(i))
				pstring="Menu_Play_Pack_But_"+(i+1)+"_On";
			else
				pstring="Menu_Play_Pack_But_"+(i+1)+"_Off";

			GameObject obj=packs.children[i].gameObject;

			obj.GetComponent<UISprite>().spriteName=pstring;
			obj.GetComponent<UIButton>().normalSprite=pstring;

			if(i==DataManager.Instance.currentPack)
				Holoville.HOTween.HOTween.To(slider.transform,0.3f,"position",
				                      new Vector3(slider.transform.position.x,
				                      obj.transform.position.y,
				            slider.transform.position.z)
				                      );

		}
	}

	public void clickPack(GameObject button){
		// Clicks are ignored only while _anim is true, between the forward play ending and the
		// reverse play ending.
		if(!_anim){
			int index=packs.children.IndexOf(button.transform);
			if(DataManager.Instance.isPackActive(index)){

				Holoville.HOTween.HOTween.To(slider.transform,0.3f,"position",
				                      new Vector3(slider.transform.position.x,
				                      button.transform.position.y,
				            slider.transform.position.z)
				                      );
				// Stored before the tween so levelsUpdate, run after the forward play, reads the
				// new pack.
				DataManager.Instance.currentPack=index;
				tween1.PlayForward();
			}
		}
	}

	public void tween1Complete(){
		_anim=!_anim;
		if(_anim){
			levelsUpdate();
			tween1.PlayReverse();
		}
	}

	private void levelsUpdate(){
		for(int i=0;i<levels.children.Count;i++){
			string pstring;

			// Level index 4 unlocked gives Menu_Level_05_On; the "00" format pads to two digits.
			if(DataManager.Instance.isLevelActive(DataManager.Instance.currentPack,i))
				pstring="Menu_Level_"+(i+1).ToString("00")+"_On";
			else
				pstring="Menu_Level_"+(i+1).ToString("00")+"_Off";

			GameObject obj=levels.children[i].gameObject;
			
			obj.GetComponent<UISprite>().spriteName=pstring;
			obj.GetComponent<UIButton>().normalSprite=pstring;
		}
	}

	public void clickNext(){
		DataManager.Instance.setLastLevel();
		TransitionManager.Instance.navigateToScene("Garage");
	}

	public void clickLevel(GameObject button){
		// The level index is the button's position among the table's children.
		int index=levels.children.IndexOf(button.transform);
		if(DataManager.Instance.isLevelActive(DataManager.Instance.currentPack,index)){
			DataManager.Instance.currentLevel=index;
			TransitionManager.Instance.navigateToScene("Garage");
		}
	}


}
