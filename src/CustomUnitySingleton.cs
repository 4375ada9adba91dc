/*
 * Lazily finds the scene's T, or adds one to a new GameObject, and clears the cached reference
 * when destroyed.
 */
using UnityEngine;

public class CustomUnitySingleton<T> : MonoBehaviour where T : Component {
	protected static T _instance;
	
	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null) {
					var go = new GameObject();
					_instance = go.AddComponent<T>();
				}
			}
			return _instance;
		}
	}
	
	void OnDestroy(){
		_instance = null;
	}
}
