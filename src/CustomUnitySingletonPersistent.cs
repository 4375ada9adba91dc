using UnityEngine;

/// <summary>
/// Singleton that survives scene loads; a created fallback is hidden and not saved.
/// </summary>
public class CustomUnitySingletonPersistent<T> : MonoBehaviour where T : Component {
	protected static T _instance;
	
	public static T Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				
				if (_instance == null) {
					
					_instance = new GameObject() {hideFlags = HideFlags.HideAndDontSave}
						.AddComponent(typeof(T)) as T; 	
				}
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Keeps the first instance, also when Instance found it before its Awake; later duplicates
	/// destroy their whole GameObject, so CustomAwake runs once per surviving instance.
	/// </summary>
	public virtual void Awake() {
		DontDestroyOnLoad(gameObject);
		
		if(_instance == null || _instance == this) {
			_instance = this as T;
			CustomAwake();
		} else {
			DestroyImmediate(gameObject);	
		}
	}

	protected virtual void CustomAwake() {
	}
}
