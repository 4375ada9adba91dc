/*
 * Runs a scene change: a start tween, a one-second wait, the async load, another second, the end
 * tween, then a final second. After that it removes itself, unlocks TransitionManager and calls
 * its endCallback once.
 */
using UnityEngine;
using System.Collections;
 
public class Transition : MonoBehaviour 
{
	private string _sceneName;
	
	public UITweener startTween;

	public UITweener endTween;
	
	public GameObject uiRoot;
	
	public UISpriteAnimation loadingBar;
	
	void Start()
	{
		// Keeps the transition alive while the old scene unloads.
		DontDestroyOnLoad(this);
	}
	
	public void loadScene(string sceneName)
	{
		_sceneName = sceneName;
		startTween.PlayForward();
		// A null name plays only the start tween, so the unlock and the callback never run.
		if (_sceneName != null)
		{
			StartCoroutine(LoadScene());
		}
	}

	private IEnumerator LoadScene()
	{
		yield return new WaitForSeconds(1);
		
		AsyncOperation async = Application.LoadLevelAsync(_sceneName);
		while (!async.isDone)
		{
			yield return null;
		}
		loadingBar.loop = false;

		yield return new WaitForSeconds(1);
		endTween.PlayForward();
		
		yield return new WaitForSeconds(1);
		// Destroy takes effect at the end of the frame, so the lines after it still run.
		Destroy(this.gameObject);
		TransitionManager.Instance.isLocked = false;
		if(TransitionManager.Instance.endCallback != null)
		{
			TransitionManager.Instance.endCallback();
			TransitionManager.Instance.endCallback = null;
		}
	}
}
