/*
 * Scales this transform uniformly so that a panel of size panelRect fits the UI camera's pixel
 * area, and refreshes cameraRect each time. With runOnlyOnce set, it scales once in play, then
 * disables itself and rescales only when NGUI reports a screen resize.
 */
using UnityEngine;

/// <summary>
/// Scale the widget using the specified target dimensions. Maintains aspect ratio.
/// </summary>
[ExecuteInEditMode]
public class ScaleStretch : MonoBehaviour
{
	public Camera uiCamera;
	public Vector2 panelRect;
	public Vector2 cameraRect;
	// The prefab should be run once only
	[HideInInspector]
	public bool runOnlyOnce = false;
	
	private bool mStarted = false;
	
	void Awake(){
		UICamera.onScreenResize += ScreenSizeChanged;
	}
	
	void OnDestroy(){
		UICamera.onScreenResize -= ScreenSizeChanged;
	}
	
	void ScreenSizeChanged(){
		if(mStarted && runOnlyOnce){
			Update();
		}
	}
	
	void Start(){
		if(uiCamera == null){
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		Update ();
		mStarted = true;
	}
	
    void Update ()
    {
		cameraRect = new Vector2(uiCamera.pixelRect.width, uiCamera.pixelRect.height);
		if(panelRect.x > 0 && panelRect.y > 0){
			float panelRatio = cameraRect.y / panelRect.y;
			float panelRatio2 = cameraRect.x / panelRect.x;
			// A 1600x900 camera and an 800x600 panel give min(2, 1.5) = 1.5, so size = 750 / 900 ≈
			// 0.83.
			float size = (Mathf.Min(panelRatio2, panelRatio) * 500f) / uiCamera.pixelRect.height;
      		transform.localScale = new Vector3(size, size, size);
		}
		if(runOnlyOnce && Application.isPlaying)
			enabled = false;
    }
}
