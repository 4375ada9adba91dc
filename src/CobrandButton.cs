/*
 * Shows or hides a cobrand logo button and sends its clicks to WebManager. The sprite is set on
 * Start and also every frame while the editor is not playing, so the logo follows cobrand changes
 * at design time.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CobrandButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		changeSprite();
	}

	void OnClick(){
		if (enabled) {
			CustomUnitySingletonPersistent<WebManager>.Instance.cobrandClick();
		}
	}

	void Update() {
		if (!Application.isPlaying) {
			changeSprite();		
		}
	}

	void changeSprite () {

		// A null or empty name for the current cobrand hides the sprite and keeps the old names.
		// Otherwise both the sprite and the button's normal state use "logo_" plus that name.
		if (string.IsNullOrEmpty(WebManager.cobrandSpriteName[(int)CustomUnitySingletonPersistent<WebManager>.Instance.cobrand])) {
				gameObject.GetComponent<UISprite>().enabled=false;
				return;
			}else gameObject.GetComponent<UISprite>().enabled=true;

			gameObject.GetComponent<UISprite>().spriteName = "logo_"+WebManager.cobrandSpriteName[(int)CustomUnitySingletonPersistent<WebManager>.Instance.cobrand];
			gameObject.GetComponent<UIButton>().normalSprite = "logo_"+WebManager.cobrandSpriteName[(int)CustomUnitySingletonPersistent<WebManager>.Instance.cobrand];
			
	}
	
	
	
}
