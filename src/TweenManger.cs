using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages the animations of the scene.
/// Uses NGUI Tweens.
/// </summary>
public class TweenManger : CustomUnitySingleton<TweenManger> {

	private Dictionary<string, TweenList.CustomNguiTween> tweens = new Dictionary<string, TweenList.CustomNguiTween>();

	void Start () {

	}

	/// <summary>
	/// Add a new animation to the manager.
	/// </summary>
	public void addTween(TweenList.CustomNguiTween customTween) {
		// Entries with no name are never registered and cannot be played.
		if(!string.IsNullOrEmpty(customTween.name)) {
			if(!tweens.ContainsKey(customTween.name)) {
				tweens.Add(customTween.name, customTween);

				//Look for the animations of the group
				UITweener[] tweenScripts;
				foreach(GameObject tween in customTween.tweens) {
					tweenScripts = tween.GetComponents<UITweener>();
					foreach(UITweener tweenScript in tweenScripts) {
						// An object with a single UITweener joins whatever its group. On objects
						// with several, only tweeners with a matching tweenGroup join.
						if(tweenScript.tweenGroup == customTween.tweenGroup || tweenScripts.Length == 1) {
							customTween.listTween.Add(tweenScript);
						}
					} 
				}
			} else {
				// The first entry keeps the name. The duplicate's listTween stays empty.
				Debug.LogError("There is another tween with the same name");
			}
		}
	}

	/// <summary>
	/// Play the specific animation in forward in the Tween List.
	/// </summary>
	/// <param name="name">Name of the animation in the Tween List.</param>
	public void playForward(string name) {
		// Unknown names do nothing.
		if(tweens.ContainsKey(name)) {
 			foreach(UITweener tween in tweens[name].listTween) {
				// Only a tween last played forward restarts from the beginning. One caught
				// mid-reverse continues forward from where it stands.
				if(tween.direction == AnimationOrTween.Direction.Forward) {
					tween.ResetToBeginning();
				}
				tween.PlayForward();
			}    
		}
		
	}

	/// <summary>
	/// Play the specific animation in reverse in the Tween List.
	/// </summary>
	/// <param name="name">Name of the animation in the Tween List.</param>
	public void playReverse(string name) {
		if(tweens.ContainsKey(name)) {
			foreach(UITweener tween in tweens[name].listTween) {
				// This mirrors playForward: a tween caught mid-forward reverses from its current
				// point.
				if(tween.direction == AnimationOrTween.Direction.Reverse) {
					tween.ResetToBeginning();
				}
				tween.PlayReverse();
			}    
		}
		
		
	}
    	
}
